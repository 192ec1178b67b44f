/*
 * Coordinates the lobby and the slot scene around one persistent UI object: it builds the lobby
 * side panels, switches scenes additively, and toggles the profile, social, message and seat
 * widgets to match. EnterSlotScene and BackToLobby form a pair guarded by bEnteredSlot. Each loads
 * the new scene additively, unloads the old one, and then calls OnSlotGameLoaded or OnLobbyLoaded.
 * The static LobbyMode flag and CurrentState are shared by most button handlers to choose log
 * categories and behaviour. Big-win helpers turn a win into a level and display timings from its
 * ratio to the total bet.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UniRx;
using Facebook.Unity;
using ExitGames.Client.Photon;
using PRIVORA.Data;
using META.Chat;
using Newtonsoft.Json.Linq;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// CurrentState is set to LOADING while a scene switch is in progress and to SLOT once the slot
    /// scene has been set up.
    /// </summary>
    public enum GameState
    {
        LOADING,
        LOBBY,
        SLOT,
        UKNOWN
    };

    /// <summary>
    /// Used both to load and unload the slot scene and to make it the active scene, so it must
    /// match the scene's build name.
    /// </summary>
    public const string slotSceneName = "SlotScene";

    public GameObject MessageStaticBalloon;
    public GameObject MessageAlarm;
    public GameObject MessageCount;
    public PiggybankState PiggybankState;

    public GameState CurrentState = GameState.LOADING;

    /// <summary>
    /// Set in Awake; the static helpers NewMessage and IsNetworkLoading's setter do nothing while
    /// it is null.
    /// </summary>
    public static GameManager instance;

    // 친구 초대 이미지
    [SerializeField] public Sprite InviteImage;
    [SerializeField] public Sprite DefaultImage;

    private GameObject GameSettingsViewPrefab;

    private GameObject StateManager;
    public GameObject[] Players;

    [SerializeField] private GameObject noticeBar;
    [SerializeField] private Text noticeText;

    private GameObject LobbyLoading;

    /// <summary>
    /// Becomes true in Init and when the server confirms the exit to the lobby, and false in
    /// OnSlotGameLoaded; WaitLobbyLoaded polls it.
    /// </summary>
    public static bool LobbyMode { get; private set; }

	/// <summary>
	/// Guards against entering a slot twice before BackToLobby has run, for example from a double
	/// tap on a thumbnail.
	/// </summary>
	bool bEnteredSlot = false;

    private Login login;
    private SpecialBonus specialBonus;

	/// <summary>
	/// A positive count shows the number and flashes the alarm icon for two seconds before
	/// returning to the static balloon. Zero or a negative count hides the counter. AddTo ties the
	/// timer to the GameManager object, so the timer is cancelled if that object is destroyed
	/// first.
	/// </summary>
	public static void NewMessage(int count)
	{
		if (instance == null)
			return;

		if (count > 0)
		{
			instance.MessageCount.transform.Find("Text").GetComponent<Text>().text = count.ToString();
			instance.MessageCount.SetActive(true);
			instance.MessageStaticBalloon.SetActive(false);
			instance.MessageAlarm.SetActive(true);

			Observable.Timer(System.TimeSpan.FromSeconds(2))
				.Subscribe(_ =>
				{
					instance.MessageAlarm.SetActive(false);
					instance.MessageStaticBalloon.SetActive(true);
				})
				.AddTo(instance);
	    }
		else
		{
			instance.MessageCount.SetActive(false);
			instance.MessageStaticBalloon.SetActive(true);
			instance.MessageAlarm.SetActive(false);
		}
	}

	/// <summary>
	/// Destroys the persistent user and UI managers before disconnecting and reloading scene 0, so
	/// the first scene can create them again.
	/// </summary>
	public static void ResetGame()
    {
        Destroy(UserInfoManager.instance.gameObject);
        Destroy(UIManager.a.gameObject);

        NetworkManager.instance.Disconnect();
        SceneManager.LoadScene(0);
    }

	/// <summary>
	/// Reports true only while the loading overlay exists and is active.
	/// </summary>
	public static bool IsNetworkLoading {
		get { return instance.LobbyLoading != null && instance.LobbyLoading.activeSelf; }
        set
        {
			if (instance == null)
				return;

	        if (value)
	        {
		        // The overlay is created lazily on the first show, under the UI canvas, and reused
		        // afterwards.
		        if (instance.LobbyLoading == null)
		        {
			        instance.LobbyLoading = AssetBundleManager.a.LoadPrefabs("ScenePrefab/Loading", UIManager.a.GetCanvas());
		        }

		        instance.LobbyLoading.SetActive(true);
		        // Moving the overlay to the last sibling draws it above the other canvas children.
		        // On hide it is sent back to the first sibling before being deactivated.
		        instance.LobbyLoading.transform.SetAsLastSibling();
		        NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, ActionLog.ACTION.NETWORK_WAIT_UI_SHOW);
	        }
	        else
	        {
		        if (instance != null && instance.LobbyLoading != null)
		        {
			        instance.LobbyLoading.transform.SetAsFirstSibling();
			        instance.LobbyLoading.SetActive(false);
		        }
		        NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, ActionLog.ACTION.NETWORK_WAIT_UI_HIDE);
	        }
        }
    }

    /// <summary>
    /// Registers the singleton and hides the profile and social panels until Init shows them again.
    /// </summary>
    public void Awake()
    {
        instance = this;

        if (Social.instance != null)
            Social.instance.transform.Hide();

        if (Profile.instance != null)
            Profile.instance.transform.Hide();
	}

	// Use this for initialization
	public void Start ()
	{
	}

    [SerializeField] public float addBigwinTime = 5f;

    /// <summary>
    /// Each of the three panels uses the event prefab when a game event is running and supplies
    /// one; otherwise it loads the default from the asset bundle. SetAsFirstSibling places each
    /// panel behind this object's other children. The panels are hidden at once and their data
    /// refreshed before Init and Show run on them, and LobbyMode is set before those Init calls.
    /// </summary>
    public void Init()
    {
        string prefabTag;
        if (EventManager.IsGameEvent && null != EventManager.instance.SpecialBonus)
        {
            specialBonus = Instantiate(EventManager.instance.SpecialBonus, transform).GetComponent<SpecialBonus>();
            specialBonus.transform.SetAsFirstSibling();
        }
        else
        {
            prefabTag = "ScenePrefab/" + "SpecialBonus";
            specialBonus = AssetBundleManager.a.LoadPrefabs(prefabTag, transform).GetComponent<SpecialBonus>();
            specialBonus.transform.SetAsFirstSibling();
        }

        if (EventManager.IsGameEvent && null != EventManager.instance.Highlimitroom)
        {
            highlimitroom = Instantiate(EventManager.instance.Highlimitroom, transform).GetComponent<Highlimitroom>();
            highlimitroom.transform.SetAsFirstSibling();
        }
        else
        {
            prefabTag = "ScenePrefab/" + "Highlimitroom";
            highlimitroom = AssetBundleManager.a.LoadPrefabs(prefabTag, transform).GetComponent<Highlimitroom>();
            highlimitroom.transform.SetAsFirstSibling();
        }

        if (EventManager.IsGameEvent && null != EventManager.instance.MyProfile)
        {
            var profile = Instantiate(EventManager.instance.MyProfile, transform);
            profile.transform.SetAsFirstSibling();
        }
        else
        {
	        prefabTag = "ScenePrefab/" + "MyProfile";
			var profile = AssetBundleManager.a.LoadPrefabs(prefabTag, transform);
			profile.transform.SetAsFirstSibling();
        }
        
		HideImediately();
        UpdateProfile();
        Profile.instance.SetSaleButtonVisible(UserInfoManager.instance.HasSale());
        LobbyMode = true;
        highlimitroom.Init();        
		specialBonus.Init();
		Profile.instance.Init();
		Profile.instance.transform.Show();
		Social.instance.transform.Show();
		UpdateAlarmSetting();
	}

	/// <summary>
	/// roomUuid is stored for the server side of the entry. The lobby is unloaded only after the
	/// slot scene has finished loading, so one of the two scenes is always present. When the server
	/// reply to EnterSlot arrives, the room users are stored, the JSON is handed to the slot
	/// machine, and OnSlotGameLoaded finishes the switch.
	/// </summary>
	public void EnterSlotScene(int index, string roomUuid = null)
    {
		if (bEnteredSlot)
		{
			return;
		}

	    bEnteredSlot = true;        
		CurrentState = GameState.LOADING;

        NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.SLOT_ENTER,
            "SLOT_" + index);

		UserInfoManager.instance.CurrentSlotIndex = index;
		UserInfoManager.instance.DestinationRoomId = roomUuid;

        // The event panels are switched off here; OnLobbyLoaded re-initialises the high-limit room
        // panel on return.
        SpecialBonus.instance.gameObject.SetActive(false);
        highlimitroom.gameObject.SetActive(false);

        HideImediately();

        SceneManager.LoadSceneAsync(GameManager.slotSceneName, LoadSceneMode.Additive)
			.AsAsyncOperationObservable()
			.Subscribe(_ =>
			{
				// The slot scene's start, as SlotDevControl does it in the dev scene: the lobby goes,
				// the room is entered and the machine is set up from the server's slot detail.
				SceneManager.UnloadSceneAsync("Lobby");
				SceneManager.SetActiveScene(SceneManager.GetSceneByName(slotSceneName));
				NetworkManager.EnterSlot(UserInfoManager.instance.CurrentSlotInfo.Uuid, UserInfoManager.instance.IsHighLimit, json =>
				{
					UserInfoManager.instance.SetRoomUserList(NetworkManager.instance.GetRoomUser());
					Singleton<BaseSlotMachine>.a.HandleEnterSlot(json);
					OnSlotGameLoaded();
				});
			});
	}

	/// <summary>
	/// The slot play state is saved and popups are cleared even when no slot was entered; only the
	/// scene switch is skipped in that case.
	/// </summary>
	public void BackToLobby()
	{
        // 백앤드 슬롯 플레이 정보 저장 요청
        if (BaseSlotManager.a != null) {
            BaseSlotManager.a.SavePlayProperty();
        }

		Singleton<UIManager>.a.ClearPopupAll();

       if (bEnteredSlot == false)
       {
           return;
       }

       bEnteredSlot = false;       

       // 어레이어 진입시 무조건 bg정지 및 play 초기화
       Sound.Stop();
        WinManager.instance.HideAll();

        Social.instance.IsHotLink = false;
        CurrentState = GameState.LOADING;

        instance.gameObject.SetActive(true);
        IsNetworkLoading = true;
	    // LobbyMode turns true only when the server answers. WaitLobbyLoaded, started just below,
	    // waits for that and for the lobby's LobbyLogic before calling OnLoginSuccess.
	    NetworkManager.ExitToLobby(res =>
	    {
		    LobbyMode = true;
	    });

		SetEnterLobbyData();

		// The slot scene is unloaded only after the lobby scene has loaded, and OnLobbyLoaded then
		// makes the lobby the active scene.
		SceneManager.LoadSceneAsync("Lobby", LoadSceneMode.Additive)
			.AsAsyncOperationObservable()
			.Subscribe(_ =>
			{
				HideImediately();
				LobbyLogic.instance.PlayLobbyBgm();
				SceneManager.UnloadSceneAsync(slotSceneName);
				instance.OnLobbyLoaded();
			});
	}

	/// <summary>
	/// Seat positions come from the slot manager before the four seat objects are shown. The chat
	/// counters are reset and then seeded with the current unread count.
	/// </summary>
	public void OnSlotGameLoaded()
	{
		LobbyMode = false;
		CurrentState = GameState.SLOT;

		StateManager = GameObject.FindWithTag("GameStateManager");
		BaseSlotManager.a.SetPlayerPos(Players);

		foreach (var player in Players)
			player.SetActive(true);

		transform.Find("Message").gameObject.SetActive(true);

		ChatManager.nChattotalCount = 0;
		ChatManager.nChattotalPreCount = 0;
		ChatManager.nChattotalCount += ChatManager.UnreadCount;

		Show();
		UpdateCoin();
		UpdatePiggybankStatus();
	}

	/// <summary>
	/// The room list is cleared first and then passed to UpdateFriends, so the seats are refreshed
	/// against the cleared list. Lobby music plays here only if the server's exit reply has already
	/// set LobbyMode.
	/// </summary>
	public void OnLobbyLoaded()
	{
		SceneManager.SetActiveScene(SceneManager.GetSceneByName("Lobby"));

		if (LobbyMode)
			LobbyLogic.instance.PlayLobbyBgm();

		UserInfoManager.instance.ClearRoomUserList();
		UpdateFriends(UserInfoManager.instance.GetRoomUserList());

		BaseSlotUI.Remove();

		foreach (var player in Players)
			player.SetActive(false);

		transform.Find("Message").gameObject.SetActive(false);

		ChatManager.nChattotalCount = 0;
		ChatManager.nChattotalPreCount = 0;

		highlimitroom.Init();

		Show();

		NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_ENTER);
	}

	public void SetEnterLobbyData()
	{
		// Starting the coroutine by its name string means renaming WaitLobbyLoaded would stop this
		// call from finding it.
		StartCoroutine("WaitLobbyLoaded");
	}

	private IEnumerator WaitLobbyLoaded()
	{
		yield return new WaitWhile(() => !LobbyMode || LobbyLogic.instance == null);

		LobbyLogic.instance.OnLoginSuccess();
	}

	public void OnMessageButton()
	{
		Sound.Play("Meta_se_button_1");

	    if (LobbyMode)
		    NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_CHAT_BUTTON);
	    else
		    NetworkManager.Log(ActionLog.CATEGORY.SLOT, ActionLog.ACTION.SLOT_CHAT_BUTTON);

		UIManager.a.OpenPopup<UIPopup_Chat>();

	}

	public void SetMessageCount(int count)
	{
	}

	/// <summary>
	/// The popup opens at once behind the loading overlay. It is filled only after both the product
	/// list and the shop bonus have arrived, and the overlay is cleared in the inner callback.
	/// </summary>
	public void ShowBuyDialog()
    {
		IsNetworkLoading = true;
		UIManager.a.OpenPopup<UIPopup_Buy>();
		NetworkManager.instance.GetProductList(productList =>
        {
            NetworkManager.instance.GetShopBonusInfo(bonus =>
            {
                UserInfoManager.instance.shopBonus = bonus;		
				UIManager.a.GetPopupInst<UIPopup_Buy>().SetUp(productList);
				IsNetworkLoading = false;
			});
		});
	}

    public void ShowPiggybank()
    {
	    if (LobbyMode)
		    NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_ORB_BUTTON);
	    else
		    NetworkManager.Log(ActionLog.CATEGORY.SLOT, ActionLog.ACTION.SLOT_ORB_BUTTON);

		UIManager.a.OpenPopup<UIPopup_Piggybank>();
	}

    public void ShowBankrupt()
    {
        UIManager.a.OpenPopup<UIPopup_Bankrupt>();
    }

    public void ShowBankruptResult()
    {
        UIManager.a.OpenPopup<UIPopup_BankruptResult>();
    }

    public void UpdatePiggybankStatus()
    {
        // Passes false as the second argument along with the current piggy bank data from
        // UserInfoManager.
        this.PiggybankState.UpdateInitStatus(UserInfoManager.Piggy, false);
    }

    [SerializeField] private Image imgSetting;
    [SerializeField] private Image imgAlarmSetting;
    [SerializeField] private Sprite imgSettingOn;
    [SerializeField] private Sprite imgSettingOff;
    
    /// <summary>
    /// Both branches switch the setting icon to its open look and hide the alarm dot while the menu
    /// is shown.
    /// </summary>
    public void OnSettingButton()
    {
	    if (LobbyMode)
	    {
		    NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_SETTING_BUTTON);
		    UpdateSettingBtn(true);
            UIManager.a.OpenPopup<UIPopup_LobbyMenu>();
	    }
	    else
	    {
		    NetworkManager.Log(ActionLog.CATEGORY.SLOT, ActionLog.ACTION.SLOT_SETTING_BUTTON);
		    UpdateSettingBtn(true);
            UIManager.a.OpenPopup<UIPopup_SlotMenu>();
	    }
    }

    /// <summary>
    /// true shows imgSettingOff and hides the alarm dot. false restores imgSettingOn and recomputes
    /// the dot from the alarm count.
    /// </summary>
    public void UpdateSettingBtn(bool isOn_)
    {
        if(isOn_)
        {
            imgSetting.sprite = imgSettingOff;
            imgAlarmSetting.Hide();
        }
        else
        {
            imgSetting.sprite = imgSettingOn;
            UpdateAlarmSetting();
        }
    }

    public void UpdateAlarmSetting()
    {
        // The dot shows only when the total alarm count is above zero.
        imgAlarmSetting.SetActive(UserInfoManager.instance.TotalAlarmCount() > 0);
    }

	public void SetFacebookRewardCoin(long coin)
    {
    }

	public void SetGooglePlusRewardCoin(long coin)
	{
	}

	public void Show()
    {
        // tmLobby is shown only while CurrentState is SLOT.
        Profile.instance.tmLobby.SetActive(CurrentState == GameState.SLOT);

		Profile.instance.Show();	
        Social.instance.Show();
        MessageButton.instance.Show();

        foreach (var player in Players)
        {
        }
    }

    public void Hide()
    {
        Profile.instance.Hide();
        Social.instance.Hide();
        MessageButton.instance.Hide();

        foreach (var player in Players)
        {
        }
    }

    public void HideImediately()
    {
        Profile.instance.HideImediately();
        Social.instance.HideImediately();
        MessageButton.instance.HideImediately();

        foreach (var player in Players)
        {
        }
    }

    /// <summary>
    /// The result is half a second per whole multiple of the total bet, with a minimum of 0.5 and a
    /// cap of 120. For example, a win of 5000 on a bet of 1000 gives 5, so 2.5 s; a win of 300000
    /// gives 300, which would be 150 and is capped at 120.
    /// </summary>
    public float GetBigWinDuration(long win)
    {
	    long totalBet = SlotBet.instance.TotalBet;
        int winPerBet = (int)((float)win / (float)totalBet);

        if (winPerBet <= 1)
            return 0.5f;

        float time = winPerBet * 0.5f;

        if (time >= 120)
            return 120;

        return time;
    }

    /// <summary>
    /// GetBigWinLevel returns 1 to 6, so exactly one branch applies: level 1 uses Wowtime, level 2
    /// Awesometime, and levels 3 to 6 Lengendarytime, each plus lastDelaytime.
    /// </summary>
    public float GetBigWinTime(long win)
    {
        float resultTime = 0f;

        if (GetBigWinLevel(win) == 1)
            resultTime = WinManager.instance.Wowtime + WinManager.instance.lastDelaytime;
        else if (GetBigWinLevel(win) == 2)
            resultTime = WinManager.instance.Awesometime + WinManager.instance.lastDelaytime;
        else if (GetBigWinLevel(win) > 2)
            resultTime = WinManager.instance.Lengendarytime + WinManager.instance.lastDelaytime;

        return resultTime;
    }

    /// <summary>
    /// Scales the total big-win time by the same win-to-bet bands as GetBigWinLevel. With a total
    /// time of 10: a ratio of 200 gives 10/6, 100 gives 2, 50 gives 7.5, 25 gives 10, 15 gives 7.5,
    /// 10 gives 15, and below 8 gives 10.
    /// </summary>
    public float GetPerBigWinTime(long win)
    {
        float resultTime = GetBigWinTime(win);

        long totalBet = SlotBet.instance.TotalBet;
        float winPerBet = (float)win / (float)totalBet;

        if (winPerBet >= 160)
            return resultTime / 6;

        if (winPerBet >= 80)
            return resultTime / 5;

        if (winPerBet >= 40)
            return (resultTime / 4) * 3;

        if (winPerBet >= 20)
            return (resultTime / 3) * 3;

        if (winPerBet >= 12)
            return (resultTime / 2) * 1.5f;

        if (winPerBet >= 8)
            return (resultTime / 1) * 1.5f;

        return resultTime;
    }

    /// <summary>
    /// The bands are checked from the top down, so the first threshold reached wins. For example, a
    /// win of 25000 on a bet of 1000 is a ratio of 25, which is level 3; any ratio below 12 is
    /// level 1.
    /// </summary>
    public int GetBigWinLevel(long win)
    {
        
	    long totalBet = SlotBet.instance.TotalBet;
        float winPerBet = (float)win / (float)totalBet;

        if (winPerBet >= 160)
            return 6;

        if (winPerBet >= 80)
            return 5;

        if (winPerBet >= 40)
            return 4;

        if (winPerBet >= 20)
            return 3;

        if (winPerBet >= 12)
            return 2;

        return 1;
    }

    public void StopBigWin()
    {
        WinManager.instance.Stop();
        WinCoin.instance.Stop();
    }

    /// <summary>
    /// The modifier scales the prize only for choosing the level and timings. The unscaled prize is
    /// what WinManager receives as the amount.
    /// </summary>
    public void ShowBigWin(long prize, float modifier = 1f)
    {
    	int level = instance.GetBigWinLevel((long)(prize * modifier));
		WinManager.instance.ShowBigWin(level, instance.GetBigWinTime((long) (prize * modifier)), instance.GetPerBigWinTime((long) (prize * modifier)), 0, prize);

	    if (ChatManager.instance != null)
		    ChatManager.instance.NotifyBigWin(level);
    }

    public void UpdateProfile()
    {
		long exp = UserInfoManager.Point.Exp;
        int level = UserInfoManager.Point.Level;
	    long coin = UserInfoManager.Point.Coin;
	    string nickname = UserInfoManager.Profile.Nickname;
	    int nation = UserInfoManager.Profile.Country;

	    // Refreshes the displayed coin and profile from the data already held in UserInfoManager.
	    Profile.instance.UpdateCoin(-1);
		Profile.instance.UpdateProfile();
    }

    public void OnProfileClicked()
    {
		if (LobbyMode)
			NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_PROFILE_BUTTON);
		else
			NetworkManager.Log(ActionLog.CATEGORY.SLOT, ActionLog.ACTION.SLOT_PROFILE_BUTTON);

		// The overlay stays up until the player's own profile returns. Its like count is copied
		// into socialInfo before the popup opens.
		IsNetworkLoading = true;
		NetworkManager.instance.GetPlayerProfile(UserInfoManager.LoginInfo.Id, newPlayerProfile =>
		{
			IsNetworkLoading = false;
			UserInfoManager.instance.socialInfo.Likes = newPlayerProfile.Like;
			UIManager.a.OpenPopup<UIPopup_Profile>();
		});
	}

	/// <summary>
	/// Exactly four seats are filled, so Players needs at least four entries. Seat i shows room
	/// user i, and seats beyond the list length are emptied; a null list leaves the seats
	/// untouched.
	/// </summary>
	public void UpdateFriends(List<PlayerProfile> playerList)
    {
	    if (playerList == null)
		    return;
	    
        for (var i = 0; i < 4; ++i)
        {
            var inSlotPlayer = Players[i].GetComponent<InSlotPlayer>();

            if (i < playerList.Count)
            {
                var profile = playerList[i];
                inSlotPlayer.UpdateProfile(profile);
            }
            else
            {
                inSlotPlayer.Empty();
            }
        }
    }

	/// <summary>
	/// Either the level-up popup opens and receives AfterWork, or AfterWork is queued with
	/// EnterLobbyEventManager.
	/// </summary>
	public void CheckLevelUp(bool bonusGame, System.Action AfterWork)
    {
	    if (UserInfoManager.Point.HasLevelUpReward())
        {
			UIManager.a.OpenPopup<UIPopup_LevelUp>(bonusGame, AfterWork);
		}
		else
		{
			EnterLobbyEventManager.a.SetEventQueue(AfterWork);
		}
	}

	/// <summary>
	/// Returns false in the lobby. In a slot, for example, 500 coins against a total bet of 1000
	/// turns auto-spin off and disables the spin button, while 1000 or more enables it.
	/// </summary>
	public bool CheckCoin()
    {
        if (LobbyMode)
            return false;

        long userCoin = UserInfoManager.Point.Coin;
        long totalBet = SlotBet.instance.TotalBet;

        if (userCoin < totalBet)
        {
            BaseSlotUI.a.autoSpin = false;
			SpinButton.instance.SetMode(SpinButtonMode.NORMAL);
            SpinButton.instance.SetState(SpinButtonState.START_DISABLED);
			return false;
        }
        else
        {
            SpinButton.instance.SetState(SpinButtonState.START_ENABLED);
            return true;
        }
	}

    public void UpdateCoin()
    {
        // The bet is validated first, while a SlotBet exists, before the coin display is
        // refreshed.
        if (SlotBet.instance != null)
    		SlotBet.instance.Validate();

        Profile.instance.UpdateCoin(-1);
    }

    public void ShowCoinCollect()
    {
    }

    public void EnableEffectCamera(bool Enable)
    {
    }

    public void PlayCancelAudio()
    {
	    Sound.Play("Meta_se_button_5");
    }

    /// <summary>
    /// Room user i is matched to seat i, the same order UpdateFriends uses. If the sender is not in
    /// the room list or its seat has no InSlotPlayer, nothing happens.
    /// </summary>
    public void OnEventLike(int LikeSenderUserId)
    {
        GameObject iPlayer = null;
        List<PlayerProfile> RoomUserList = UserInfoManager.instance.GetRoomUserList();
        if (RoomUserList.IsNullOrEmpty())
            return;
        for (int i = 1; i <= RoomUserList.Count; i++)
        {
            //[ 참가한 유저 ID ] = 팔로우 누른 사람 
            if (LikeSenderUserId == RoomUserList[i - 1].Id)
            {
                iPlayer = Players[i - 1];
                break;
            }
        }

        if (null == iPlayer)
            return;

        InSlotPlayer iPlayerSlotPlayer = iPlayer.GetComponent<InSlotPlayer>();
        if (null == iPlayerSlotPlayer)
            return;

        iPlayerSlotPlayer.StartFriendBtnAni(ProfileFriendBtnAniType.Friend_Like_My);
    }
	/// <summary>
	/// Uses the same user-to-seat mapping as OnEventLike and passes the time of the last like on to
	/// the seat animation.
	/// </summary>
	public void MyLikeFriend(int id, System.DateTime? LastLikedFromMe)
    {
        GameObject player = null;

        List<PlayerProfile> RoomUserList = UserInfoManager.instance.GetRoomUserList();
        for (int i = 1; i <= RoomUserList.Count; i++)
        {
            if (id == RoomUserList[i - 1].Id)
            {
                player = Players[i - 1];
                break;
            }
        }

        if (player != null)
        {
            player.GetComponent<InSlotPlayer>().StartFriendBtnAni(ProfileFriendBtnAniType.My_Like_Friend, LastLikedFromMe);
        }
    }

    /// <summary>
    /// Linear search of the room list by id; returns null when no user matches.
    /// </summary>
    PlayerProfile FindRoomUser(int id)
    {
        var roomUserList = UserInfoManager.instance.GetRoomUserList();

        for (int i = 0; i < roomUserList.Count; i++)
        {
            if (id == roomUserList[i].Id)
            {
                return roomUserList[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Reads the player's full custom properties rather than only changedProps. All five values are
    /// read before any is written, so a missing key or a wrong type throws and is swallowed with
    /// the profile left unchanged; a user id not in the room list also leaves everything unchanged.
    /// </summary>
    public void OnRoomPlayerPropertyChanged(PhotonPlayer player, System.Collections.Hashtable changedProps)
    {
        try
        {
            var hashtable = player.CustomProperties;

            var id = (int) hashtable[key: "user_id"];
            var profile = FindRoomUser(id);

            if (profile == null)
                return;

            var nickname = (string) hashtable[key: "nickname"];
            var nation = (int) hashtable[key: "nation"];
            var coin = (long) hashtable[key: "coin"];
            var picture = (int) hashtable[key: "picture"];
            var level = (int) hashtable[key: "level"];

            profile.Nickname = nickname;
            profile.Country = nation;
            profile.Coin = coin;
            profile.Picture = picture;
            profile.Level = level;

            UpdateFriends(UserInfoManager.instance.GetRoomUserList());
        }
        catch (System.Exception)
        {
        }
    }

    public GameObject GetGameStateManager()
    {
        return StateManager;
    }

    public Highlimitroom highlimitroom;

    public bool btnLobbyReturn = false;
    /// <summary>
    /// A seat counts as occupied when its InSlotPlayer ID is not -1.
    /// </summary>
    public bool HaveFriends()
    {
	    foreach (var player in Players)
	    {
		    if (player.GetComponent<InSlotPlayer>().GetID() != -1)
		    {
			    return true;
		    }
	    }
        return false;
    }

    /// <summary>
    /// With no previous like the player may like again. Otherwise liking is blocked until more than
    /// 3600 seconds have passed since the last like.
    /// </summary>
    public bool IsLikeState(System.DateTime? LastLikedFromMe)
    {
        if (LastLikedFromMe.HasValue == false)
            return true;
        if(3600 >= (System.DateTime.UtcNow - LastLikedFromMe.Value).TotalSeconds)        
             return false;
        
        return true;
    }

    /// <summary>
    /// For example, a like made 600 seconds ago leaves 3000 seconds; the result turns negative once
    /// the hour is over.
    /// </summary>
    public long GetLikeRemainSecond(System.DateTime lastLikedFromMe)
    {
        return 3600 - (long)(System.DateTime.UtcNow - lastLikedFromMe).TotalSeconds;
    }
    public void InitCoupon(Item_Coupon item_Coupon_, Coupon coupon_)
    {
        // The coupon item is hidden when there is no coupon or when the user already has a coupon
        // flag or coupon data.
        if (coupon_ == null || UserInfoManager.instance.IsUserCoupon || UserInfoManager.instance.UserCouponData != null)
            item_Coupon_.Hide();
        else
        {
            item_Coupon_.Show();
            item_Coupon_.SetUp(coupon_);
        }
    }

    public void UpdateUserCoupon(UserCoupon userCoupon_)
    {
        UserInfoManager.instance.UpdateUserCoupon(userCoupon_);
        UpdateAlarmSetting();
    }
	public void ShowNoticeBar(string str)
	{
		// Any running tweens are stopped first, so a new notice replaces one still scrolling or
		// fading.
		noticeBar.KillTween();
		noticeText.gameObject.KillTween();

		noticeBar.SetActive(true);
		noticeText.text = str;

		// The display time grows with the text width, with a floor of 8 seconds: a width of 200
		// gives (200 + 720) / 35 ≈ 26.3 s.
		float EndTime = (noticeText.preferredWidth + 720) / 35;

		if (EndTime < 8)
			EndTime = 8;

		// The bar fades in over 0.1 s, holds for EndTime, fades out over 1 s, and is then
		// deactivated.
		noticeBar.AddTween(new TweenColor(new Color(1, 1, 1, 1), 0.1f).Next(new TweenDelay(EndTime).Next(new TweenColor(new Color(0, 0, 0, 0), 1)
						.EndEvent(() =>
						{
							noticeBar.SetActive(false);
						}))));
		

		// Text wider than 800 starts at x = 720 and scrolls to -(width + 720) over EndTime.
		// Narrower text is centred at (872 - width) / 2, for example 236 for a width of 400.
		if (noticeText.preferredWidth > 800)
		{
			noticeText.GetComponent<RectTransform>().anchoredPosition = Vector2.right * 720;

			noticeText.gameObject.AddTween(new TweenMoveTo(-noticeText.preferredWidth-720, 0, 0, EndTime));
		}
		else
			noticeText.GetComponent<RectTransform>().anchoredPosition = Vector2.right * (872 - noticeText.preferredWidth)/2;

	}

	/// <summary>
	/// In embedded mode the clip is loaded from Resources under EmbeddedPath plus "Sounds/".
	/// Because Resources paths omit file extensions, any extension is stripped first; otherwise the
	/// name goes unchanged to the current slot's asset bundle.
	/// </summary>
	public static void SoundBg( string str, bool bLoop = true)
	{
		if( SlotSceneLoader.IsEmbedded ){
			if( System.IO.Path.HasExtension( str ) ){
				str = System.IO.Path.GetFileNameWithoutExtension( str );
			}
			
			Sound.PlayBg(Resources.Load<AudioClip>(SlotSceneLoader.EmbeddedPath + "Sounds/" + str), bLoop);
		}
		else
		{
			Sound.PlayBg(BaseSlotManager.a.AssetName, str, bLoop);
		}
	}
	/// <summary>
	/// Uses the same embedded-or-bundle lookup as SoundBg, but for a one-shot effect that does not
	/// loop by default.
	/// </summary>
	public static void SoundPlay(string str, bool bLoop = false)
	{
		if( SlotSceneLoader.IsEmbedded ){
			if( System.IO.Path.HasExtension( str ) ){
				str = System.IO.Path.GetFileNameWithoutExtension( str );
			}
			
			Sound.Play(Resources.Load<AudioClip>(SlotSceneLoader.EmbeddedPath + "Sounds/" + str), bLoop);
		}
		else
		{
			Sound.Play(BaseSlotManager.a.AssetName, str, bLoop);
		}
    }

	/// <summary>
	/// btnLobbyReturn is set to the opposite of mode. The same mode is applied to every lobby
	/// thumbnail, the social setting button and the high-limit room button.
	/// </summary>
	public void SetLobbyBtnInteractableMode( bool mode )
    {
        btnLobbyReturn = !mode;
        if (LobbyLogic.instance != null)
        {
            for (int i = 0; i < LobbyLogic.instance.Thumbnails.Count; i++)
            {
                LobbyLogic.instance.Thumbnails[i].ImageButton.interactable = mode;
            }
        }

        if (Social.instance != null)
        {
            if (mode)
                Social.instance.EnableSettingButton();
            else
                Social.instance.DisableSettingButton();
        }

        if (highlimitroom.gameObject != null)
        {
            highlimitroom.gameObject.GetComponent<Button>().interactable = mode;
        }
	}

}
