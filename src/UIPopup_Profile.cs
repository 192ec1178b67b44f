/*
 * Shows a player profile popup for either the local user or another player. Init picks the source:
 * with no arguments sPlayerProfileData is filled from UserInfoManager, otherwise from a
 * PlayerProfile plus a same-room flag. UpdateUI copies the stored strings into labels, and
 * ShowButtonWithType chooses which friend panel to show from the online state, the room and
 * CurrentButtonType. Friend actions call NetworkManager, and their callbacks change
 * CurrentButtonType and redraw the buttons. During the Like cooldown a one-second UniRx timer
 * runs, and ClosePopup disposes it.
 */
using PRIVORA;
using PRIVORA.Data;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UIPopup_Profile : UIPopup
{
    /// <summary>
    /// CurrentButtonType holds one of these values and decides which button panel
    /// ShowButtonWithType shows.
    /// </summary>
    public enum ButtonType : int
    {
        Edit,
        PlayTogether,
        Accept, // LikeButton + AcceptButton
        LikeAndAccept,
        AddFriend, // LikeButton + AddFriendButton
        Remove, // LikeButton + RemoveButton
        LikeAndAddFriend,
        LikeAndRemove,
    }

    /// <summary>
    /// Holds the displayed player's data already formatted as strings, plus the online and room
    /// state that decide the buttons. Because it is a struct stored in a field, its methods change
    /// the popup's copy only when they are called on that field.
    /// </summary>
    private struct sPlayerProfileData
    {
        public int Id;
        public string Nickname;
        public string Level;
        public string Coin;
        public string Likes;
        public string ClubName;
        public string ClubLeader;
        public string GenderAge;
        public CountryCode Country;
        public DateTime LastOnline;
        public DateTime? LastLikedFromMe;
        public ButtonType CurrentButtonType;
        public Texture Picture;

        public bool IsPlayerInSameRoom;
        public bool IsPlayerOnline;
        public string CurrentRoomId;
        public string CurrentPlayingSlotUuid;

        /// <summary>
        /// Recomputes only the gender and age text; Refresh calls it after the profile is edited.
        /// </summary>
        public void UpdateGender(int gender_, int age_)
        {
            GenderAge = UIPopup_Profile.BuildGenderAgeText(gender_, age_);
        }

        /// <summary>
        /// Fills the fields from another player's profile. Counts use "#,0", so 1234567 becomes
        /// "1,234,567", and the club name and leader are cleared.
        /// </summary>
        public void UpdateData(PlayerProfile playerProfile_, bool isPlayerInSameRoom_)
        {
            Id = playerProfile_.Id;
            Nickname = playerProfile_.Nickname;
            Level = playerProfile_.Level.ToString();
            Coin = playerProfile_.Coin.ToString("#,0");
            Likes = playerProfile_.Like.ToString("#,0");
            ClubName = string.Empty;
            ClubLeader = string.Empty;
            GenderAge = UIPopup_Profile.BuildGenderAgeText(playerProfile_.Gender, playerProfile_.Age);
            Country = (CountryCode)playerProfile_.Country;
            LastOnline = playerProfile_.LastOnline;
            LastLikedFromMe = playerProfile_.LastLikedFromMe;

            // SentRequest and AlreadyFriend both lead to the Remove panel; a status outside these
            // four leaves the previous button type in place.
            switch(playerProfile_.Status)
            {
                case PlayerProfile.RequestStatus.None:
                    CurrentButtonType = ButtonType.AddFriend;
                    break;
                case PlayerProfile.RequestStatus.SentRequest:
                    CurrentButtonType = ButtonType.Remove;
                    break;
                case PlayerProfile.RequestStatus.ReceivedRequest:
                    CurrentButtonType = ButtonType.Accept;
                    break;
                case PlayerProfile.RequestStatus.AlreadyFriend:
                    CurrentButtonType = ButtonType.Remove;
                    break;
            }

            IsPlayerInSameRoom = isPlayerInSameRoom_;
            IsPlayerOnline = playerProfile_.IsOnline;
            CurrentRoomId = playerProfile_.CurrentRoomId;
            CurrentPlayingSlotUuid = playerProfile_.CurrentPlayingSlotUuid;

            // A lambda inside a struct cannot use this, so the loaded texture is written back
            // through the popup instance found in UIManager; if no such popup exists the texture
            // is dropped.
            UserInfoManager.GetPicture(playerProfile_, UserInfoManager.PictureSize.Player, (texture) =>
            {
                UIPopup_Profile profile = Singleton<UIManager>.instance.GetPopupInst<UIPopup_Profile>();
                if (null != profile)
                {
                    profile._playerProfileData.Picture = texture;
                }
            });
        }

        /// <summary>
        /// Fills the data with the local user's own profile and the Edit button type. Unlike the
        /// other overload it writes through the popup instance from UIManager rather than its own
        /// fields, and writes nothing when that lookup returns null.
        /// </summary>
        public void UpdateData(UICommon_Profile commonProfile_)
        {
            UserProfile userProfile = UserInfoManager.Profile;
            UserPoint userPoint = UserInfoManager.Point;
            SocialInfo social = UserInfoManager.SocialInfo;
            FacebookUserInfo fb = UserInfoManager.Facebook;

            UIPopup_Profile profile = Singleton<UIManager>.instance.GetPopupInst<UIPopup_Profile>();
            if (null != profile)
            {
                profile._playerProfileData.Id = -1;
                profile._playerProfileData.Nickname = userProfile.Nickname;
                profile._playerProfileData.Level = userProfile.Level.ToString();
                profile._playerProfileData.Coin = userPoint.Coin.ToString("#,0");
                profile._playerProfileData.Likes = social.Likes.ToString("#,0");
                profile._playerProfileData.ClubName = social.ClubName;
                profile._playerProfileData.ClubLeader = social.ClubLeader ? "Club leader" : string.Empty;
                profile._playerProfileData.GenderAge = UIPopup_Profile.BuildGenderAgeText(userProfile.Gender, userProfile.Age);
                profile._playerProfileData.Country = (CountryCode)userProfile.Country;
                profile._playerProfileData.CurrentButtonType = ButtonType.Edit;

                profile._playerProfileData.IsPlayerInSameRoom = false;
                profile._playerProfileData.IsPlayerOnline = false;
                profile._playerProfileData.CurrentRoomId = string.Empty;
                profile._playerProfileData.CurrentPlayingSlotUuid = string.Empty;
                // The own profile is marked offline and outside the room, so ShowButtonWithType
                // takes its last branch and shows only the Edit button.
                profile._playerProfileData.LastOnline = DateTime.MinValue;
                profile._playerProfileData.LastLikedFromMe = DateTime.MinValue;
            }

            // commonProfile_ is null when the shared profile prefab was not found in Awake.
            if(null != commonProfile_)
            {
                commonProfile_.SetUp(UserInfoManager.Profile, UserInfoManager.PictureSize.ProfileDialog, CommonProfileVisitType.PopupProfile);
            }
        }
    }

    /// <summary>
    /// The popup's single copy of the displayed data; every method below reads and changes this
    /// field directly.
    /// </summary>
    private sPlayerProfileData _playerProfileData;
    /// <summary>
    /// Seconds left before Like can be sent again, counted down by CheckLike.
    /// </summary>
    private long LikeRemainingTime;
    /// <summary>
    /// Set only from a received PlayerProfile; the own-profile path leaves the previous value.
    /// </summary>
    public int _currentLobbyRoomType;

    //Sprite
    [SerializeField]
    Sprite SpriteEdit;
    [SerializeField]
    Sprite SpritePlayTogether;
    [SerializeField]
    Sprite SpriteAccept;
    [SerializeField]
    Sprite SpriteAddFriend;
    [SerializeField]
    Sprite SpriteRemove;
    [SerializeField]
    Sprite SpriteLike;    

    //Static
    private Text genderAgeText; // 우선 성별,나이
    private Text countryText; // 국가
    private Text coinText; // 코인량
    private Text likesText; // 좋아요 수
    private Text clubNameText; // 클럽 이름
    private Text clubLeaderText;

    //FriendButton
    private GameObject editObj; // 본인 정보
    private Button editButton; 

    private GameObject acceptObj;
    private Button acceptButton;
    private Text acceptBoxText;

    private GameObject addFriendObj;
    private Button addFriendButton;
    private Text addFriendBoxText;

    private GameObject removeObj;
    private Button removeButton;
    private Text removeBoxText;

    private GameObject playTogetherObj;
    private Button playTogetherButton;
    private Transform status;

    /// <summary>
    /// Three friend panels for the same-room case: Invite goes with Remove, Invited with Accept,
    /// and Not Invite Me with AddFriend, and each panel has its own Like button.
    /// </summary>
    private GameObject myFriendInviteObj;
    private GameObject myFriendInvitedObj;
    private GameObject myFriendNotInviteObj;
    /// <summary>
    /// These point into whichever panel ShowButtonWithType showed last, and they are looked up
    /// again on each call.
    /// </summary>
    private Button myFriendLikeButton;
    private Text myFriendLikeButtonText;
    private Button myFriendAddFriendButton;
    private Button myFriendAcceptButton;
    private Button myFriendRemoveButton;

    private UICommon_Profile _commonProfile;
    #region Lifecycle

    protected override void Awake()
    {
        base.Awake();

        
        genderAgeText = transform.transform.Find("Dialog/Profile/TextInfo/Info1").GetComponent<Text>();
        countryText = transform.transform.Find("Dialog/Profile/TextInfo/Info2").GetComponent<Text>();
        coinText = transform.Find("Dialog/DetailInfo/Coin/Text").GetComponent<Text>();
        likesText = transform.Find("Dialog/DetailInfo/Likes/Text").GetComponent<Text>();
        clubNameText = transform.Find("Dialog/ClubInfo/Label").GetComponent<Text>();
        clubLeaderText = transform.Find("Dialog/ClubInfo/Text").GetComponent<Text>();

        editObj = transform.Find("Dialog/EditButton").gameObject;
        editButton = editObj.GetComponent<Button>();
        
        editButton.onClick.AddListener(() => { OnEditButtonClicked(); });

        playTogetherObj = transform.Find("Dialog/FriendOption/PlayTogether").gameObject;
        playTogetherButton = transform.Find("Dialog/FriendOption/PlayTogether/PlayTogetherButton").GetComponent<Button>();
        status = transform.Find<Transform>("Dialog/status");
        playTogetherButton.onClick.AddListener(() => { OnPlayTogetherButtonClicked(); });

        myFriendInviteObj = transform.Find("Dialog/FriendOption/MyFriend (Invite)").gameObject;
        myFriendInvitedObj = transform.Find("Dialog/FriendOption/MyFriend (Invited)").gameObject;
        myFriendNotInviteObj = transform.Find("Dialog/FriendOption/MyFriend (Not Invite Me)").gameObject;

        // The shared profile widget is loaded from Resources and created under the avatar slot; if
        // the prefab is not found, _commonProfile stays null.
        UICommon_Profile profile = Resources.Load<UICommon_Profile>("UI/Prefab/Common/UICommon_Profile");
        if (null != profile)
        {
            Transform parent = transform.Find("Dialog/Profile/Profile").transform;
            _commonProfile = Singleton<UIManager>.instance.CreateObject<UICommon_Profile>(profile, parent);
        }
    }    

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        // No arguments means the local user's own profile.
        if (args_.IsNullOrEmpty())
        {
            _playerProfileData.UpdateData(_commonProfile);
        }
        else
        {
            PlayerProfile receiveData = args_[0] as PlayerProfile;
            // Another player's profile needs a PlayerProfile in args_[0] and a bool same-room flag
            // in args_[1]. With fewer arguments or another type the stored data stays as it was,
            // but the labels and buttons are still redrawn.
            if (1 < args_.Length && receiveData != null)
            {
                _currentLobbyRoomType = receiveData.CurrentLobbyRoomType;
                _playerProfileData.UpdateData(receiveData, (bool)args_[1]);
                _commonProfile.SetUp(receiveData, UserInfoManager.PictureSize.ProfileDialog, CommonProfileVisitType.PopupProfile, null);
            }
        }

        // Labels are filled first, then ShowButtonWithType reads the same data to pick the
        // buttons.
        SetUp();
        ShowButtonWithType();
    }
    #endregion
    #region Profile Data

    public void SetCountry(CountryCode code)
    {
        countryText.text = GlobalResource.GetCountryName(code);
    }

    /// <summary>
    /// The back key and OnClose both come through here, so the like countdown subscription is
    /// disposed before the popup closes.
    /// </summary>
    public void ClosePopup()
    {
        StopLikeTimer();
        Close();
    }

    public override void OnBackKeyEvent()
    {
        ClosePopup();
    }

    public void OnClose()
    {
        ClosePopup();
    }

    public void BtnPlayAudio()
    {
        Sound.Play("Meta_se_button_1");
    }

    /// <summary>
    /// tex_ is cast with as, so a Texture that is not a Texture2D reaches UpdateUserIcon as null.
    /// </summary>
    public void UpdatePicture(Texture tex_)
    {
        _commonProfile.UpdateUserIcon(tex_ as Texture2D);
    }

    /// <summary>
    /// 성별, 나이, 국가 정보를 갱신.
    /// </summary>
    /// <param name="gender_">성별.</param>
    /// <param name="age_">나이.</param>
    /// <param name="country_">국가.</param>
    public void Refresh(int gender_, int age_, int country_)
    {
        // The country is cast from int as in UpdateData. The shared widget is reloaded from
        // UserInfoManager.Profile, so this refresh concerns the local user's own profile.
        _playerProfileData.Country = (CountryCode)country_;
        SetCountry(_playerProfileData.Country);
        _playerProfileData.UpdateGender(gender_, age_);
        genderAgeText.text = _playerProfileData.GenderAge;

        _commonProfile.SetUp(UserInfoManager.Profile, UserInfoManager.PictureSize.ProfileDialog, CommonProfileVisitType.PopupProfile);
    }

    #endregion
    #region UI view

    private void SetUp()
    {
        UpdateUI();
    }

    /// <summary>
    /// Only the labels are written here; the buttons are set by ShowButtonWithType.
    /// </summary>
    private void UpdateUI()
    {
        SetCountry(_playerProfileData.Country);
        coinText.text = _playerProfileData.Coin;
        likesText.text = _playerProfileData.Likes;
        clubNameText.text = _playerProfileData.ClubName;
        clubLeaderText.text = _playerProfileData.ClubLeader;
        genderAgeText.text = _playerProfileData.GenderAge;
    }

    /// <summary>
    /// Builds the gender and age line. Known codes map to Female or Male and any other code to
    /// Custom, and an age of zero or below is left out. A female aged 25 gives "Female,  25" with
    /// two spaces; a female aged 0 gives "Female".
    /// </summary>
    private static string BuildGenderAgeText(int Gender, int Age)
    {
        string gender = string.Empty;
        switch(Gender)
        {
            case (int)GENDER_TYPE.FEMALE:
                gender = "Female";
                break;

            case (int)GENDER_TYPE.MALE:
                gender = "Male";
                break;

            default:
                gender = "Custom";
                break;
        }

        string age = (Age <= 0) ? null : Age.ToString();
        if (gender != null && age != null)
        {
            return string.Format("{0},  {1}", gender, age);
        }
        else if(gender != null)
        {
            return gender;
        }
        else if(age != null)
        {
            return age;
        }

        return "Unknown";
    }

    /// <summary>
    /// Hides all friend panels and the status object and re-enables play-together; editObj is left
    /// to each branch of ShowButtonWithType.
    /// </summary>
    private void ButtonReset()
    {
        myFriendInvitedObj.SetActive(false);
        myFriendNotInviteObj.SetActive(false);
        myFriendInviteObj.SetActive(false);
        playTogetherObj.SetActive(false);
        playTogetherButton.interactable = true;
        status.SetActive(false);
    }

    private void ShowButtonWithType()
    {            
        string offlineStatus = "Latest online " + DateUtil.convertElapsedTimeMillisToStr(_playerProfileData.LastOnline);

        ButtonReset();

        // Same room and online: the panel for CurrentButtonType is shown with its Like button.
        // editObj starts visible and each friend case hides it, so an Edit type keeps the edit
        // button.
        if (_playerProfileData.IsPlayerInSameRoom && _playerProfileData.IsPlayerOnline)
        {
            editObj.SetActive(true);
            myFriendInvitedObj.SetActive(false);
            myFriendNotInviteObj.SetActive(false);
            myFriendInviteObj.SetActive(false);

            switch (_playerProfileData.CurrentButtonType)
            {
                case ButtonType.Accept:
                    myFriendInvitedObj.SetActive(true);
                    editObj.SetActive(false);
                    // Button references are fetched from the panel now visible, and
                    // RemoveAllListeners keeps repeated redraws from stacking click handlers.
                    myFriendLikeButton = myFriendInvitedObj.transform.Find("LikeButton").GetComponent<Button>();
                    myFriendLikeButtonText = myFriendInvitedObj.transform.Find("LikeButton/Text").GetComponent<Text>();
                    myFriendAcceptButton = myFriendInvitedObj.transform.Find("AcceptButton").GetComponent<Button>();
                    myFriendAcceptButton.onClick.RemoveAllListeners();
                    myFriendAcceptButton.onClick.AddListener(() => { OnAcceptButtonClicked(); });
                    break;

                case ButtonType.AddFriend:
                    myFriendNotInviteObj.SetActive(true);
                    editObj.SetActive(false);
                    myFriendLikeButton = myFriendNotInviteObj.transform.Find("LikeButton").GetComponent<Button>();
                    myFriendLikeButtonText = myFriendNotInviteObj.transform.Find("LikeButton/Text").GetComponent<Text>();
                    myFriendAddFriendButton = myFriendNotInviteObj.transform.Find("AddFriendButton").GetComponent<Button>();
                    myFriendAddFriendButton.onClick.RemoveAllListeners();
                    myFriendAddFriendButton.onClick.AddListener(() => { OnAddFriendButtonClicked(); });
                    break;

                case ButtonType.Remove:
                    myFriendInviteObj.SetActive(true);
                    editObj.SetActive(false);
                    myFriendLikeButton = myFriendInviteObj.transform.Find("LikeButton").GetComponent<Button>();
                    myFriendLikeButtonText = myFriendInviteObj.transform.Find("LikeButton/Text").GetComponent<Text>();
                    myFriendRemoveButton = myFriendInviteObj.transform.Find("RemoveButton").GetComponent<Button>();
                    myFriendRemoveButton.onClick.RemoveAllListeners();
                    myFriendRemoveButton.onClick.AddListener(() => { OnRemoveButtonClicked(); });
                    break;
            }
            // UpdateLikeButton uses the Like button found in the case above, or the one kept from
            // an earlier call.
            UpdateLikeButton();
        }
        else if (!_playerProfileData.IsPlayerInSameRoom && _playerProfileData.IsPlayerOnline)
        {
            editObj.SetActive(false);
            playTogetherObj.SetActive(true);
        }
        else
        {
            // Offline: only the Edit type shows a button, and the friend types show none.
            editObj.SetActive(false);

            switch (_playerProfileData.CurrentButtonType)
            {
                case ButtonType.Edit:
                    editObj.SetActive(true);
                    break;
                case ButtonType.Accept:                    
                case ButtonType.AddFriend:                    
                case ButtonType.Remove:                    
                    break;
            }
        }
    }
    #endregion
    #region UIPopup_Profile
    private void OnEditButtonClicked()
    {
        Debug.Log("OnEditButtonClicked");
        NetworkManager.Log(ActionLog.CATEGORY.PROFILE, ActionLog.ACTION.PROFILE_EDIT_BUTTON, string.Empty);

        Singleton<UIManager>.instance.OpenPopup<UIPopup_ProfileEdit>();
    }

    private void OnAcceptButtonClicked()
    {
        Sound.Play("Meta_se_button_1");
        Debug.Log("OnAcceptButtonClicked");
        NetworkManager.Log(ActionLog.CATEGORY.FRIEND_PROFILE, ActionLog.ACTION.FRIEND_PROFILE_ACCEPT_BUTTON, _playerProfileData.Id.ToString());
        // When the callback runs, the accepted player moves to the Remove type and the buttons are
        // redrawn.
        NetworkManager.instance.AcceptFriend(_playerProfileData.Id, () =>
        {
            _playerProfileData.CurrentButtonType = ButtonType.Remove;
            ShowButtonWithType();
        });
    }

    private void OnAddFriendButtonClicked()
    {
        Sound.Play("Meta_se_button_1");
        Debug.Log("OnAddFriendButtonClicked");
        NetworkManager.Log(ActionLog.CATEGORY.FRIEND_PROFILE, ActionLog.ACTION.FRIEND_PROFILE_ADD_FRIEND_BUTTON, _playerProfileData.Id.ToString());
        // A sent request also maps to Remove, as SentRequest does in UpdateData.
        NetworkManager.instance.AddFriend(_playerProfileData.Id, () =>
        {
            _playerProfileData.CurrentButtonType = ButtonType.Remove;
            ShowButtonWithType();
        });
    }

    private void OnRemoveButtonClicked()
    {
        Sound.Play("Meta_se_button_1");
        Debug.Log("OnRemoveButtonClicked");
        NetworkManager.Log(ActionLog.CATEGORY.FRIEND_PROFILE, ActionLog.ACTION.FRIEND_PROFILE_REMOVE_BUTTON, _playerProfileData.Id.ToString());
        // After a removal the type goes back to AddFriend, so the add button returns.
        NetworkManager.instance.RemoveFriend(_playerProfileData.Id, () =>
        {
            _playerProfileData.CurrentButtonType = ButtonType.AddFriend;
            ShowButtonWithType();
        });
    }

    private void OnPlayTogetherButtonClicked()
    {
        NetworkManager.Log(ActionLog.CATEGORY.FRIEND_PROFILE, ActionLog.ACTION.FRIEND_PROFILE_PLAY_TOGETHER_BUTTON, string.Empty);
        Sound.Play("Meta_se_button_1");

        // Both the slot uuid and the room id are needed. The popup closes before the slot lookup,
        // so it is gone even when the slot is unknown or its assets are not ready.
        if (_playerProfileData.CurrentPlayingSlotUuid != null && _playerProfileData.CurrentRoomId != null)
        {
            ClosePopup();

            SlotInfo slotInfo = SlotInfoData.instance.Get(_playerProfileData.CurrentPlayingSlotUuid);

            if (slotInfo == null) return;

            int position = SlotInfoData.instance.GetPositionByID(slotInfo.Id);
            // The lobby scrolls to the slot's thumbnail first, and the scene is entered only when
            // SlotAssetDownload returns true.
            LobbyLogic.instance.CenterThumbnail(position);

            if (Singleton<AssetBundleManager>.instance.SlotAssetDownload(slotInfo.Id))
            {
                GameManager.instance.EnterSlotScene(slotInfo.Id, _playerProfileData.CurrentRoomId);
            }
        }
        else
        {
            Debug.Log("CurrentPlayingSlotUuid or CurrentRoomId is null!!");
        }
    }

    private void OnLikeButtonClicked()
    {
        Sound.Play("Meta_se_button_1");
        Debug.Log("OnLikeButtonClicked");
        NetworkManager.Log(ActionLog.CATEGORY.FRIEND_PROFILE, ActionLog.ACTION.FRIEND_PROFILE_LIKE_BUTTON, _playerProfileData.Id.ToString());
        // The server returns the new like time. Redrawing with it lets UpdateLikeButton start the
        // cooldown, and GameManager records the time for this player.
        NetworkManager.instance.LikeUser(_playerProfileData.Id, (lastLikedFromMe) => {
            _playerProfileData.LastLikedFromMe = lastLikedFromMe;
            ShowButtonWithType();
            GameManager.instance.MyLikeFriend(_playerProfileData.Id, _playerProfileData.LastLikedFromMe);
        });
    }

    /// <summary>
    /// Handle of the running countdown subscription, or null when none runs.
    /// </summary>
    private System.IDisposable likeObservable;
    private void StartLikeTimer()
    {
        // Any older subscription is disposed first, so only one countdown ticks at a time.
        if(likeObservable != null)
        {
            likeObservable.Dispose();
        }
        // Repeat over a one-second Timer calls CheckLike once per second until the subscription is
        // disposed.
        likeObservable = UniRx.Observable.Repeat(UniRx.Observable.Timer(TimeSpan.FromSeconds(1))).Subscribe(_ => CheckLike());
    }

    private void StopLikeTimer()
    {
        if (likeObservable != null)
        {
            likeObservable.Dispose();
            likeObservable = null;
        }
    }

    private void CheckLike()
    {
        // Nothing is updated until a Like button text has been found by ShowButtonWithType.
        if (null == myFriendLikeButtonText) return;

        // The count drops before it is shown, so 3661 seconds left becomes 3660 and shows
        // "01:01:00".
        LikeRemainingTime--;
        TimeSpan time = TimeSpan.FromSeconds(LikeRemainingTime);
        myFriendLikeButtonText.text = time.ToString();

        // At zero the timer stops and the Like button is re-enabled with a fresh click handler.
        if (LikeRemainingTime == 0)
        {
            StopLikeTimer();

            myFriendLikeButton.interactable = true;
            myFriendLikeButton.onClick.RemoveAllListeners();
            myFriendLikeButton.onClick.AddListener(() => { OnLikeButtonClicked(); });
            myFriendLikeButtonText.text = "Like";
        }
    }

    private void UpdateLikeButton()
    {
        // When GameManager says a like is not allowed yet, the button is locked and the remaining
        // seconds start the countdown. This branch reads LastLikedFromMe.Value, so it needs a like
        // time to be set.
        if (false == GameManager.instance.IsLikeState(_playerProfileData.LastLikedFromMe))
        {
            myFriendLikeButton.interactable = false;
            LikeRemainingTime = GameManager.instance.GetLikeRemainSecond(_playerProfileData.LastLikedFromMe.Value);
            StartLikeTimer();
        }
        else
        {
            // Otherwise the button becomes usable at once, with its handler reset.
            myFriendLikeButton.interactable = true;
            myFriendLikeButton.onClick.RemoveAllListeners();
            myFriendLikeButton.onClick.AddListener(() => { OnLikeButtonClicked(); });
            myFriendLikeButtonText.text = "Like";
        }
    }
    #endregion
}
