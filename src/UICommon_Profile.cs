/*
 * A profile widget shared by several screens; the CommonProfileVisitType given to SetUp decides
 * which parts appear. Awake finds child objects by path and wires the buttons, then InitUI hides
 * the optional parts. Each SetUp calls InitUI again, stores the profile, visit type and lobby
 * logic, and then updates the icon, name, level, slot, coin, online dot, message icon,
 * accept/cancel group and friend button. Pointer handlers separate a 1.5-second hold, which asks
 * to delete a friend in lobby friend lists, from a tap that is routed by visit type. The in-slot
 * friend button switches between None and Like using UniRx timers and spawns a flying like effect.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using PRIVORA.Data;
using I2.Loc;

/// <summary>
/// ====================================================================================
/// <para>
/// #. [ Player ] user 객체를 만든다
/// </para><para>
/// #. 객체에 대한 아이콘을 업데이트
/// </para><para>
/// #. [ 닉네임 , 코인 , 레벨 , Use 버튼 , 메세지 , 확인 버튼 ] UI를 설정에 맞게 업데이트
/// </para><para>
/// #. isShowOnline 상태를 표시할지 여부에 따라 처리
/// </para>
/// </summary>
public class UICommon_Profile : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    #region ======================== [ private_var_UI_userIcon ]
    private enum UserIconType
    {
        None = 0,
        LobbyPlayer,
        End
    }
    private UserIconUI userIconUI;
    /// <summary>
    /// Index into userNameUI and nameMaskWidth for the label currently in use; it starts at Country
    /// and is reassigned by UpdateCountry.
    /// </summary>
    private int countryType = 1;
    /// <summary>
    /// Mask widths indexed by UserNameType: 94 for the plain name label and 72 for the label shown
    /// beside a flag. A name wider than its mask scrolls.
    /// </summary>
    private readonly float[] nameMaskWidth = new float[2] {
        94f, 72f
    };
    #endregion

    #region ======================== [ private_var_UI_btn ]
    private Transform tmMsgGroup;
    private Transform tmBtnGroup;
    private Button btnChat;
    #endregion

    #region ======================== [ private_var_Data ]
    private PlayerProfile playerProfile;                    //, 플레이어정보
    private LobbyLogic lobbyLogic;                          //, 로비 로직
    private CommonProfileVisitType curVisitType;            //, profile을 호출한 type
    #endregion


    #region ======================== [ private_Func ]
    private void Awake()
    {
        // 유저 아이콘 초기화
        userIconUI.img = transform.Find<Image>("Image");
        userIconUI.rect = userIconUI.img.GetComponent<RectTransform>();
        userIconUI.rtOutLine = userIconUI.img.transform.Find<RectTransform>("outline");

        // 유저 레벨 초기화
        userLevelUI.tm = transform.Find("Level");
        userLevelUI.txt = userLevelUI.tm.Find<Text>("LevelText");

        // 유저 명 초기화
        userNameUI = new UserNameUI[(int)UserNameType.End];
        userNameUI[(int)UserNameType.None].tm = transform.Find("Name/Name");
        userNameUI[(int)UserNameType.None].txt = userNameUI[(int)UserNameType.None].tm.Find<Text>("Mask/NameText");
        userNameUI[(int)UserNameType.Country].tm = transform.Find("Name/Name_Country");
        userNameUI[(int)UserNameType.Country].txt = userNameUI[(int)UserNameType.Country].tm.Find<Text>("Mask/NameText");

        // 코인 초기화
        coinUI.tm = transform.Find("Coin");
        coinUI.txt = coinUI.tm.Find<Text>("CoinText");

        imgCountry = userNameUI[(int)UserNameType.Country].tm.Find<Image>("Nation");
        imgSlot = transform.Find<RawImage>("SlotImage");
        imgOnline = transform.Find<Image>("online");

        // LobbyFriends일 경우
        tmMsgGroup = transform.Find("MessageIcon");

        // LobbyAllPlayer일 경우
        tmBtnGroup = transform.Find("BtnGroup");
        // The chat button is wired here but hidden immediately.
        btnChat = tmBtnGroup.transform.Find<Button>("BtnChat");
        btnChat.AddEvent(OnClick_BtnChat);
        btnChat.Hide();
        tmBtnGroup.transform.Find<Button>("BtnAccept").AddEvent(OnClick_BtnAccept);
        tmBtnGroup.transform.Find<Button>("BtnCancel").AddEvent(OnClick_BtnCancel);

        // Every child looked up above must exist before InitUI, because InitUI hides several of
        // them.
        InitUI();   // UI 초기화
    }

    private void OnClick_BtnAccept()
    {
        lobbyLogic.OnAcceptFriendButton(playerProfile);
    }

    private void OnClick_BtnCancel()
    {
        lobbyLogic.OnCancelFriendButton(playerProfile);
    }

    /// <summary>
    /// 채팅 버튼 
    /// </summary>
    private void OnClick_BtnChat()
    {
        lobbyLogic.OnChatFriendButton(playerProfile);
    }
    #endregion



    #region ======================== [ public_Func ]
    public void SetUp(PlayerProfile profile_, UserInfoManager.PictureSize texType_, CommonProfileVisitType type_, LobbyLogic lobbyLogic_ = null)
    {
        // Resets first so a reused widget does not keep the previous player's coin, buttons or
        // icon.
        InitUI();
        // A null profile leaves the widget in its reset state; the updates below read
        // curVisitType, so UpdateData must run first.
        if (true == UpdateData(profile_, type_, lobbyLogic_))
        {
            CheckFriendUserIcon(profile_, texType_, type_);
            UpdateUserName(profile_.Nickname);
            UpdateUserLevel(profile_.Level);
            UpdateSlot(profile_.CurrentPlayingSlotUuid);
            UpdateCoin(profile_.Coin);
            UpdateOnline(profile_.IsOnline);
            // Runs after UpdateUserName because it picks the visible label (countryType) and
            // redoes the scroll tween for that label.
            UpdateCountry(profile_.Country);
            UpdateMsgGroup();
            UpdateBtnGroup(profile_.Status);
            UpdateFriendBtn(profile_);

        }
    }

    public void SetUp(UserProfile profile_, UserInfoManager.PictureSize texType_, CommonProfileVisitType type_)
    {
        InitUI();
        if (true == UpdateData(profile_, type_))
        {
            // Passes null instead of a player profile to GetPicture, so the picture it returns
            // depends on that method.
            UserInfoManager.GetPicture(null, texType_, delegate (Texture2D tex_)
            {
                UpdateUserIcon(tex_);
            });
            UpdateUserName(profile_.Nickname);
            // The level comes from UserInfoManager.Profile, not from profile_.
            UpdateUserLevel(UserInfoManager.Profile.Level);
            UpdateCountry(profile_.Country);


        }
    }



    //, 유저 아이콘 변경
    public void UpdateUserIcon(Texture2D tex_)
    {
        if (null != tex_)
        {
            // Builds a sprite covering the whole texture with a centred pivot, then resizes the
            // icon for the current visit type.
            userIconUI.img.sprite = Sprite.Create(tex_, new Rect(0.0f, 0.0f, tex_.width, tex_.height), new Vector2(0.5f, 0.5f));
            UpdateUserIconSize();

        }
    }

    /// <param name="name_"> 닉네임 </param>
    public void UpdateUserName(string name_)
    {
        //, UI 설정
        for (int i = 0; i < userNameUI.Length; ++i)
        {
            // Both labels get the name, so a later switch in UpdateCountry shows correct text
            // without setting it again.
            userNameUI[i].txt.text = name_;
        }
        // 1. 기존 트윈 삭제
        userNameUI[countryType].txt.gameObject.KillTween();
        userNameUI[countryType].txt.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        nameTextWidth = userNameUI[countryType].txt.preferredWidth;
        // 2. 닉네임의 길이에 따라 트윈 생성
        if (nameMaskWidth[countryType] < nameTextWidth)
        {
            // With mask 94 and a text 150 wide, the label starts at x +28 (half of the 56
            // overflow) and the tween targets x -56 with Yoyo(-1).
            userNameUI[countryType].txt.GetComponent<RectTransform>().anchoredPosition = Vector2.right * (nameTextWidth - nameMaskWidth[countryType]) / 2;
            userNameUI[countryType].txt.gameObject.AddTween(new TweenMoveTo(nameMaskWidth[countryType] - nameTextWidth, 0, 0, 2).Yoyo(-1));
        }
    }

    public void UpdateCountry(int country_)
    {

        // 1. 기존 트윈 삭제
        userNameUI[countryType].txt.gameObject.KillTween();
        userNameUI[countryType].txt.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        // 2. 국가별 아이콘 타입 설정
        if (0 < country_)
        {
            imgCountry.sprite = GlobalResource.GetImgCountry(country_);
            imgCountry.Show();
            userNameUI[(int)UserNameType.None].tm.Hide();
            userNameUI[(int)UserNameType.Country].tm.Show(); ;
            // Stored so later UpdateUserName calls scroll the label that is actually visible.
            countryType = (int)UserNameType.Country;
        }
        // 3. 국가 정보가 없으면 닉네임만 활성화
        else
        {
            imgCountry.Hide();
            userNameUI[(int)UserNameType.None].tm.Show();
            userNameUI[(int)UserNameType.Country].tm.Hide();
            countryType = (int)UserNameType.None;
        }
        // Width is re-measured because the chosen label has a different mask width.
        nameTextWidth = userNameUI[countryType].txt.preferredWidth;
        // 4. 닉네임의 길이에 따라 트윈 생성
        if (nameMaskWidth[countryType] < nameTextWidth)
        {
            userNameUI[countryType].txt.GetComponent<RectTransform>().anchoredPosition = Vector2.right * (nameTextWidth - nameMaskWidth[countryType]) / 2;
            userNameUI[countryType].txt.gameObject.AddTween(new TweenMoveTo(nameMaskWidth[countryType] - nameTextWidth, 0, 0, 2).Yoyo(-1));
        }
    }
    //, UI 설정
    public void UpdateUserLevel(int level_)
    {
        // The level stays hidden from InitUI for PopupProfileEdit and for the enum's default
        // value.
        if (curVisitType != CommonProfileVisitType.PopupProfileEdit && default(CommonProfileVisitType) != curVisitType)
        {
            userLevelUI.txt.text = level_.ToString();
            userLevelUI.tm.Show();
        }
    }

    public void StartFriendBtnAni(ProfileFriendBtnAniType type_, DateTime? lastLikedFromMe_ = null)
    {
        // The friend button prefab exists only after LoadFriendBtn, which runs only for
        // InSlotPlayer, so other widgets ignore this call.
        if (null == friendBtnUI.tmGroup)
        {
            return;
        }
        switch (type_)
        {
            case ProfileFriendBtnAniType.None:
                friendBtnUI.tmGroup.Hide();
                friendBtnUI.aniLike.Hide();
                friendBtnUI.enable.ani.Hide();
                friendBtnUI.disable.ani.Hide();
                curFriendBtnStateType = FriendBtnStateType.None;
                break;
            case ProfileFriendBtnAniType.Like:
                friendBtnUI.tmGroup.Show();
                friendBtnUI.aniLike.Show();
                friendBtnUI.enable.ani.Hide();
                friendBtnUI.disable.ani.Hide();
                curFriendBtnStateType = FriendBtnStateType.Like;
                break;
            case ProfileFriendBtnAniType.My_Like_Friend:
                // Saves the new like time so that the timer below re-evaluates the cooldown from
                // it.
                playerProfile.LastLikedFromMe = lastLikedFromMe_;
                friendBtnUI.aniLike.Hide();
                friendBtnUI.disable.circle.color = new Color(10f, 58f, 247f, 0f);
                // Uses the fourth entry of imgFriendBtn, so that serialized array needs at least
                // four sprites.
                friendBtnUI.disable.icon.sprite = imgFriendBtn[3];
                friendBtnUI.disable.ani.Show();
                // Waits for the length of the first clip on layer 0 of the disappear animator,
                // then hides it and calls UpdateFriendLike. That call shows None and schedules the
                // switch back to Like.
                float length = friendBtnUI.disable.ani.GetCurrentAnimatorClipInfo(0)[0].clip.length;
                Observable.Timer(TimeSpan.FromSeconds(length)).Subscribe(_ =>
                {
                    friendBtnUI.disable.ani.Hide();
                    UpdateFriendLike(playerProfile.LastLikedFromMe);
                });

                // The like effect is spawned under the transform from
                // Profile.instance.GetTmProfile and flies to this widget. If that transform is
                // null, no effect is made.
                Transform tmProfile = Profile.instance.GetTmProfile();
                if (null != tmProfile)
                {
                    CreateFriendLikeMove(tmProfile, transform);
                }
                break;
            case ProfileFriendBtnAniType.Friend_Like_My:
                Transform tmMyProfile = Profile.instance.GetTmProfile();
                if (null != tmMyProfile)
                {
                    friendBtnUI.tmGroup.Show();
                    // The reverse direction: spawned under this friend button and flying to the
                    // transform from GetTmProfile.
                    CreateFriendLikeMove(friendBtnUI.tmGroup.transform, tmMyProfile);
                }
                break;
            default:
                break;
        }
    }

    private void InitUI()
    {
        // Loads the placeholder photo; through UpdateUserIcon this also resizes the icon for
        // whatever curVisitType is at that moment.
        UpdateUserIcon(Resources.Load<Texture2D>("meta/images/Profile/Profile_Thumb/profile_photo"));
        userLevelUI.tm.Hide();
        coinUI.tm.Hide();

        friendBtnUI.tmGroup.Hide();
        imgSlot.Hide();
        imgOnline.Hide();
        tmMsgGroup.Hide();
        tmBtnGroup.Hide();

        // Clears the button state so a click before UpdateFriendBtn hits the default case.
        curFriendBtnStateType = FriendBtnStateType.None;
    }

    private bool UpdateData(PlayerProfile profile_, CommonProfileVisitType type_, LobbyLogic lobbyLogic_ = null)
    {
        if (null == profile_)
        {
            return false;
        }

        playerProfile = profile_;
        curVisitType = type_;
        // lobbyLogic may be null; the click handlers below call it without a check.
        this.lobbyLogic = lobbyLogic_;
        return true;
    }

    private bool UpdateData(UserProfile profile_, CommonProfileVisitType type_)
    {
        if (null == profile_)
        {
            return false;
        }
        // This overload stores only the visit type, so playerProfile and lobbyLogic keep the
        // values from any earlier PlayerProfile SetUp.
        curVisitType = type_;
        return true;
    }

    private void CheckFriendUserIcon(PlayerProfile profile_, UserInfoManager.PictureSize texType_, CommonProfileVisitType type_)
    {
        // For lobby friends, an offline friend keeps the placeholder photo; every other visit type
        // always requests the picture.
        if (type_ == CommonProfileVisitType.LobbyFriends)
        {
            if (profile_.IsOnline)
            {
                UserInfoManager.GetPicture(profile_, texType_, delegate (Texture2D tex_)
                {
                    UpdateUserIcon(tex_);
                });
            }
        }
        else
        {
            UserInfoManager.GetPicture(profile_, texType_, delegate (Texture2D tex_)
            {
                UpdateUserIcon(tex_);
            });
        }


    }

    /// <summary>
    /// 로비 일 경우 유저이미지 사이즈 조정
    /// </summary>
    private void UpdateUserIconSize()
    {
        // Lobby lists use the smaller 85x85 size and all other screens 100x100; the outline gets
        // the same size as the image.
        bool isLobby = curVisitType == CommonProfileVisitType.LobbyAllPlayer
            || curVisitType == CommonProfileVisitType.LobbyFriends;

        userIconUI.rtOutLine.sizeDelta = userIconUI.rect.sizeDelta = (isLobby) ? USER_ICON_SIZE[1] : USER_ICON_SIZE[0];
        userIconUI.rtOutLine.sizeDelta = userIconUI.rect.sizeDelta = (isLobby) ? USER_ICON_SIZE[1] : USER_ICON_SIZE[0];
    }

    private void UpdateSlot(string uid_)
    {
        // With no slot info for the uid, the slot image stays hidden as InitUI left it.
        var data = SlotInfoData.instance.Get(uid_);
        if (null != data)
        {
            // Enable
            imgSlot.SetActive(curVisitType == CommonProfileVisitType.LobbyAllPlayer ||
                              curVisitType == CommonProfileVisitType.LobbyFriends);
            // Only lobby visit types load the slot thumbnail, whose key is built from the slot
            // data Id.
            if (imgSlot.transform.GetActive())
            {
                string slotKey = "SlotImage/SlotMini/slot_small_" + data.Id + ".png";
                ImageCache.instance.GetResources(slotKey, (UnityEngine.Texture2D tex) =>
                {
                    // Checks the field because the texture may arrive after this widget has been
                    // destroyed.
                    if (imgSlot != null) imgSlot.texture = tex;
                });
            }
        }
    }

    private void UpdateCoin(long coin_)
    {
        // Coins are shown only for InSlotPlayer.
        if (curVisitType != CommonProfileVisitType.InSlotPlayer)
        {
            coinUI.tm.Hide();
            return;
        }

        // 1M 미만
        if (coin_ < 1e+6)
        {
            // For example, 2,500,000 becomes "2.50M", 3,400,000,000 becomes "3.40B", and 999,999
            // keeps its thousands separators via N0.
            coinUI.txt.text = coin_.ToString("N0");
        }
        // 1B 미만
        else if (coin_ < 1e+9)
        {
            coinUI.txt.text = ((float)coin_ / 1e+6).ToString("0.00M");
        }
        // 1T 미만
        else if (coin_ < 1e+12)
        {
            coinUI.txt.text = ((float)coin_ / 1e+9).ToString("0.00B");
        }
        // 1T 이상
        else
        {
            coinUI.txt.text = ((float)coin_ / 1e+12).ToString("0.00T");
        }

        // The text is set even for zero or negative coins, but the group is shown only when coin_
        // is above zero.
        coinUI.tm.SetActive(0 < coin_);
    }

    private void UpdateOnline(bool isOnline_)
    {
        // The online dot appears only in lobby friend lists and only for an online player.
        imgOnline.SetActive(curVisitType != CommonProfileVisitType.LobbyFriends ? false : isOnline_);
    }

    private void UpdateMsgGroup()
    {
        tmMsgGroup.SetActive(curVisitType == CommonProfileVisitType.PopupInviteFriend);
    }

    private void UpdateBtnGroup(PlayerProfile.RequestStatus type_)
    {
        // Accept and cancel appear only in the all-player lobby list for a player whose request is
        // ReceivedRequest.
        tmBtnGroup.SetActive(curVisitType == CommonProfileVisitType.LobbyAllPlayer
            && type_ == PlayerProfile.RequestStatus.ReceivedRequest);
    }

    private void UpdateFriendBtn(PlayerProfile profile_)
    {
        // Only in-slot profiles get a friend button; LoadFriendBtn creates it once per widget.
        if (curVisitType != CommonProfileVisitType.InSlotPlayer)
        {
            return;
        }

        LoadFriendBtn(profile_);
        UpdateFriendLike(profile_.LastLikedFromMe);
    }

    private void LoadFriendBtn(PlayerProfile profile_)
    {
        if (null != friendBtnUI.tmGroup)
        {
            return;
        }

        Transform tmLoad = Resources.Load<Transform>("UI/Prefab/Profile_FriendBtn");

        // Parented under the icon image so it follows the icon; it starts hidden until
        // StartFriendBtnAni shows it.
        friendBtnUI.tmGroup = Instantiate(tmLoad, userIconUI.img.transform);
        friendBtnUI.tmGroup.GetComponent<Button>().AddEvent(OnClick_BtnFriend);
        friendBtnUI.tmGroup.Hide();
        friendBtnUI.aniLike = friendBtnUI.tmGroup.transform.Find<Animator>("friend_thumbsup_idle");
        friendBtnUI.enable.ani = friendBtnUI.tmGroup.transform.Find<Animator>("friend_icon_changer");
        friendBtnUI.enable.spr = new SpriteRenderer[2];
        friendBtnUI.enable.spr[0] =
            friendBtnUI.enable.ani.transform.Find<SpriteRenderer>("all/button/ic_friend_add");
        friendBtnUI.enable.spr[1] =
            friendBtnUI.enable.ani.transform.Find<SpriteRenderer>("all/button/ic_friend_add_2");
        friendBtnUI.disable.ani = friendBtnUI.tmGroup.transform.Find<Animator>("friend_icon_disappear");
        friendBtnUI.disable.circle =
            friendBtnUI.disable.ani.transform.Find<SpriteRenderer>("all/button/circle_01");
        friendBtnUI.disable.icon =
            friendBtnUI.disable.ani.transform.Find<SpriteRenderer>("all/button/friend_01");
    }

    private void UpdateFriendLike(DateTime? lastLikedFromMe_)
    {
        // If GameManager reports the like as available, the button shows Like right away.
        // Otherwise it shows None and a timer for the remaining seconds switches it to Like.
        if (GameManager.instance.IsLikeState(lastLikedFromMe_))
        {
            this.StartFriendBtnAni(ProfileFriendBtnAniType.Like);
        }
        else
        {
            this.StartFriendBtnAni(ProfileFriendBtnAniType.None);
            Observable.Timer(TimeSpan.FromSeconds(GameManager.instance.GetLikeRemainSecond((DateTime)lastLikedFromMe_))).Subscribe(_ =>
            {
                this.StartFriendBtnAni(ProfileFriendBtnAniType.Like);
            });
        }
    }

    private void CreateFriendLikeMove(Transform parent_, Transform target_)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("UI/Prefab/Profile_FriendLikeMove"), parent_);
        // When the effect reaches its target, it is destroyed and isBtnFriend is cleared, which
        // lets the friend button accept clicks again.
        go.AddTween(new TweenMove(target_.position, 1f, Tween.easeOutCirc).EndEvent(delegate
        {
            DestroyObject(go);
            isBtnFriend = false;
        }));
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Cleared on every press so that only a hold reached during this press suppresses the tap.
        isPopupFriendDelete = false;
        if (curVisitType != CommonProfileVisitType.LobbyFriends || eventData.dragging)
        {
            return;
        }

        // Holding for 1.5 seconds without dragging opens the delete confirmation. Releasing
        // earlier disposes this timer in OnPointerUp.
        ClickTimer = Observable.Timer(TimeSpan.FromSeconds(1.5f)).Subscribe(_ =>
        {
            ClickTimer.DisposeEx();
            if (eventData.dragging)
            {
                return;
            }

            // Set so that the pointer-up ending this hold does not also run the tap action.
            isPopupFriendDelete = true;
            var str1 = ScriptLocalization.Get("DELETE_FRIEND");
            var str2 = ScriptLocalization.Get("Are you sure to delete this friend");

            UIManager.instance.OpenPopup_TwoBtn(str2, str1, null, null, null,
                delegate
                {
                    // The confirm callback asks lobbyLogic to remove the current player.
                    lobbyLogic.OnRemoveButtonClicked(playerProfile);
                });
        });
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Cancels a pending hold timer; a drag or a delete popup already opened by the hold ends
        // the gesture here.
        ClickTimer.DisposeEx();
        if (eventData.dragging || isPopupFriendDelete)
        {
            return;
        }


        switch (curVisitType)
        {
            case CommonProfileVisitType.MyProfile:
                // While isspin is true, tapping the player's own profile does nothing.
                if (isspin == false)
                {
                    GameManager.instance.OnProfileClicked();
                }
                break;
            case CommonProfileVisitType.LobbyAllPlayer:
            case CommonProfileVisitType.LobbyFriends:
                {
                    lobbyLogic.OnPlayerImageButton(playerProfile);
                }
                break;
            case CommonProfileVisitType.InSlotPlayer:
                {
                    ActionLog.CATEGORY category = ActionLog.CATEGORY.SLOT;
                    ActionLog.ACTION action = ActionLog.ACTION.SLOT_FRIEND_PROFILE;
                    NetworkManager.Log(category, action, string.Empty);
                    // IsNetworkLoading stays true until the fresh profile arrives; the popup is
                    // opened with that profile and true.
                    GameManager.IsNetworkLoading = true;
                    NetworkManager.instance.GetPlayerProfile(playerProfile.Id, delegate (PlayerProfile newPlayerProfile)
                    {
                        UIManager.instance.OpenPopup<UIPopup_Profile>(new object[] { newPlayerProfile, true });
                        GameManager.IsNetworkLoading = false;
                    });
                }
                break;
            case CommonProfileVisitType.PopupProfileEdit:
                // Opens the picture picker only when a ProfileEdit popup instance exists.
                UIPopup_ProfileEdit popUp = UIManager.instance.GetPopupInst<UIPopup_ProfileEdit>();
                if (null != popUp)
                {
                    popUp.OpenSelectPictureDialog();
                }
                break;
        }
    }

    /// <summary>
    /// 친구 초대 버튼
    /// </summary>
    private void OnClick_BtnFriend()
    {
        // isBtnFriend blocks repeated clicks. For a like it stays set until the like effect ends
        // in CreateFriendLikeMove; for add, accept and other states it is cleared at once.
        if (true == isBtnFriend)
        {
            return;
        }
        isBtnFriend = true;
        Sound.Play("Meta_se_button_1", false);

        switch (curFriendBtnStateType)
        {
            case FriendBtnStateType.Like:
                NetworkManager.Log(ActionLog.CATEGORY.FRIEND_PROFILE, ActionLog.ACTION.FRIEND_PROFILE_LIKE_BUTTON, playerProfile.Id.ToString());
                // The server returns the new like time, which drives the disappear animation and
                // the next cooldown.
                NetworkManager.instance.LikeUser(playerProfile.Id, delegate (DateTime lastLikedFromMe)
                {
                    StartFriendBtnAni(ProfileFriendBtnAniType.My_Like_Friend, lastLikedFromMe);
                });
                break;
            case FriendBtnStateType.Add:
                NetworkManager.Log(ActionLog.CATEGORY.FRIEND_PROFILE, ActionLog.ACTION.FRIEND_PROFILE_ADD_FRIEND_BUTTON, playerProfile.Id.ToString());
                NetworkManager.instance.AddFriend(playerProfile.Id, delegate
                {
                });
                isBtnFriend = false;
                break;
            case FriendBtnStateType.Accept:
                NetworkManager.Log(ActionLog.CATEGORY.FRIEND_PROFILE, ActionLog.ACTION.FRIEND_PROFILE_ACCEPT_BUTTON, playerProfile.Id.ToString());
                NetworkManager.instance.AcceptFriend(playerProfile.Id, delegate
                {
                });
                isBtnFriend = false;
                break;
            default:
                isBtnFriend = false;
                break;
        }
    }
    #endregion



    #region ======================== [ private_var_properties ]
    private struct UserIconUI
    {
        public Image img;                       //, 유저 이미지
        public RectTransform rect;              //, 유저 이미지 Rect
        public RectTransform rtOutLine;         //, 유저 이미지 Outline Rect
    }

    private struct UserLevelUI
    {
        public Transform tm;                    //, 레벨 그룹
        public Text txt;                        //, 레벨 텍스트
    }

    private enum UserNameType
    {
        None = 0,
        Country,
        End
    }
    private struct UserNameUI
    {
        public Transform tm;                    //, 닉네임 그룹
        public Text txt;                        //, 닉네임 텍스트
    }

    private struct CoinUI
    {
        public Transform tm;                    //, 코인 그룹
        public Text txt;                        //, 코인 텍스트
    }

    private enum FriendBtnStateType
    {
        None = 0,
        Like,
        Add,
        Accept,
        End
    }

    private struct FriendBtnUI
    {
        public Transform tmGroup;               //, btn_Manager

        public Animator aniLike;                //, Friend Idle
        public FriendBtn_Enable enable;         //, Friend Enable
        public FriendBtn_Disable disable;       //, Friend Disable
    }

    private struct FriendBtn_Enable
    {
        public Animator ani;                    //, Friend Enable Ani
        /// <summary>
        /// Index 0 holds the main add-friend sprite and index 1 the secondary one.
        /// </summary>
        public SpriteRenderer[] spr;            //, [0] - Main, [1] - Sub
    }
    private struct FriendBtn_Disable
    {
        public Animator ani;                    //, Friend Disable Ani
        public SpriteRenderer circle;           //, 원 이미지
        public SpriteRenderer icon;             //, 하트 기호 이미지
    }
    #endregion

    /// <summary>
    /// Index 0 is used outside the lobby and index 1 in lobby lists, as chosen by
    /// UpdateUserIconSize.
    /// </summary>
    private static readonly Vector2[] USER_ICON_SIZE = new Vector2[]
    {
        new Vector2(100, 100),
        new Vector2(85, 85),
    };

    private UserLevelUI userLevelUI;
    /// <summary>
    /// Indexed by UserNameType.
    /// </summary>
    private UserNameUI[] userNameUI;                                // 0 : 유저 이름 text, 1 : 유저 나라와 함께 보이는 유저 이름 text
    private CoinUI coinUI;
    private FriendBtnUI friendBtnUI;
    private Image imgCountry;
    private RawImage imgSlot;
    private Image imgOnline;
    private FriendBtnStateType curFriendBtnStateType;
    private bool isBtnFriend;

    /// <summary>
    /// Checked only for a MyProfile tap.
    /// </summary>
    public bool isspin = false;
    [SerializeField]
    private Sprite[] imgFriendBtn;
    /// <summary>
    /// Scratch width shared by UpdateUserName and UpdateCountry; it is always re-measured before
    /// use.
    /// </summary>
    private float nameTextWidth;
    private bool isPopupFriendDelete;
    /// <summary>
    /// Hold timer started in OnPointerDown and disposed on release or when it fires.
    /// </summary>
    private IDisposable ClickTimer;
}
