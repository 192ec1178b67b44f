/*
 * Bridges the game to Android: push-topic and phone-number calls go to a Java MainActivity object,
 * and attribution goes to the AppsFlyer plugin. AF_Initialize runs the AppsFlyer setup in a fixed
 * sequence: app id, uninstall tracking, GCM project number, init with the "NativeManager" callback
 * object, then the AppsFlyer id is read into a field, so the id is fetched only after init. The
 * public event methods build string-keyed dictionaries and send them with trackRichEvent, and the
 * purchase event also sets the currency code afterward. Config.a.urlType chooses between the live
 * and dev push topics.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;

public class AndroidPlugin : MonoBehaviour
{
    /// <summary>
    /// Topic names handed to the Java side; which one applies depends on whether Config.a.urlType
    /// is Live.
    /// </summary>
    private const string PUSH_TOPIC_LIVE = "PRIVORA";
    private const string PUSH_TOPIC_DEV = "DFCDEV";

    /// <summary>
    /// Filled by AF_GetAppsFlyerId during AF_Initialize and null until then.
    /// </summary>
    private string _appsFlyerId;


    // Plugin.
    private AndroidJavaObject _joMainActivity = new AndroidJavaObject("com.cyrotec.doublefortunecasino.MainActivity");


    #region Common

    // Push
    public void SetPushTopic()
    {
        // Both topic names go to the Java side together with the live flag, unlike SetIsPush,
        // which picks the single topic here.
        bool isLive = (Config.a.urlType == Config.UrlType.Live);

        _joMainActivity.Call("SetPushTopic", isLive, PUSH_TOPIC_LIVE, PUSH_TOPIC_DEV);
        Debug.Log("SetPushTopic, isLive : " + isLive);
    }

    public void SetIsPush(bool isPush_)
    {
        var pushTopic = (Config.a.urlType == Config.UrlType.Live) ? PUSH_TOPIC_LIVE : PUSH_TOPIC_DEV;

        _joMainActivity.Call("SetIsPush", isPush_, pushTopic);
        Debug.Log("SetIsPush, isPush : " + isPush_ + ", topic : " + pushTopic);
    }

    public string GetPhoneNumber()
    {
        // Returns whatever string the Java method gives back, after logging it.
        string phoneNumber = _joMainActivity.Call<string>("GetPhoneNumber");
        Debug.Log("GetPhoneNumber, PhoneNumber : " + phoneNumber);
        return phoneNumber;
    }

    #endregion


    #region AppsFlyer

    public void AF_Initialize()
    {
        AF_SetAppId("YOUR_APPSFLYER_APP_ID");
        AF_EnableUninstallTracking("YOUR_UNINSTALL_SENDER_ID");
        AF_SetGCMProjectNumber("YOUR_GCM_PROJECT_NUMBER");
        // Runs after the app id and uninstall settings and before the id is read on the next line;
        // the second argument names the GameObject that receives the plugin callbacks.
        AF_Init("YOUR_APPSFLYER_DEV_KEY", "NativeManager");
        AF_GetAppsFlyerId();
        AF_SetDeviceTrackingDisabled(false);
    }

    void AF_SetAppId(string packageName_)
    {
        AppsFlyer.setAppID(packageName_);
        Debug.Log("AF_SetAppId, packageName_ : " + packageName_);
    }

    void AF_EnableUninstallTracking(string senderId_)
    {
        AppsFlyer.enableUninstallTracking(senderId_);
        Debug.Log("AF_EnableUninstallTracking, senderId_ : " + senderId_);
    }

    void AF_SetGCMProjectNumber(string googleGCMNumber_)
    {
        AppsFlyer.setGCMProjectNumber(googleGCMNumber_);
        Debug.Log("AF_SetGCMProjectNumber, googleGCMNumber_ : " + googleGCMNumber_);
    }

    void AF_Init(string devkey_, string callbackObject_)
    {
        AppsFlyer.init(devkey_, callbackObject_);
        Debug.Log("AF_Init, callbackObject_ : " + callbackObject_);
    }

    void AF_GetAppsFlyerId()
    {
        _appsFlyerId = AppsFlyer.getAppsFlyerId();
        Debug.Log("AF_GetAppsFlyerId, AppsFlyerId : " + _appsFlyerId);
    }

    void AF_SetDeviceTrackingDisabled(bool isDisable_)
    {
        Debug.Log("AF_SetDeviceTrackingDisabled, isDisable_ : " + isDisable_);
    }

    /// <summary>
    /// Hands a push token to AppsFlyer for the uninstall tracking that AF_Initialize enables with a
    /// sender id.
    /// </summary>
    public void AF_UpdateServerUninstallToken(string token_)
    {
        AppsFlyer.updateServerUninstallToken(token_);
        Debug.Log("AF_UpdateServerUninstallToken, token_ : " + token_);
    }

    public void AF_SetCustomUserId(string userId_)
    {
        AppsFlyer.setCustomerUserID(userId_);
        Debug.Log("AF_SetCustomUserId, userId_ : " + userId_);
    }

    public void AF_InAppEvent_Login()
    {
        // af_login is sent with an empty parameter dictionary.
        Dictionary<string, string> events = new Dictionary<string, string>();
        AppsFlyer.trackRichEvent("af_login", events);

        Debug.Log("AF_InAppEvent_Login");
    }

    public void AF_InAppEvent_LevelAchieved(string level_)
    {
        Dictionary<string, string> events = new Dictionary<string, string>();
        // The level string is sent unchanged, e.g. "12" gives af_level = "12".
        events.Add("af_level", level_);
        AppsFlyer.trackRichEvent("af_level_achieved", events);

        Debug.Log("AF_InAppEvent_LevelAchieved, LEVEL : " + level_);
    }

    /// <summary>
    /// Revenue and price are the localized price formatted with the invariant culture, keeping
    /// decimals and omitting group separators, e.g. 1234.5 becomes "1234.5". Quantity is
    /// always 1.
    /// </summary>
    public void AF_InAppEvent_Purchase(Product product_, AF_InAppEvent_Purchase purchaseType_)
    {
        Dictionary<string, string> events = new Dictionary<string, string>();
        // PurchaseType carries the enum member name produced by ToString.
        events.Add("PurchaseType", purchaseType_.ToString());
        events.Add("af_content_type", product_.definition.id);
        events.Add("af_currency", product_.metadata.isoCurrencyCode);
        events.Add("af_revenue", product_.metadata.localizedPrice.ToString(CultureInfo.InvariantCulture));
        events.Add("af_price", product_.metadata.localizedPrice.ToString(CultureInfo.InvariantCulture));
        events.Add("af_quantity", "1");
        AppsFlyer.trackRichEvent("af_purchase", events);

        // The log uses "N0", which rounds and adds group separators under the current culture, so
        // it can differ from the values sent: 1234.6 is sent as "1234.6" but logged as "1,235"
        // under an en-US culture.
        Debug.Log("AF_InAppEvent_Purchase" +
                  ", PurchaseType : " + purchaseType_.ToString() +
                  ", CONTENT_TYPE : " + product_.definition.id +
                  ", CURRENCY : " + product_.metadata.isoCurrencyCode +
                  ", REVENUE : " + product_.metadata.localizedPrice.ToString("N0") +
                  ", PRICE : " + product_.metadata.localizedPrice.ToString("N0") +
                  ", QUANTITY : " + 1);

        // The currency code is set after the event is tracked, from the same product metadata.
        AF_SetCurrency(product_.metadata.isoCurrencyCode);
    }

    void AF_SetCurrency(string currency_)
    {
        AppsFlyer.setCurrencyCode(currency_);
        Debug.Log("AF_SetCurrency, currency_ : " + currency_);
    }
    #endregion
}
