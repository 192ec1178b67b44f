// Stand-in for the AppsFlyer Unity plugin (AppsFlyer, AF_InAppEvent_Purchase): nothing is sent anywhere; it
// records the calls. After init the attribution answers as for an install that came from no campaign
// ("Organic"), to the callback object's didReceiveConversionData on the next frame, as the plugin does.
using System.Collections.Generic;
using UnityEngine;

public enum AF_InAppEvent_Purchase { }

public static class AppsFlyer
{
    static string appsFlyerId = "";

    /// <summary>The calls made, one line each ("trackRichEvent af_login"), in order (stand-in record).</summary>
    public static readonly List<string> Calls = new List<string>();

    public static void setAppID(string appId) { Calls.Add("setAppID " + appId); }
    public static void enableUninstallTracking(string senderId) { Calls.Add("enableUninstallTracking " + senderId); }
    public static void setGCMProjectNumber(string projectNumber) { Calls.Add("setGCMProjectNumber " + projectNumber); }
    public static void updateServerUninstallToken(string token) { Calls.Add("updateServerUninstallToken " + token); }
    public static void setCustomerUserID(string id) { Calls.Add("setCustomerUserID " + id); }
    public static void setCurrencyCode(string currencyCode) { Calls.Add("setCurrencyCode " + currencyCode); }
    public static string getAppsFlyerId() { return appsFlyerId; }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var values = new List<string>();
        foreach (var pair in eventValues) values.Add(pair.Key + "=" + pair.Value);
        Calls.Add("trackRichEvent " + eventName + " " + string.Join(",", values));
    }

    public static void init(string devKey, string callbackObject)
    {
        Calls.Add("init " + callbackObject);
        if (appsFlyerId == "") appsFlyerId = System.DateTime.UtcNow.Ticks + "-" + System.Guid.NewGuid().ToString("N").Substring(0, 12);
        Runtime.Delay(0f, () =>
        {
            var target = GameObject.Find(callbackObject);
            if (target != null)
                target.SendMessage("didReceiveConversionData", "{\"af_status\":\"Organic\",\"af_message\":\"organic install\",\"is_first_launch\":true}", SendMessageOptions.DontRequireReceiver);
        });
    }
}
