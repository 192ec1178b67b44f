/*
 * Holds compile-time constants and read-only lookup arrays shared across the code: count limits,
 * resource paths, storage key names, scene names, and fixed display lists for categories,
 * statuses, lottery amounts and languages.
 */
using UnityEngine;

public static class Const
{
    /// <summary>
    /// Const values are copied into each caller at compile time, so after changing one, every
    /// assembly that uses it must be rebuilt.
    /// </summary>
    public const int MAX_EVENT_POPUP_COUNT = 5;
    public const int MAX_PROFILE_PICTURE_COUNT = 39;
    public const int MAX_INFINITYSCROLLVIEW_COUNT = 4;

    public const int MAX_SLOT_FRIEND_COUNT = 4;
    public const int MAX_LOBBY_FRIEND_COUNT = 16;

    public const int MAX_PRICE_DOLLAR_BYTE = 1; // USD에서 최대 소숫점 자리수(Double형 변수)

    public const int ADD_INFINITY_SCROLLVIEW_ITEM_COUNT = 2;

    public const int TIME_LIKE_COOL_SECOND = 3600; // 1시간

    public const double ONE_MILLI_SECOND = 0.0000001; // tick단위(밀리세컨드)

    // 실제 Transform 경로
    public const string PATH_ROOT_LAYER = "Layer_";

    public const string PATH_POPUP_DIRECTION = "Dialog";

    public const string PATH_COIN_COLLECT = "meta/Prefab/Coin_collect";

    public const string PATH_ENTITY_PROFILE = "UI/Prefab/Common/UICommon_Profile";

    /// <summary>
    /// This default image sits inside the folder named by PATH_PROFILE_PATH.
    /// </summary>
    public const string PATH_IMG_PROFILE_DEFAULT = "meta/images/Profile/Profile_Thumb/profile_photo";

    /// <summary>
    /// Both paths end with '/', so appending a name gives a sub-path without adding a separator.
    /// </summary>
    public const string PATH_SCENE_PREFAB = "ScenePrefab/";
    public const string PATH_PROFILE_PATH = "meta/images/Profile/Profile_Thumb/";

    // 키 값
    /// <summary>
    /// int(Number of alarm news list)
    /// </summary>
    public const string ALARM_NEWS_COUNT_KEY = "AlarmNewsCountKey";

    /// <summary>
    /// string(Purchase receipt)
    /// </summary>
    public const string PAYMENT_RECEIPT_KEY = "PaymentReceiptKey";

    /// <summary>
    /// string(Purchase id)
    /// </summary>
    public const string PAYMENT_PURCHASE_ID = "PaymentPurchaseId";


    public const string PACKAGE_NAME = "com.cyrotec.doublefortunecasino";
    public const string INTRO_SCENE_NAME = "Intro";
    public const string LOBBY_SCENE_NAME = "Lobby";
    public const string SLOT_SCENE_NAME = "SlotScene";

    /// <summary>
    /// Readonly only stops these fields from being reassigned; each element's index is its
    /// position, so reordering changes what an index returns.
    /// </summary>
    public static readonly string[] CATEGORY = new string[]{ "Network", "Purchase", "Game Features", "Event", "Account", "Friends", "Others" };

    public static readonly string[] STATUS = new string[] { "ACCEPTED", "PROCESSING", "ANSWERED" };
    /// <summary>
    /// The largest entry, 1000000000, fits in int (maximum 2147483647); anything above that would
    /// need long.
    /// </summary>
    public static readonly int[] LOTTERY_WIN_MONEY = new int[] { 1000, 5000, 100000, 5000000, 1000000000 };
    public static readonly string[] CurrentLanguage = new string[]{ "English (United State)", "Chinese (Traditional)", "Chinese (Simplified)" };
}
