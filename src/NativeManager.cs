/*
 * Bridges the game to a native Android plugin for push notification settings and install
 * attribution, as a scene-persistent singleton. Awake registers the push topic and restores the
 * saved push preference, which the ISPUSH setter both stores in PlayerPrefs and forwards to the
 * plugin. Attribution callbacks record whether the install is organic and any deep link, and the
 * first conversion result fires the pending actAppOpen callback once. The plugin object is created
 * lazily on first use through PLUGIN.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeManager: Singleton<NativeManager>
{
    //MAX에서 쓰일 변수
    private AndroidPlugin Plugin;
    private bool isPush;

    //매트릭스 쓰일 변수
    public InflowRoute InflowRouteType;
    public string FB_Token;
    public string AF_DeepLink;
    /// <summary>
    /// Runs once on the first conversion result and is then cleared, so a later result does not run
    /// it again.
    /// </summary>
    public System.Action actAppOpen;
    public System.Guid Push_Uuid;
    public void didReceiveConversionData(string conversion_)
    {
        // The match is case-sensitive: a value containing "Non" is Nonorganic, anything else is
        // Organic.
        InflowRouteType = conversion_.Contains("Non") ? InflowRoute.Nonorganic : InflowRoute.Organic;

        if(actAppOpen != null)
        {
            actAppOpen();
            actAppOpen = null;
        }
        Debug.Log("didReceiveConversionData, conversion_ : " + conversion_);
    }
    public void didReceiveConversionDataWithError(string error_)
    {
        Debug.Log("didReceiveConversionDataWithError, error_ : " + error_);
    }
    public void onAppOpenAttribution(string validateResult_)
    {
        var data = JsonUtil.Deserialize<Dictionary<string, string>>(validateResult_);
        if (data != null)
        {
            if (data.ContainsKey("link"))
            {
                // The link value arrives URL-escaped, so it is decoded before being stored.
                AF_DeepLink = WWW.UnEscapeURL(data["link"]);
                Debug.Log("onAppOpenAttribution, AF_DeepLink : " + AF_DeepLink);
            }
        }
        Debug.Log("onAppOpenAttribution, validateResult_ : " + validateResult_);
    }
    public void onAppOpenAttributionFailure(string error_)
    {
        Debug.Log("onAppOpenAttributionFailure, error_ : " + error_);
    }

    //MAX에서 필요한 함수
    public AndroidPlugin PLUGIN
    {
        get 
        {
            if (null == Plugin) Plugin = new AndroidPlugin();
            return Plugin;
        }
    }
    public bool ISPUSH
    {
        get => isPush;
        set
        {
            // Skipping equal values avoids rewriting PlayerPrefs and calling the plugin again when
            // nothing changed.
            if (isPush == value) return;
            isPush = value;
            PlayerPrefs.SetString("IsPush", value.ToString());
            PLUGIN.SetIsPush(value);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        DontDestroyOnLoad(gameObject);

        InitPush();
    }
    void InitPush()
    {
        PLUGIN.SetPushTopic();
        SetIsPush();
    }
    void SetIsPush()
    {
        if (bool.TryParse(PlayerPrefs.GetString("IsPush"), out bool result))
        {
            // Setting the field to the opposite first makes the setter below pass its equality
            // check, so a restored value still reaches the plugin.
            isPush = !result;
            ISPUSH = result;
        }
        else ISPUSH = true;
    }

    //매트릭스 쓰일 함수
    public void Init()
    {
        PLUGIN.AF_Initialize();
    }
    public void SetFiregbaseToken(string token)
    {
        FB_Token = token;
        PLUGIN.AF_UpdateServerUninstallToken(token);
    }
    public void SetPushAppOpen(string uuid)
    {
        // A non-empty uuid that is not in GUID format makes the Guid constructor throw.
        if (!uuid.IsNullOrEmpty()) Push_Uuid = new Guid(uuid);

    }
}
