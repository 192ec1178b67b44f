/*
 * Drives the intro scene. It starts the native plugin, logs in when the app-open callback arrives,
 * and retries every five seconds on failure. A loading coroutine waits on loadingSequence, which
 * LoadLoadingScene moves from 0 to 1 after login and any update or agreement step. The coroutine
 * then loads an optional event asset bundle and the Common and Lobby scenes additively, while
 * Report maps every stage onto one progress bar. Once all are loaded, the lobby is initialised,
 * Intro is unloaded and the canvas moves into Common.
 */
using System.Collections;
using System.Collections.Generic;
using PRIVORA.Data;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;
using UniRx;

public class Login : MonoBehaviour, UniRx.IProgress<float>
{
    private const float MINIMUM_DURATION   = 4.0f;
    private const float DURATION_BETWEEN_RETRY = 1.0f;

    private Slider sldBar;
    private Text txtBar;

    public Text txtVersion;
    public Transform trTitle;
    public Canvas Canvas;

    private Transform FireworkObj;
    AudioListener audioListener;

    /// <summary>
    /// Value 2 is also used while the Lobby scene loads; Report uses the stage to pick its band of
    /// the bar.
    /// </summary>
    int loadingSequence = 0;	//0:waiting 1:start loading

    bool bLoginSuccess = false;

    WebViewObject webViewObject;

    private void Awake()
    {
        InitUI();
        InitMgr();

        FacebookManager.CreateObject();
    }

    void Start()
	{
        NetworkManager.Log(ActionLog.CATEGORY.INIT, ActionLog.ACTION.INIT_ENTER);

        txtVersion.text = CurrentBundleVersion.Version;
        StartCoroutine("routineLoading");

        Application.targetFrameRate = 60;
        Debug.unityLogger.logEnabled = Config.a.urlType != Config.UrlType.Live;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        InitPlugin();
    }

    void InitUI()
    {
        sldBar = transform.Find<Slider>("Slider");
        txtBar = transform.Find<Text>("Text");
    }

    void InitMgr()
    {
        NetworkManager.CreateObject();
        META.Chat.ChatManager.CreateObject();
    }

    void InitPlugin()
    {
        Singleton<NativeManager>.instance.actAppOpen = OnConnected;
        Singleton<NativeManager>.instance.Init();
    }

    void OnConnected()
    {
        if(!string.IsNullOrEmpty(Config.a.DeepLinkTest))
        {
            Singleton<NativeManager>.instance.AF_DeepLink = Config.a.DeepLinkTest;
        }
        NetworkManager.Log(ActionLog.CATEGORY.INIT, ActionLog.ACTION.INIT_CONNECTING, Singleton<NativeManager>.instance.AF_DeepLink);
        // Runs again from TryToConnect after each failure, until bLoginSuccess is set.
        NetworkManager.InitializeLogin(true, false, (success, json) =>
        {
            if (success)
            {
                NetworkManager.Log(ActionLog.CATEGORY.INIT, ActionLog.ACTION.INIT_CONNECTED);
                bLoginSuccess = true;
                NetworkManager.instance.ClearWaitTimer();
                Singleton<NativeManager>.instance.PLUGIN.AF_SetCustomUserId(UserInfoManager.LoginInfo.Id.ToString());

                //데이터로딩이 끝나면
                if (UserInfoManager.instance.VersionUpdateStatus > 0)
                {
                    // The update popup receives LoadLoadingScene as its callback, so loading
                    // continues from that popup.
                    Singleton<UIManager>.instance.OpenPopup<UIPopup_UpdateVersion>(new System.Action(LoadLoadingScene));
                }
                else if (UserInfoManager.instance.IsRequireAgreement)
                {
                    NetworkManager.Log(ActionLog.CATEGORY.INIT, ActionLog.ACTION.INIT_SHOW_WEBVIEW);
                    UIPopup_GDPR.Create(LoadLoadingScene);
                }
                else
                {
                    LoadLoadingScene();
                }
            }
            else
            {
                // No retry is scheduled while a maintenance or update popup is showing.
                if (Singleton<UIManager>.instance.IsActivePopup<UIPopup_Maintenance>()
                    || Singleton<UIManager>.instance.IsActivePopup<UIPopup_UpdateVersion>()) return;
                NetworkManager.Log(ActionLog.CATEGORY.INIT, ActionLog.ACTION.INIT_CONNECTION_ERROR);
                Invoke("TryToConnect", 5.0f);
            }
        });
    }

    void TryToConnect()
    {
        if (bLoginSuccess) return;
        Debug.Log("TryToConnect");
        OnConnected();
    }

    //loading
    IEnumerator routineLoading()
    {
        float sTime = Time.time;

        //mainLoading
        while (loadingSequence == 0)
        {
            // Before login finishes, the bar fills over 15 seconds up to 50%: after 6 seconds,
            // cTime/15 = 0.4 and Report shows 20%.
            var cTime = Time.time-sTime;
            cTime = Mathf.Min(15, cTime);
            Report(cTime / 15);
            yield return new WaitForSeconds(DURATION_BETWEEN_RETRY);
        }
        yield return new WaitForEndOfFrame();

        Debug.Log("Loading::LoadLoadingScene");

        sldBar.SetActive(true);
        txtBar.SetActive(true);

        var bLoadedAsset = false;
        var bLoadedScene = false;
        
        if (EventManager.IsGameEvent)
        {
            // Bundle progress goes through the same Report mapping as the scenes, and its prefab
            // is instantiated before the flag is set.
            Singleton<AssetBundleManager>.instance.LoadAssetBundle("event", UserInfoManager.instance.EventIndex, Report,
            (b) =>
            {
                Instantiate(Singleton<AssetBundleManager>.instance.GetAsset<GameObject>("event", "Prefabs/EventManager.prefab"));
                bLoadedAsset = true;
            });
        }
        else
        {
            // With no active event there is no bundle, so the asset flag is satisfied at once.
            bLoadedAsset = true;
        }
   
        NetworkManager.Log(ActionLog.CATEGORY.INIT, ActionLog.ACTION.INIT_LOADING_COMMON);
        this.AsyncOperator(SceneManager.LoadSceneAsync("Common", LoadSceneMode.Additive), Report, (_) =>
        {
            // Switching to stage 2 before loading Lobby moves Report into the upper quarter of the
            // bar.
            loadingSequence = 2;
            NetworkManager.Log(ActionLog.CATEGORY.INIT, ActionLog.ACTION.INIT_LOADING_LOBBY);
            this.AsyncOperator(SceneManager.LoadSceneAsync("Lobby", LoadSceneMode.Additive), Report, (__) =>
            {
                bLoadedScene = true;
            });
        });

        // The scene chain and the optional bundle each finish on their own callbacks, so the
        // coroutine polls every frame until both are done.
        while (!bLoadedScene || !bLoadedAsset)
        {
            yield return null;
        }

        GameManager.instance.Init();
        GameManager.instance.OnLobbyLoaded();

        LobbyLogic.instance.OnLoginSuccess();

        SceneManager.UnloadSceneAsync("Intro");
        Canvas.worldCamera = Camera.main;
        Canvas.sortingLayerName = "UI";
        Canvas.sortingOrder = 2;
        // Moving the canvas into Common keeps it from going away with the Intro scene being
        // unloaded.
        SceneManager.MoveGameObjectToScene(Canvas.gameObject, SceneManager.GetSceneByName("Common")); 
    }
    
    void LoadLoadingScene()
    {
        loadingSequence = 1;
    }

    public void Report(float value)
    {
        // Stage 0 uses 0–50%, stage 1 uses 50–75% and stage 2 uses 75–100%: at stage 2 a value of
        // 0.4 gives (0.2 + 0.5) / 2 + 0.5 = 0.85, shown as "85%".
        if (loadingSequence == 0)
        {
            value *= 0.5f;
        }
        else
        {
            value = (value / 2 + (loadingSequence - 1) / 2f) / 2 + 0.5f;
        }

        sldBar.value = value;
        txtBar.text = string.Format("{0}%", (int)(value*100));
    }

    public void OnHandlerWebView(string arg)
    {
        NetworkManager.Log(ActionLog.CATEGORY.INIT, ActionLog.ACTION.INIT_WEBVIEW_HANDLE, "arg="+arg);
        Debug.Log("OnHandlerWebView=" + arg);
        // Only the exact string "true" counts as agreement; any other argument hides the web view
        // and asks before quitting.
        if (string.Equals(arg, "true"))
        {
            // Agreement destroys the web view, records it with SetAgreeLicense and releases the
            // loading coroutine.
            Destroy(webViewObject.gameObject);
            NetworkManager.instance.SetAgreeLicense();
            LoadLoadingScene();
        }
        else
        { 
            webViewObject.SetVisibility(false);
            // The first callback quits the application; the second shows the web view again.
            Singleton<UIManager>.instance.OpenPopup_TwoBtn(ScriptLocalization.Get("MSGPOPUP_GDPR_TEXT_EXIT"),
            ScriptLocalization.Get("Exit game"),
            ScriptLocalization.Get("OK"),
            ScriptLocalization.Get("NO"),
            delegate
            {                        
                Application.Quit();
            },
            delegate
            {
                webViewObject.SetVisibility(true);
            });
        }
    }
}
