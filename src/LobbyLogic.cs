/*
 * Runs the lobby screen. After login it builds slot thumbnails for the normal and high-limit
 * rooms, attaches jackpot progressive widgets to them, and switches between the two rooms with or
 * without a timed transition. It also loads nearby players or friends into an infinity scroll
 * view, handles friend and chat buttons, and swaps the lobby background and music. The properties
 * that pick a transform, scroll view or list all read UserInfoManager.instance.IsHighLimit on
 * every access, so they follow the current room. Network callbacks check bDestroy so that replies
 * arriving after OnDestroy are ignored.
 */
using PRIVORA.Data;
using META;
using RenbeVik.InfinityScrollView;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LobbyLogic : MonoBehaviour
{

    [SerializeField]
    private Transform tmLobbyBG;
    /// <summary>
    /// Holds the players last returned by GetNearPlayer or GetFriends. ReloadFriends sizes the
    /// scroll view from this list.
    /// </summary>
    public List<PlayerProfile> _listPlayerProfile = new List<PlayerProfile>();
    /// <summary>
    /// Holds the thumbnails of the currently shown room only. setHiLimitData rebuilds it from
    /// SlotGamesTransform.
    /// </summary>
    public List<SlotThumbnail> Thumbnails = new List<SlotThumbnail>();
    public GameObject txtFriend; //Friend button text object reference
    private string EventLobbyBGM;

    public RectTransform NormalSlotGamesTransform;     // parent transform of normal thumbnail 
    public RectTransform HighLimitSlotGamesTransform;  // parent transform of high limiot thumbnail    
    public Transform NormalScrollView;                       // scroll rect
    public Transform HighLimitScrollView;

    public InfinityScrollView _NormalInfinityscrollView;               // infinity scroll view
    public InfinityScrollView _HighLimitInfinityscrollView;               // infinity scroll view
                                                                          //Profile Information Windows parent transform
    public Transform _NormaltmProfileParent = null;
    public CommonProfileVisitType _curProfileType = CommonProfileVisitType.None;//Current Profile Window Type
    public Animator AniEnterHiLimit;


    private RectTransform SlotGamesTransform
    {
        get
        {
            return (UserInfoManager.instance.IsHighLimit == false) ? NormalSlotGamesTransform : HighLimitSlotGamesTransform;
        }
    }

    private RectTransform ScrollRect
    {
        get
        {
            return (UserInfoManager.instance.IsHighLimit == false) ?
                NormalScrollView.GetComponent<ScrollRect>().content
                :
                HighLimitScrollView.GetComponent<ScrollRect>().content
            ;
        }
    }
    /// <summary>
    /// Selects the normal or high-limit scroll view by the current room. ReloadFriends therefore
    /// configures whichever one is active.
    /// </summary>
    private InfinityScrollView _InfinityscrollView
    {
        get
        {
            return (UserInfoManager.instance.IsHighLimit == false) ?
                _NormalInfinityscrollView
                :
                _HighLimitInfinityscrollView
            ;
        }
    }
    /// <summary>
    /// Passing null picks the room's own track, high-limit or normal lobby. Any other value is
    /// played as given.
    /// </summary>
    public void PlayLobbyBgm(string bgm = null)
    {
        if (bgm == null)
        {
            if (UserInfoManager.instance.IsHighLimit)
            {
                Sound.PlayBg("meta_highlimit_bgm",true);
            }
            else
            {
                Sound.PlayBg("Meta_bgm_lobby",true);
            }
        }
        else
        {
            Sound.PlayBg(bgm, true);
        }
    }

    public void OnLanguageUpdated()
    {
        // Finds the parent by the object name "SlotGames" and updates every thumbnail beneath it.
        // UpdateSlotThumbnailLanguage, by contrast, covers only the current room's Thumbnails
        // list.
        GameObject slotGamesParent = GameObject.Find("SlotGames");
        SlotThumbnail[] slotThumbnails = slotGamesParent.GetComponentsInChildren<SlotThumbnail>();
        foreach (SlotThumbnail slotThumbnail in slotThumbnails)
        {
            slotThumbnail.OnLanguageUpdate();
        }
    }

    /// <summary>
    /// These arrays are allocated in CreateThumbnails, one per room. NowJackpotProgressive returns
    /// the one for the current room.
    /// </summary>
    public long[][] NowHighLimitJackpotProgressive;
    public long[][] NowNormalJackpotProgressive;
    public long[][] NowJackpotProgressive
    {
        get
        {
            return (UserInfoManager.instance.IsHighLimit == false) ? NowNormalJackpotProgressive : NowHighLimitJackpotProgressive;
        }
    }


    private void CreateThumbnails()
    {


        // Each array's length equals the largest slot Id in its room's list, not the number of
        // slots in that list.
        NowNormalJackpotProgressive = new long[UserInfoManager.instance.NormalSlotInfoList.Max(s => s.Id)][];
        NowHighLimitJackpotProgressive = new long[UserInfoManager.instance.HilimitSlotInfoList.Max(s => s.Id)][];

        // Sets the content width to 335 units per thumbnail, plus 600 extra for the normal room.
        // For example, 10 normal slots give 600 + 3350 = 3950.
        NormalSlotGamesTransform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(600 + 335 * UserInfoManager.instance.NormalSlotInfoList.Count, 540);
        HighLimitSlotGamesTransform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(335 * UserInfoManager.instance.HilimitSlotInfoList.Count, 540);

        int count=0;

        foreach (SlotInfo slotInfo in UserInfoManager.instance.NormalSlotInfoList)
        {
            Vector2 vec = new Vector2(335 * count, 0);
            // Places the thumbnails side by side at 335-unit steps. The last argument is true only
            // for the first four, count 0 to 3.
            SlotThumbnail thumbnail = SlotThumbnail.Create(slotInfo, NormalSlotGamesTransform, vec, (count < 4));
            thumbnail.LobbyNumber = count;
            // Room type 0 is the normal lobby. A widget is attached only when a jackpot entry
            // exists for this slot and room.
            if (GetSlotJackpotInfo(slotInfo.Id, 0) != null)
            {
                LoadProgressiveObject(thumbnail, GetSlotJackpotInfo(slotInfo.Id, 0));
            }
            count++;
        }

        count = 0;
        foreach (SlotInfo slotInfo in UserInfoManager.instance.HilimitSlotInfoList)
        {
            Vector2 vec = new Vector2(335 * count, 0);
            SlotThumbnail thumbnail = SlotThumbnail.Create(slotInfo, HighLimitSlotGamesTransform, vec, (count < 4));
            thumbnail.LobbyNumber = count;
            if (GetSlotJackpotInfo(slotInfo.Id, 1) != null)
            {
                LoadProgressiveObject(thumbnail, GetSlotJackpotInfo(slotInfo.Id, 1));
            }
            count++;
           
        }



        // Runs the non-animated switch, which sets the visible room, background and Thumbnails
        // list for the stored mode.
        SetHighLimitMode(UserInfoManager.instance.IsHighLimit);
    }

    /// <summary>
    /// With bAni false, the views switch at once. With bAni true, the switch runs as a sequence of
    /// delayed tweens, and thumbnail buttons stay disabled until the sequence ends.
    /// </summary>
    public void SetHighLimitMode(bool bHigh, bool bAni = false)
    {
        UserInfoManager.instance.IsHighLimit = bHigh;



        if (bAni)
        {
            // At this point Thumbnails still holds the previous room's set. setHiLimitData at the
            // 1-second mark replaces it, so the later loop re-enables the new room's thumbnails.
            for (int i = 0; i < instance.Thumbnails.Count; i++)
            {
                instance.Thumbnails[i].ImageButton.interactable = false;
            }

            Profile.instance.Hide();
            Social.instance.Hide();
            SpecialBonus.instance.Hide();

            GameManager.instance.highlimitroom.Hide();
            Sound.PauseBg();
            if (UserInfoManager.instance.IsHighLimit)
            {
                Sound.Play("meta_highlimit_intro");
                AniEnterHiLimit.gameObject.SetActive(true);
                AniEnterHiLimit.Play("loading_highlimit");
                // At 1 s the views are swapped while the intro animation covers the screen. The
                // high-limit view is parked one content-width to the left, and its content is
                // reset to the start.
                gameObject.AddTween(new TweenDelay(1f).EndEvent(
                () => {
                setHiLimitData();
                HighLimitScrollView.localPosition = Vector3.left * HighLimitSlotGamesTransform.parent.GetComponent<RectTransform>().sizeDelta.x;
                HighLimitScrollView.GetComponent<ScrollRect>().content.anchoredPosition = Vector2.zero;
                }
                )
                );
                // At 4 s the parked view slides to local position 0 over 1.4 s, and the profile,
                // social and bonus panels return.
                gameObject.AddTween(new TweenDelay(4).EndEvent(() =>
                {

                        HighLimitScrollView.gameObject.AddTween(new TweenMoveLocal(0, 0, 0, 1.4f, Tween.easeOutCirc));

                        AniEnterHiLimit.gameObject.SetActive(false);
                        Profile.instance.Show();
                        Social.instance.Show();
                        SpecialBonus.instance.Show();

                        Profile.instance.tmLobby.SetActive(true);
                        Profile.instance.tmLobby.GetComponentInChildren<Button>().interactable = true;
                }
                ));
                // The high-limit music and the re-enabled buttons come last, at 6 s, after the
                // slide has finished.
                gameObject.AddTween(new TweenDelay(6).EndEvent(()=>
                {
                    PlayLobbyBgm();
                    for(int i = 0;i <instance.Thumbnails.Count;i++)
                    {
                        instance.Thumbnails[i].ImageButton.interactable = true;
                    }
                }
                ));
            }
            else
            {

                // Leaving high-limit uses a shorter sequence: the views swap at 1 s, and
                // everything is restored at 2.5 s.
                Sound.Play("meta_highlimit_outro");
                AniEnterHiLimit.gameObject.SetActive(true);

                Profile.instance.tmLobby.SetActive(false);
                AniEnterHiLimit.Play("loading_highlimit_out");

                gameObject.AddTween(new TweenDelay(1f).EndEvent(
                () => {
                        setHiLimitData();
                }
                )
                );
                gameObject.AddTween(new TweenDelay(2.5f).EndEvent(() =>
                {
                    AniEnterHiLimit.gameObject.SetActive(false);
                    GameManager.instance.highlimitroom.gameObject.SetActive(!bHigh);
                    GameManager.instance.highlimitroom.Show();


                    PlayLobbyBgm();


                    Profile.instance.Show();
                    Social.instance.Show();
                    SpecialBonus.instance.Show();
                    for (int i = 0; i < instance.Thumbnails.Count; i++)
                    {
                        instance.Thumbnails[i].ImageButton.interactable = true;
                    }
                }
                ));

            }


            
        }
        else
        {
            // Without animation, the high-limit room object is shown only in normal mode, and the
            // tmLobby button is active only in high-limit mode.
            GameManager.instance.highlimitroom.gameObject.SetActive(!bHigh);
            Profile.instance.tmLobby.SetActive(UserInfoManager.instance.IsHighLimit);
            Profile.instance.tmLobby.GetComponentInChildren<Button>().interactable = UserInfoManager.instance.IsHighLimit;
            setHiLimitData();
        }
    }

    /// <summary>
    /// Shows the active room's scroll view, reloads the background and player list, and rebuilds
    /// Thumbnails from the active parent. LoadAllPlayer returns early in high-limit mode.
    /// </summary>
    private void setHiLimitData()
    {
        NormalScrollView.gameObject.SetActive((UserInfoManager.instance.IsHighLimit == false));
        HighLimitScrollView.gameObject.SetActive(UserInfoManager.instance.IsHighLimit);
        SetLobbyBg();

        LoadAllPlayer();

        Thumbnails.Clear();
        foreach (SlotThumbnail thumbnail in SlotGamesTransform.GetComponentsInChildren<SlotThumbnail>())
        {
            Thumbnails.Add(thumbnail);
            thumbnail.SetBundleState();
        }
    }






    /// <summary>
    /// Holds the jackpot widgets of each room, filled by LoadProgressiveObject.
    /// UpdateJackpotProgressive refreshes both lists whatever the current room is.
    /// </summary>
    public List<JackpotProgressive> HighLimitslotAllJackpotProgressive;
    public List<JackpotProgressive> NormalslotAllJackpotProgressive;
    public List<JackpotProgressive> slotAllJackpotProgressive
    {
        get
        {
            return (UserInfoManager.instance.IsHighLimit == false) ? NormalslotAllJackpotProgressive : HighLimitslotAllJackpotProgressive;
        }
    }


    /// <summary>
    /// These two fields are reused scratch references, overwritten on every LoadProgressiveObject
    /// call.
    /// </summary>
    GameObject jackpotProgressiveObjLoad;
    GameObject jackpotProgressiveObj;
    
    /// <summary>
    /// Entries with mJackpotType 1 get no widget. For linked jackpots, only the last slot in a run
    /// of adjacent slots sharing a linkedId gets one, because SetLinkedProgressive returns false
    /// while the next slot has the same linkedId.
    /// </summary>
    private void LoadProgressiveObject(SlotThumbnail thumbnail, SlotJackpotInfo slotjackpots)
    {
        if ((slotjackpots.mJackpotType == 1)||
            ((slotjackpots.linkedId != 0)&&
            (SetLinkedProgressive(SlotInfoData.a.GetPositionByID(slotjackpots.slotId), slotjackpots.lobbyRoomType)==false)))
        {
            return;
        }

        if (slotjackpots.linkedId != 0)
        {

            jackpotProgressiveObjLoad = Resources.Load<GameObject>("meta/Prefab/Jackpot_Progressive_LINKED");

            jackpotProgressiveObj = Instantiate(jackpotProgressiveObjLoad, thumbnail.Progressive, false) as GameObject;
            JackpotProgressive _JackpotProgressive = jackpotProgressiveObj.AddComponent<JackpotProgressive_LINKED>();
            // The second Init argument is 1 for the linked widget and 0 for the single one.
            _JackpotProgressive.Init(slotjackpots,1);

            // lobbyRoomType 0 files the widget under the normal room; any other value files it
            // under high-limit.
            if (slotjackpots.lobbyRoomType == 0)
            {
                NormalslotAllJackpotProgressive.Add(_JackpotProgressive);
            }
            else
            {
                HighLimitslotAllJackpotProgressive.Add(_JackpotProgressive);
            }
        }
        else
        {
            jackpotProgressiveObjLoad = Resources.Load<GameObject>("meta/Prefab/Jackpot_Progressive_SINGLE");

            jackpotProgressiveObj = Instantiate(jackpotProgressiveObjLoad, thumbnail.Progressive, false) as GameObject;
            JackpotProgressive _JackpotProgressive = jackpotProgressiveObj.AddComponent<JackpotProgressive_SINGLE>();
            _JackpotProgressive.Init(slotjackpots, 0);

            if (slotjackpots.lobbyRoomType == 0)
            {
                NormalslotAllJackpotProgressive.Add(_JackpotProgressive);
            }
            else
            {
                HighLimitslotAllJackpotProgressive.Add(_JackpotProgressive);
            }
        }


       

        
    }
    /// <summary>
    /// Returns true when this position is the last in UserInfoManager.instance.SlotInfoList, or
    /// when the next slot differs in linkedId. For example, with positions 2, 3 and 4 all on
    /// linkedId 7, positions 2 and 3 return false and 4 returns true.
    /// </summary>
    private bool SetLinkedProgressive(int slotlistindex, int lobbyloom)
    {
        if (slotlistindex + 1 == UserInfoManager.instance.SlotInfoList.Count)
        {

            return true;
        }
        // The null check covers only the next slot's entry. The current slot's entry is
        // dereferenced directly.
        if((GetSlotJackpotInfo(UserInfoManager.instance.SlotInfoList[slotlistindex + 1].Id, lobbyloom) != null) &&
            (GetSlotJackpotInfo(UserInfoManager.instance.SlotInfoList[slotlistindex].Id, lobbyloom).linkedId
            == GetSlotJackpotInfo(UserInfoManager.instance.SlotInfoList[slotlistindex + 1].Id, lobbyloom).linkedId))
        {
            return false;
        }

        return true;
    }
    int[] testprogressive = new int[] { 1000, 2000, 3000, 2000, 3000};
    const bool bProgressiveTest = true;
    int testindex = 0;
    public void SetJackpotProgressive( SlotJackpotInfo[] jackpots )
	{
        SlotJackpotInfo temp = null;
        for (int i = 0; i < UserInfoManager.instance.slotJackpotInfoList.Length; i++)
        {
            temp = null;
            temp = UserInfoManager.instance.slotJackpotInfoList[i];
            if (bProgressiveTest)
            {
                if (temp.slotId == 1)
                {
                    temp.JackpotBalanceList[temp.JackpotBalanceList.Length - 1] = testprogressive[(int)Mathf.Repeat(testindex, testprogressive.Length)];
                    temp.OldJackpotBalanceList[temp.JackpotBalanceList.Length - 1] = testprogressive[(int)Mathf.Repeat(testindex - 1, testprogressive.Length)];
                    UserInfoManager.instance.slotJackpotInfoList[i] = temp;
                }
            }
        }

        // The incoming array replaces the shared list before the refresh, because
        // UpdateJackpotProgressive looks each widget's entry up again from that list.
        UserInfoManager.instance.slotJackpotInfoList = jackpots;
        UpdateJackpotProgressive(jackpots);
    }


    /// <summary>
    /// Does a linear scan and returns the first entry matching both slotId and room type, or null
    /// if none matches. Callers pass 0 for the normal room and 1 for high-limit.
    /// </summary>
    public SlotJackpotInfo GetSlotJackpotInfo(int slotIndex , int highLimit)
    {
        SlotJackpotInfo output = null;
        for (int i=0; i<UserInfoManager.instance.slotJackpotInfoList.Length; i++)
        {
            output = null;
            output = UserInfoManager.instance.slotJackpotInfoList[i];
            if (output.slotId == slotIndex && output.lobbyRoomType == (int)highLimit)
            {
                return output;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the entry for the slot one position to the left in the same room's list. It returns
    /// null when the slot is at position 0 or the neighbour has no entry.
    /// </summary>
    public SlotJackpotInfo GetLeftSlotJackpotInfo(SlotJackpotInfo slotjackpots)
    {
        SlotJackpotInfo output = null;
        if (SlotInfoData.a.GetPositionByID(slotjackpots.slotId) > 0)
        {
            if (slotjackpots.lobbyRoomType == 0)
            {
                output = GetSlotJackpotInfo(UserInfoManager.instance.NormalSlotInfoList[SlotInfoData.a.GetPositionByID(slotjackpots.slotId) - 1].Id, slotjackpots.lobbyRoomType);
            }
            else
            {
                output = GetSlotJackpotInfo(UserInfoManager.instance.HilimitSlotInfoList[SlotInfoData.a.GetPositionByID(slotjackpots.slotId) - 1].Id, slotjackpots.lobbyRoomType);
            }
        }
        return output;
    }

    /// <summary>
    /// Each widget receives the entry currently stored for its own slotId and room, so widgets
    /// track the replaced list.
    /// </summary>
    private void UpdateJackpotProgressive(SlotJackpotInfo[] slotjackpots)
    {
        for (int i = 0; i < NormalslotAllJackpotProgressive.Count; i++)
        {
            NormalslotAllJackpotProgressive[i].UpdateText(GetSlotJackpotInfo(NormalslotAllJackpotProgressive[i].slotjackpots.slotId,0));
        }
        for (int i = 0; i < HighLimitslotAllJackpotProgressive.Count; i++)
        {
            HighLimitslotAllJackpotProgressive[i].UpdateText(GetSlotJackpotInfo(HighLimitslotAllJackpotProgressive[i].slotjackpots.slotId,1));
        }
    }

    public static LobbyLogic instance;

    /// <summary>
    /// Registers the static instance and creates the network and chat managers before any other
    /// lobby call can use them.
    /// </summary>
    void Awake()
    {
        instance = this;
        NetworkManager.CreateObject();
        META.Chat.ChatManager.CreateObject();
    }

    int _downloadCounter;
    /// <summary>
    /// CreateThumbnails runs first; through SetHighLimitMode it already sets the views and
    /// background. Afterwards the event music name is stored, the background is loaded again, and
    /// the game state is marked as lobby.
    /// </summary>
    public void OnLoginSuccess()
    {
        // Create thumbnails by slot info list
        CreateThumbnails();



        if(EventManager.IsGameEvent && (EventManager.instance.LobbyBGM !=null))
        {

            EventLobbyBGM = EventManager.instance.LobbyBGM;
        }

        SetLobbyBg();

        GameManager.instance.highlimitroom.Init();

        InAppPurchaseManager.instance.FinishPurchaseRestore();
        Singleton<EnterLobbyEventManager>.a.SetEventQueue();

        SpecialBonus.instance.gameObject.SetActive(true);
        GameManager.instance.CurrentState = GameManager.GameState.LOBBY;
        GameManager.IsNetworkLoading = false;
        AniEnterHiLimit.gameObject.SetActive(false);
    }


    /// <summary>
    /// Works as an inverse: passing false shows the friend text object, and passing true hides it.
    /// </summary>
    public void SetActiveFriendButton(bool active)
    {
        txtFriend.SetActive(!active);
    }

    public void OnViewAllPlayer()
    {
        // Content is reset to the start before the early return, so tapping the button again still
        // scrolls back.
        ScrollRect.anchoredPosition = Vector3.zero;

        if (_curProfileType == CommonProfileVisitType.LobbyAllPlayer) return;

        NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_ALL_PLAYER_BUTTON, string.Empty);

        PlayBtnAudio();

        LoadAllPlayer();
    }
    /// <summary>
    /// Does nothing in high-limit mode. The list is filled asynchronously, and the callback skips
    /// all work if the lobby has since been destroyed.
    /// </summary>
    void LoadAllPlayer()
    {
        if (UserInfoManager.instance.IsHighLimit)
        {
            return;
        }
        txtFriend.SetActive(false);
        _curProfileType = CommonProfileVisitType.LobbyAllPlayer;
        NetworkManager.instance.GetNearPlayer((List<PlayerProfile> playerList) =>
        {
            if (!bDestroy)
            {
                _listPlayerProfile = playerList;

                ClearPlayers();

                ReloadFriends();
            }
        });

    }
    // infinity scroll view
    void ReloadFriends()
    {
        if (_listPlayerProfile == null) return;
        // Players are shown three per row, so the row count is the ceiling of count / 3. For
        // example, 7 players give 2 + 1 = 3 rows.
        if (_listPlayerProfile.Count % 3 == 0)
        {
            _InfinityscrollView.totalNumberItem = _listPlayerProfile.Count / 3;
        }
        else
        {
            _InfinityscrollView.totalNumberItem = _listPlayerProfile.Count / 3 + 1;
        }


        // At most four row items are generated and recycled. Fewer rows than that generate exactly
        // that many.
        if (_InfinityscrollView.totalNumberItem > 3)
        {
            _InfinityscrollView.itemGenerate = 4;
        }
        else
        {
            _InfinityscrollView.itemGenerate = _InfinityscrollView.totalNumberItem;
        }
        _InfinityscrollView.Setup();

        // With an empty list, Setup still runs but no reload happens.
        if (_listPlayerProfile.Count > 0)
        {
            _InfinityscrollView.InternalReload(false);
        }
    }
    public void OnViewFriend()
    {
        ScrollRect.anchoredPosition = Vector3.zero;

        if (_curProfileType == CommonProfileVisitType.LobbyFriends) return;

        NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_FRIENDS_BUTTON, string.Empty);

        PlayBtnAudio();

        LoadFriend();
    }
    /// <summary>
    /// This runs in normal mode only. The friend list is also copied into UserInfoManager. An empty
    /// result skips ReloadFriends and shows the friend text object through
    /// SetActiveFriendButton(false).
    /// </summary>
    void LoadFriend()
    {
        if (UserInfoManager.instance.IsHighLimit)
        {
            return;
        }

        _curProfileType = CommonProfileVisitType.LobbyFriends;
        NetworkManager.instance.GetFriends((List<PlayerProfile> friendList) =>
        {
            if (!bDestroy)
            {
                _listPlayerProfile = friendList;

                UserInfoManager.instance.SetFriendList(friendList);

                ClearPlayers();
                if (_listPlayerProfile.Count == 0)
                {
                    SetActiveFriendButton(false);
                }
                else
                {
                    ReloadFriends();
                }
            }
        });
    }
    /// <summary>
    /// Only hides the children under the profile parent; it does not destroy them.
    /// </summary>
    void ClearPlayers()
    {
        for (int i = 0; i < _NormaltmProfileParent.childCount; i++)
        {
            _NormaltmProfileParent.GetChild(i).Hide();
        }
    }

    /// <summary>
    /// Three columns per row at fixed x positions, with rows 140 units apart. For example, index 4
    /// gives column 1, row 1, which is (-18.7, -224.2).
    /// </summary>
    Vector2 GetPlayerPosition(int index)
    {
        float x, y;
        int c = index % 3;
        int r = index / 3;
        switch (c)
        {
            case 0:
                x = -182f;
                break;
            case 1:
                x = -18.7f;
                break;
            default:
                x = 147.4f;
                break;
        }

        y = -84.2f - r * (44f + 48 + 48);

        return new Vector2(x, y);
    }

    public void OnPlayerImageButton(PlayerProfile playerProfile)
    {
        NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_FRIEND_PROFILE, playerProfile.Id.ToString());

        Singleton<UIManager>.a.OpenPopup<UIPopup_Profile>(playerProfile, false);
    }

    public void OnAcceptFriendButton(PlayerProfile playerProfile)
    {
        PlayBtnAudio();

        NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_FRIEND_REQUEST_ACCEPT, playerProfile.Id.ToString());

        // After an accept, the view switches to the all-players list.
        NetworkManager.instance.AcceptFriend(playerProfile.Id, () =>
        {
            LoadAllPlayer();
            SetActiveFriendButton(true);
        });
    }

    public void OnCancelFriendButton(PlayerProfile playerProfile)
    {
        PlayBtnAudio();

        NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_FRIEND_REQUEST_DECLINE, playerProfile.Id.ToString());

        NetworkManager.instance.CancelFriend(playerProfile.Id, () =>
        {
            LoadAllPlayer();
        });
    }

    public void OnChatFriendButton(PlayerProfile playerProfile)
    {
        PlayBtnAudio();

        // The private chat id is the text "FS" followed by the player's Id.
        string otherId = "FS" + playerProfile.Id;
        Debug.LogFormat("1:1 CHAT TO {0}", otherId);
        META.Chat.ChatManager.instance.StartPrivateChat(otherId);
    }

    public void OnRemoveButtonClicked(PlayerProfile playerProfile)
    {
        PlayBtnAudio();

        NetworkManager.Log(ActionLog.CATEGORY.FRIEND_PROFILE, ActionLog.ACTION.FRIEND_PROFILE_REMOVE_BUTTON, playerProfile.Id.ToString());

        // After a removal, the friends list is reloaded rather than the all-players list.
        NetworkManager.instance.RemoveFriend(playerProfile.Id, () =>
        {
            LoadFriend();
        });
    }
    /// <summary>
    /// Clears the existing background children, then loads one. An explicit name always wins.
    /// Otherwise an active event's background is used, and failing that the room's default prefab.
    /// </summary>
    public void SetLobbyBg(string bg = null)
    {
        for (int i = tmLobbyBG.GetChildCount()-1; i >= 0 ; i--)
        {
            Destroy(tmLobbyBG.GetChild(i).gameObject);
        }
        if (bg == null)
        {
            if ((EventManager.IsGameEvent) && (null != EventManager.instance.LobbyBg))
            {
                Instantiate(EventManager.instance.LobbyBg, tmLobbyBG);
            }
            else
            {

                string prefab = "ScenePrefab/" + (UserInfoManager.instance.IsHighLimit == false ? "lobby_bg" : "lobby_highlimit");

                Singleton<AssetBundleManager>.a.LoadPrefabs(prefab, tmLobbyBG, false);
            }
        }
        else
        {
            string prefab = "ScenePrefab/" + bg;
            Singleton<AssetBundleManager>.a.LoadPrefabs(prefab, tmLobbyBG, false);
        }
        
    }

    /// <summary>
    /// Set in OnDestroy and read inside network callbacks, so late responses leave the destroyed
    /// lobby untouched.
    /// </summary>
    public bool bDestroy;
	void OnDestroy ()
    {
        instance = null;
        bDestroy = true;
    }

    public void PlayBtnAudio ()
    {
		Sound.Play ("Meta_se_button_1");
    }

    public void UpdateSlotThumbnailLanguage()
    {
        
        for (int i = 0; i < Thumbnails.Count; i++)
        {
            Thumbnails[i].OnLanguageUpdate();
        }
    }

    /// <summary>
    /// Scrolls so the thumbnail at index sits at x = -158 - 335 × index. For example, index 2 gives
    /// -828. Indexes past Thumbnails.Count - 3 use the fixed end position -1682.
    /// </summary>
    public void CenterThumbnail(int index)
	{
		Vector2 pos = ScrollRect.anchoredPosition;
		int max = Thumbnails.Count - 3;
		if (max < index)
		{
			pos.x = -1682;
		}
		else
		{
			pos.x = (-158 - 335 * index);
		}
		ScrollRect.anchoredPosition = pos;
	}
}
