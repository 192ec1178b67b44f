#pragma warning disable 0219

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Text;
using PRIVORA.Data;
using Facebook.Unity;
using Newtonsoft.Json.Linq;


public class UserInfoManager : MonoBehaviour
{
    public static UserInfoManager instance;



    #region Define

    #endregion

    #region Public Property

    public static LoginInfo	  LoginInfo	  { get { return instance.loginInfo;	  } }

	public static UserPoint   Point       { get { return instance.userPoint;      } }
	public static UserProfile Profile     { get { return instance.userProfile;    } }
	public static UserPiggyBank   Piggy     { get { return instance.userPiggy;    } }
	public static PRIVORA.Data.SpecialBonus    SpecialBonus    { get { return instance.specialBonusInfo;    } }
	public static FacebookUserInfo Facebook { get { return instance.facebookUserInfo; } set { instance.facebookUserInfo = value; } }
    public static SocialInfo SocialInfo { get { return instance.socialInfo; } }
    public static List<PlayerProfile> Friends { get { return instance.FriendList; } }


    #endregion

    #region Public Field

    public LoginInfo loginInfo = new LoginInfo();
    public SocialInfo socialInfo = new SocialInfo();
    public UserProfile userProfile = new UserProfile();
    public UserPoint userPoint = new UserPoint();
    public PRIVORA.Data.SpecialBonus specialBonusInfo = new PRIVORA.Data.SpecialBonus();
    public List<LotteryDrawResult> lotteryDrawResult = new List<LotteryDrawResult>();
    public FacebookEventResult FBEventResult { get; set; }
	public List<EventPopupData> EventPopupList { get; set; }
	public List<UserMail> UserMailList { get; set; }
	public List<FAQ> FAQList { get; set; }
	public List<QnATopic> QnATopicList { get; set; }
	public Dictionary<int, bool> NewsAlarmCount { get; set; }
	public bool IsLoginLobbyEventPopup;
	public int _mailAlarmCount = 0;
	public int _qnaAlarmCount = 0;
    public UserCoupon UserCouponData { get; set; }
	public UserCoupon UserCouponDefault { get; set; }
    public int SaleType = 0;
    public int[] SpecialPopupList;
    public bool Exp2X = false;
    public bool IsUserCoupon = false;
    public int[] CurrentBettingDepth = new int[2];
    public int CurrentSlotIndex
    {
        get { return _c_currentSlotIndex; }
        set
        {
            if(_c_currentSlotIndex != value || _c_slotInfo == null)
            {
                _c_slotInfo = SlotInfoData.a.Get(value);
            }
            
            _c_currentSlotIndex = value;
        }
    }
    public SlotInfo CurrentSlotInfo
    {
        get
        {
            if (_c_slotInfo == null)
            {
                _c_slotInfo = SlotInfoData.a.Get(_c_currentSlotIndex);
            }
            return _c_slotInfo;
        }
    }
    public const string ReviewUrl = "https://play.google.com/store/apps/details?id=com.cyrotec.doublefortunecasino&reviewId=0";

    public UserPiggyBank userPiggy;
    public WheelInfo WheelBonus;
    public List<BankruptOffer> bankruptOffer;
    public BankruptOffer currentBankruptOffer;
    public ShopBonus shopBonus;

    public int AudioVolume;
    public int SoundVolume;
    public string DestinationRoomId;
    public bool InactivityExit;
    public int VersionUpdateStatus;
    public int EventIndex;
    public long WelcomeFreeCoin;

    public LobbySlotBetting[] lobbySlotBetting;
    public List<SlotInfo> HilimitSlotInfoList = new List<SlotInfo>();
    public List<SlotInfo> NormalSlotInfoList = new List<SlotInfo>();
    public List<SlotInfo> SlotInfoList { get { return IsHighLimit ? HilimitSlotInfoList : NormalSlotInfoList; } }
    public int  HighLimit_RequiredLevel;
    public SlotJackpotInfo[] slotJackpotInfoList;

    public GameObject DailyBonusDialogPrefab;

    public bool IsRequireAgreement = false;

    public FacebookUserInfo facebookUserInfo;

  
    public bool IsHighLimit = false;

    private string _facebookId;
    public string FacebookId
    {
        get
        {
            if (facebookUserInfo == null)
            {
                return _facebookId;
            }
            return facebookUserInfo.Id;
        }
        set
        {
            if (facebookUserInfo != null)
            {
                facebookUserInfo.Id = value;
            }
            _facebookId = value;
        }
    }

    public long MaxBet = 90000000;

    #endregion

    #region Private Field

    public string CurrentSlotUuid = null;
    private SlotInfo _c_slotInfo = null;
	private int _c_currentSlotIndex = -1;

    private List<PlayerProfile> RoomUserList;
    private List<PlayerProfile> FriendList;

	private int UserFirstBuyClickCounter = 0;

    #endregion

    #region Public Function

    public void SetFirstBuyClickCounter()
    {
        UserFirstBuyClickCounter++;
        PlayerPrefs.SetInt("UserFirstBuyClickCounter", UserFirstBuyClickCounter);
    }

    public static void UpdateFriendList(JToken jData)
    {
        if (instance.FriendList == null)
            instance.FriendList = new List<PlayerProfile>();

        instance.FriendList.Clear();
        foreach (var item in jData)
        {
            PlayerProfile p = JsonUtil.Deserialize<PlayerProfile>(item.ToString());
			instance.FriendList.Add(p);
        }
    }

	public enum PictureSize
	{
		CommonProfile,
		Chatting,
		Player,
		SlotGame,
		ProfileDialog,
	}

	private static Texture[] _CachedPicture = new Texture[5];

    public static Texture GetCachedPicture(PictureSize size)
    {
        if(_CachedPicture[(int)size] == null)
        {
            return GlobalResource.GetImgProfile(0);
        }
        return UserInfoManager._CachedPicture[(int)size];
    }
    public static Sprite Texture2Sprite(Texture t)
    {
        if(t == null)
        {
            return null;
        }
        return Sprite.Create((Texture2D)t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
    }
    public static Sprite GetChattingPicture()
	{
        if (Profile.Picture == 0)
			return Texture2Sprite(UserInfoManager.GetCachedPicture(PictureSize.Chatting));
		else
			return Texture2Sprite(GlobalResource.GetImgProfile(Profile.Picture));
	}

    public static Texture GetProfilePicture()
    {
		if (Profile.Picture == 0)
			return UserInfoManager.GetCachedPicture(PictureSize.CommonProfile);
		else
        	return GlobalResource.GetImgProfile(Profile.Picture);
    }

	public static void GetPicture(PlayerProfile playerProfile, PictureSize size, Action<Texture2D> action, GameObject owner = null)
	{
		//playerProfile is null then get the user's type.
        int pictureType = playerProfile == null ? instance.userProfile.Picture : playerProfile.Picture;

        if (pictureType == 0)
		{
            if ((playerProfile == null 
                    && (instance.facebookUserInfo == null))
                || (playerProfile != null
                    && (string.IsNullOrEmpty(playerProfile.FacebookId))
                ))
            {
                action(GlobalResource.GetImgProfile(0));
                return;
            }
            else
            {
                string id = playerProfile == null ? instance.facebookUserInfo.Id : playerProfile.FacebookId;
                string url = "";
                switch (size)
                {
                    case PictureSize.CommonProfile:
                    url = string.Format("http://graph.facebook.com/{0}/picture?type=large", id);
                    break;
                    case PictureSize.Chatting:
                    url = string.Format("http://graph.facebook.com/{0}/picture?type=square", id);
                    break;
                    case PictureSize.Player:
                    url = string.Format("http://graph.facebook.com/{0}/picture?type=small", id);
                    break;
                    case PictureSize.SlotGame:
                    url = string.Format("http://graph.facebook.com/{0}/picture?type=normal", id);
                    break;
                    case PictureSize.ProfileDialog:
                    default:
                    url = string.Format("http://graph.facebook.com/{0}/picture?type=large", id);
                    break;
                }
                ImageCache.Instance.GetImage(url, action);
            }
		}
		else if ((playerProfile == null && (pictureType > 0 && pictureType < 39 )) ||
			(playerProfile != null && (pictureType >= 1 && pictureType <= 39)))
		{
			Texture2D image = GlobalResource.GetImgProfile(pictureType);
			action (image);
		}
		else
		{
			action (GlobalResource.GetImgProfile(0));
		}
	}

	public static PlayerProfile FindRoomUser(string chatId)
	{
		foreach (PlayerProfile p in UserInfoManager.instance.RoomUserList)
		{
			if (p.ChatId == chatId)
				return p;
		}
		return null;
	}

    #endregion


    #region Private MonoBehaviour Function

    void Awake()
    {
		instance = this;
        DontDestroyOnLoad(this);

        LoadPreference();
        NewsAlarmCount = new Dictionary<int, bool>();
    }

    public void Deserialize(string json)
    {
        JObject aResult = JObject.Parse(json);

        LoginInfo.Update(aResult);

        if (aResult["user_profile"] != null)
        {
            userProfile = aResult["user_profile"].ToObject<UserProfile>();
        }

        if (aResult["user_profile"] != null)
        {
            Point.Update(aResult["user_profile"]);
        }

        if (aResult["user_piggy_bank"] != null)
		{
			userPiggy = aResult["user_piggy_bank"].ToObject<UserPiggyBank>();
		}
		if (Piggy == null)
		{
			userPiggy = new UserPiggyBank(0, 0, 0, 0f, 1, 0, System.DateTime.Now, "", System.DateTime.Now, 0f);
		}
        if (GameManager.instance != null) GameManager.instance.UpdatePiggybankStatus();

        specialBonusInfo = aResult["special_bonus"].ToObject<PRIVORA.Data.SpecialBonus>();

		if (aResult["facebook_user_info"] != null && aResult["facebook_user_info"].HasValues)
        {
			FacebookUserInfo fbInfo = aResult["facebook_user_info"].ToObject<FacebookUserInfo>();
			SetFacebook(fbInfo);
		}
		else
		{
			SetFacebook(null);
		}

        if (aResult["wheel_info"] != null && aResult["wheel_info"].HasValues)
        {
            WheelInfo wheelInfo = aResult["wheel_info"].ToObject<WheelInfo>();
            WheelBonus = wheelInfo;
            if(WheelBonus.Price.Length == 0)
            {
                WheelBonus = null;
            }
        }
        else
        {
            WheelBonus = null;
        }

        if (aResult["friend_list"] != null && aResult["friend_list"].HasValues)
            UpdateFriendList(aResult["friend_list"]);

		lotteryDrawResult.Clear();
        if (aResult["lottery_draw_result"] != null && aResult["lottery_draw_result"].HasValues)
        {
            JArray jArray = (JArray)aResult["lottery_draw_result"];
            for(int i = 0; i < jArray.Count; i++)
            {
                lotteryDrawResult.Add(jArray[i].ToObject<LotteryDrawResult>());
            }
        }

		if (aResult["upd_st"] != null)
        {
            int status = (int)(aResult["upd_st"]);
            VersionUpdateStatus = status;
            UnityEngine.Debug.LogFormat("SET UpdateStatus:{0}", status);
        }
        else
        {
            UnityEngine.Debug.Log("CAN NOT FIND upd_stat");
        }

        if(aResult["ui_season_event"] != null)
        {
            EventIndex = (int)aResult["ui_season_event"];
        }

        if(aResult["event_popup_list"] != null)
		{
			EventPopupList = aResult["event_popup_list"].ToObject<List<EventPopupData>>();
			for(int i = 0; i < EventPopupList.Count; ++i)
			{
				SetNewsAlarmCount(EventPopupList[i].Id);
			}
			LoadAlarmNewsCount();
		}

        if (aResult["new_mail_count"] != null)
            _mailAlarmCount = (int)aResult["new_mail_count"];

        if (aResult["special_popup"] != null)
        {
            SpecialPopupList = aResult["special_popup"].ToObject<int[]>();
        }

        if (aResult["max_bet"] != null)
        {
            if ((long)aResult["max_bet"] != 0)
                MaxBet = (long)aResult["max_bet"];
        }

        if (aResult["sale_button"] != null)
        {
            SaleType = (int)aResult["sale_button"];
        }

        if (aResult["user_coupon"] != null)
        {
            UserCouponData = aResult["user_coupon"].ToObject<UserCoupon>();
			if(UserCouponData != null)
			{
				UserCouponData.EndDate = DateTime.UtcNow.AddTicks(UserCouponData.EndTick);
			}
        }

        if (aResult["iap_info"] != null)
        {
#if UNITY_EDITOR
            UnityEngine
                .Debug
                .LogErrorFormat("UNITY_EDITOR: InAppPurchaseManager currently not working. See IN TARGET environment.");
#else
            InAppPurchaseManager
                .instance
                .InitializePurchasing(aResult["iap_info"]
                    .ToObject<InAppPurchaseInfo[]>());
#endif
        }

        if (aResult["bankrupt_offer"] != null)
            bankruptOffer = aResult["bankrupt_offer"].ToObject<List<BankruptOffer>>();

        if (aResult["is_unread_qna"] != null)
            _qnaAlarmCount = (bool)aResult["is_unread_qna"] ? 1 : 0;

        if (aResult["fb_event_result"] != null)
        {
            FBEventResult = aResult["fb_event_result"].ToObject<FacebookEventResult>();
        }

        if (aResult["welcome_free_coin"] != null)
        {
            WelcomeFreeCoin = (long)aResult["welcome_free_coin"];
        }

        if (aResult["lobby_slot_betting"] != null && aResult["lobby_slot_betting"].HasValues)
        {
            lobbySlotBetting = aResult["lobby_slot_betting"].ToObject<LobbySlotBetting[]>();
        }
        if (aResult["HighLimit_RequiredLevel"] != null)
        {
            if ((int)aResult["HighLimit_RequiredLevel"] > 0)
            {
                HighLimit_RequiredLevel = (int)aResult["HighLimit_RequiredLevel"];
            }
        }

        if (aResult["slot_jackpot_info_list"] != null)
        {
            slotJackpotInfoList = aResult["slot_jackpot_info_list"].ToObject<SlotJackpotInfo[]>();
        }

        if (aResult["asset_info"] != null && aResult["asset_info"].HasValues)
        {
            AssetBundleManager.Instance.BaseBundleURL = aResult["asset_info"]["base_url"].ToString();
            NormalSlotInfoList = aResult["asset_info"]["normal_slot_list"].ToObject<List<SlotInfo>>();
            HilimitSlotInfoList = aResult["asset_info"]["hilimit_slot_list"].ToObject<List<SlotInfo>>();
        }
        else if (string.IsNullOrEmpty(AssetBundleManager.Instance.BaseBundleURL))
        {
            UIManager.Error("Not Receive SlotInfoList!");
            throw new System.Exception("Not Receive SlotInfoList!");
        }

        if (aResult["license_agreement_required"] != null)
        {
            IsRequireAgreement = (bool)aResult["license_agreement_required"];
        }

        if (GameManager.instance != null) GameManager.instance.UpdateAlarmSetting();
    }

    public void SetFriendList(List<PlayerProfile> list)
    {
        FriendList = list;
    }

    public List<PlayerProfile> GetFriendList() { return FriendList; }

    public void SetRoomUserList(List<PlayerProfile> list)
    {
        RoomUserList = list;
    }

    public void ClearRoomUserList()
    {
        RoomUserList = new List<PlayerProfile>();
    }

    public List<PlayerProfile> GetRoomUserList()
    {
        return RoomUserList;
    }

    public bool HasSale()
    {
        return SaleType == 0 ? false : true;
    }

    public static string GetDeviceId()
    {

        string identifier = SystemInfo.deviceUniqueIdentifier;
        Debug.LogFormat("DeviceID : {0}", identifier);
        return identifier;
    }

    public static long GetMaxExp(int level)
    {
        level--;
        if (level < 0)
        {
            return LevelTable[0];
        }
		else if (level >= LevelTable.Length)
        {
            return LevelTable[LevelTable.Length - 1];
        }

        return LevelTable[level];
    }

    private void LoadPreference()
    {
		FacebookId = PlayerPrefs.GetString("FacebookId");
        AudioVolume = PlayerPrefs.GetInt("AudioVolume");
        SoundVolume = PlayerPrefs.GetInt("SoundVolume");
		UserFirstBuyClickCounter = PlayerPrefs.GetInt("UserFirstBuyClickCounter");
    }


	public void SetFacebook(FacebookUserInfo fbInfo)
	{
		Facebook = fbInfo;
		if (Facebook != null)
		{
        }
	}

	private float[] MultiPotRatio = null;
	public void SetMultiPotRatio(float[] v) { MultiPotRatio = v; }

	private int[] MultiPotMin = null;
	public void SetMultiPotMin(int[] v) { MultiPotMin = v; }


	private long[] BetList = null;
	public void SetBetList(long[] v) { BetList = v; }


	public long[] GetMultiPot(long totalBet, long totalPot)
	{
		if (MultiPotRatio == null)
			throw new System.Exception("Undefined MultiPotRatio ");

		if (MultiPotMin == null)
			throw new System.Exception("Undefined MultiPotMin ");

		long[] minimum = new long[5];

		long basePot = GetBasePot(totalBet, totalPot);
		for (int i = 0 ; i < MultiPotRatio.Length ; i++)
		{
			long bonusPot = totalBet * MultiPotMin[i];
			minimum[i] = System.Convert.ToInt64(basePot * System.Math.Round((double)MultiPotRatio[i], 4)) + bonusPot;
		}

		return minimum;
	}

	private long GetBasePot(long totalBet, long totalPot)
	{
		if (BetList == null)
			throw new System.Exception("Undefined BetList ");
		long MaxBet = BetList[(BetList.Length - 1)] * SlotBet.instance.LineNum;
		long basePot = (long)(totalPot * 0.49 * totalBet / MaxBet);

		return basePot;
	}

    public long GetSinglePot(long totalBet, long totalPot)
    {
        return this.GetBasePot(totalBet, totalPot);
    }


    #endregion


    #region Audio
    public void SetAudioVolumeForloading(int volume)
    {
        AudioVolume = volume;
        PlayerPrefs.SetInt("AudioVolume", volume);
    }
    public void SetSoundVolumeForloading(int volume)
    {
        SoundVolume = volume;
        PlayerPrefs.SetInt("SoundVolume", volume);
    }
    #endregion



    public static int GetPlatform()
    {
        return (int)Platform.Type.Android;
    }

    public static int GetVersion()
    {
        return CurrentBundleVersion.Code;
    }

    public static string GetVersionString()
    {
        return string.Format("{0}({1})", CurrentBundleVersion.Version, Config.a.urlType.ToString().Substring(0,1));
    }

    static bool isLoadAlarmNewsCount = false;
	private static void LoadAlarmNewsCount()
	{
		if (isLoadAlarmNewsCount) { return; }
		if (Extension.IsNullOrEmpty(instance.NewsAlarmCount)) { return ; }
        string load = PlayerPrefs.GetString("AlarmNewsCountKey");
        if(load.Equals(string.Empty)) { return ; }

        Dictionary<string, string> to_dict = Util.StringToDictionary(load);
        if(to_dict == null) { return ; }
        int newsId = 0;
        bool alarm = false;
        foreach(KeyValuePair<string, string> dict in to_dict)
        {
            if(!int.TryParse(dict.Key, out newsId) || !bool.TryParse(dict.Value, out alarm))
            {
                continue;
            }
            if(instance.NewsAlarmCount.ContainsKey(newsId))
            {
                instance.NewsAlarmCount[newsId] = alarm;
            }
        }
        isLoadAlarmNewsCount = true;
	}

	public void DeleteMailData(UserMail mailData_)
	{
		if(Extension.IsNullOrEmpty(UserMailList)) { return ; }

		NetworkManager.instance.DeleteMail(mailData_.Id, mailData_.IsNotice);

		UserMailList.Remove(mailData_);
        _mailAlarmCount = UserMailList.Count;
	}

	public int TotalAlarmCount()
	{
		int count = GetNewsAlarmCount();
		count += _mailAlarmCount;
		count += _qnaAlarmCount;
		return count;
	}

	public int GetNewsAlarmCount()
	{
		int count = 0;
		foreach (KeyValuePair<int, bool> t in NewsAlarmCount)
		{
			if (t.Value)
			{
				++count;
			}
		}
		return count;
	}

	public void SetNewsAlarmCount(int id_)
	{
		if (!NewsAlarmCount.ContainsKey(id_))
		{
			NewsAlarmCount.Add(id_, true);
		}
	}

	public void ConfirmNewsAlarmCount(int id_)
	{
		if (NewsAlarmCount.ContainsKey(id_))
		{
			if (!NewsAlarmCount[id_]) { return; }
			NewsAlarmCount[id_] = false;
            PlayerPrefs.SetString("AlarmNewsCountKey", Util.DictionaryToString(NewsAlarmCount));
		}
	}

	public void UpdateUserCoupon(UserCoupon userCoupon_)
	{
        if (UserCouponData == null && userCoupon_ == null)
        {
            return;
        }

		if (userCoupon_ != null)
		{
			UserCouponDefault = userCoupon_;
			userCoupon_.EndDate = DateTime.UtcNow.AddTicks(userCoupon_.EndTick);
            IsUserCoupon = true;
            if(UserCouponData == null)
            {
                _mailAlarmCount++;
            }
		}
        else
        {
            IsUserCoupon = false;
        }
        

        UserCouponData = userCoupon_;
	}

    #region Private Define

    // 누적 경험치
    private static readonly long[] LevelTable = new long[]
    {
            1000, 4000, 13000, 49000, 103000, 184000, 305500,
            487750, 706450, 1034500, 1378953, 1740628, 2120387, 2519133, 2937817,
            3377436, 3839035, 4323714, 4832628, 5366987, 5928063, 6517194, 7135781,
            7785298, 8467290, 9183382, 9935279, 10724770, 11553736, 13211668, 15035393,
            17041491, 19248199, 21675577, 24345693, 27282821, 30513661, 34067586, 37976903,
	    49704854, 62605600, 76796421, 92406323, 109577216, 128465199, 149241979, 172096438,
	    197236342, 224890237,363159711,515256133,682562197,866598868,1069039205,1291723576,1536676385,1806124474,2102517372, 2428549560,
            4710774875, 7221222722, 9982715354, 13020357248, 16361763333, 20037310025, 24080411387, 28527822885, 33419975533, 38801343446,
            49564079271, 61403088679, 74425999028, 88751200411, 104508921933, 121842415607, 140909258649, 161882785995, 184953666075, 210331634163,
            286465538428, 370212833119, 462334857280, 563669083856, 675136733091, 797751147248, 932627002821, 1080990443952, 1244190229196, 1423709992964,
            1962269284268, 2554684504703, 3206341247181, 3923163663907, 4711668322306, 5579023446544, 6533114083206, 7582613783535, 8737063453896, 10006958091294,
            11403842192431
    };

    #endregion
}
