using System;
using System.Linq;
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerRun;

/// <summary>The later popups and meta features (dragon orb to the action log), from the program's start as the Player runs it.</summary>
public class MoreJobsTests : IDisposable
{
    /// <summary>
    /// Not readonly, because StartWith puts a fresh server here for the tests that start with a
    /// setting.
    /// </summary>
    private GameServer.GameServer server = new GameServer.GameServer();

    public MoreJobsTests() { StandIn.Reset(); }

    public void Dispose()
    {
        // Facebook sign-in and the stored FacebookId outlive a test, so both are cleared here.
        SPFacebook.StandInSignIn(null); // nobody signed in to Facebook, as the other tests expect
        PlayerPrefs.DeleteKey("FacebookId");
        PlayerPrefs.Save();
        StandIn.Reset();
    }

    /// <summary>Runs frames as the Player does after a command, and checks the game's code threw nothing.</summary>
    private static void Frames(int count = 30)
    {
        StandIn.Step(count);
        // Exceptions the game's code throws are caught, not raised, so every step checks that none
        // were collected.
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void DragonOrbOpensAndAnEmptyOrbIsNotBroken()
    {
        var user = StartAndSignIn(server);
        long coin = user.Coin;
        var orb = UIManager.instance.OpenPopup<UIPopup_DragonOrb>();
        Frames();
        orb.OnClick_BtnBuy();
        Frames();
        // With nothing in the orb, buying must change the coins neither on the server nor on the
        // client.
        Assert.Equal(coin, user.Coin);
        Assert.Equal(coin, UserInfoManager.Point.Coin);
        orb.OnClick_BtnClose();
        Frames();
        Assert.Null(UIManager.instance.GetPopupInst<UIPopup_DragonOrb>());
    }

    [Fact]
    public void CouponEventsCouponIsClaimedOnceThenCarriedAtSignInAndUsedInTheShop()
    {
        StartAndSignIn(server);
        var coupon = UIManager.instance.OpenPopup<UIPopup_Coupon>(true);
        Frames();
        Assert.Equal("Coupon Apply", Field<Text>(coupon, "_txtUseCoupon").text);
        Assert.Equal("X2", Field<TMPro.TextMeshProUGUI>(Field<Item_Coupon>(coupon, "_item_Coupon"), "_txtIncrement").text);
        coupon.OnClick_BtnUseCoupon();
        // The claim answers asynchronously, so the test waits for the popup to close itself.
        Until(() => UIManager.instance.GetPopupInst<UIPopup_Coupon>() == null);
        Assert.NotNull(UserInfoManager.instance.UserCouponData);
        // Claimed: the event offers it no more.
        PRIVORA.Data.CouponEvent offered = new PRIVORA.Data.CouponEvent(0, null, 0, null);
        NetworkManager.instance.GetEventCoupon(answer => offered = answer);
        Until(() => offered == null);

        // The game restarted, sign-in carries the coupon; its popup's use opens the shop.
        var before = UserInfoManager.instance;
        GameManager.ResetGame();
        // ResetGame makes new managers, so the wait needs an instance other than the old one; the
        // old one would pass at once.
        Until(() => UserInfoManager.instance != before && UserInfoManager.instance != null && SpecialBonus.instance != null && UserInfoManager.instance.UserCouponData != null);
        // Given the user's coupon data rather than true, the popup offers to use the coupon
        // instead of claiming it.
        coupon = UIManager.instance.OpenPopup<UIPopup_Coupon>(UserInfoManager.instance.UserCouponData);
        Frames();
        Assert.Equal("USE COUPON", Field<Text>(coupon, "_txtUseCoupon").text);
        coupon.OnClick_BtnUseCoupon();
        Frames();
        Assert.NotNull(UIManager.instance.GetPopupInst<UIPopup_Buy>());
    }

    [Fact]
    public void FaqListAndDetailAndAQuestionAskedIsInTheHistory()
    {
        var user = StartAndSignIn(server);
        // Opening the FAQ asks for its list and shows it.
        var faq = UIManager.instance.OpenPopup<UIPopup_FAQ>();
        Frames();
        var rows = faq.GetComponentsInChildren<Item_FAQ>();
        Assert.Equal(UserInfoManager.instance.FAQList.Count, rows.Length);
        // The second row is used, so the test depends on the order of the server's FAQ list.
        Assert.Equal("How do I change my bet?", Field<Text>(rows[1], "_txtText").text);
        Assert.Equal("Game Features", Field<Text>(rows[1], "_txtCategory").text);
        rows[1].OnClick_BtnItem();
        Frames();
        var answer = UIManager.instance.GetPopupInst<UIPopup_FAQ_Detail>();
        Assert.Contains(answer.GetComponentsInChildren<Text>(), t => t.text == "Use the bet buttons under the reels before you spin.");
        answer.OnClick_BtnClose();
        Frames();

        faq.OnClick_BtnQnA();
        var qna = UIManager.instance.GetPopupInst<UIPopup_QnA>();
        Frames();
        var send = Field<Button>(qna, "_btnSend");
        // Send stays off until an edit ends with text in the field.
        Assert.False(send.interactable); // nothing typed yet
        Field<InputField>(qna, "_inputMessage").text = "How do I spin?";
        qna.OnEndEdit_Message();
        Assert.True(send.interactable);
        qna.OnClick_BtnSend();
        Frames();
        Assert.Equal("How do I spin?", user.Questions.Single().QuestionMessage.Message);
        // The sent question is confirmed by a one-button popup that must be closed before the FAQ
        // is used again.
        Tap("UIManager/UIPopup_OneBtn/Dialog/Btn_OK");
        Frames();

        // The history lists the question; its row opens it.
        faq.OnClick_BtnHistory();
        Frames();
        var row = UIManager.instance.GetPopupInst<UIPopup_ViewHistory>().GetComponentsInChildren<Item_ViewHistory>().Single();
        Assert.Equal("How do I spin?", Field<Text>(row, "_txtText").text);
        row.OnClick_BtnItem();
        Frames();
        var detail = UIManager.instance.GetPopupInst<UIPopup_ViewHistory_Detail>();
        Assert.Contains(detail.GetComponentsInChildren<Text>(), t => t.text == "How do I spin?");

        // Support has answered it: the answer is shown and can be replied to.
        Assert.Contains(detail.GetComponentsInChildren<Text>(), t => t.text == UserInfoManager.instance.QnATopicList.Single().AnswerMessage.Single().Message);
        Assert.True(Field<Button>(detail, "_btnReply").interactable);
        detail.OnClick_BtnReply();
        Frames();
        var reply = UIManager.instance.GetPopupInst<UIPopup_Reply>();
        Field<InputField>(reply, "_inputMessage").text = "Thanks!";
        reply.OnEndEdit_Message();
        reply.OnClick_BtnSend();
        Frames();
        // A reply is stored as a new question that points at the answered topic's id.
        Assert.Equal(UserInfoManager.instance.QnATopicList.Single().Id, user.Questions.Last().ReplyTopicId);
        Assert.Equal("Thanks!", user.Questions.Last().QuestionMessage.Message);
        Tap("UIManager/UIPopup_OneBtn/Dialog/Btn_OK");
        Frames();
        Assert.NotNull(UIManager.instance.GetPopupInst<UIPopup_FAQ>());
    }

    [Fact]
    public void FacebookConnectLinksTheAccountOrOffersTheOneThatHoldsIt()
    {
        var user = StartAndSignIn(server);
        var social = UnityEngine.Object.FindObjectOfType<Social>();
        social.OnFacebook(); // nobody signed in to Facebook: nothing happens
        Frames();
        // With nobody signed in to Facebook, the account keeps its empty id.
        Assert.Equal("", user.FacebookId);

        SPFacebook.StandInSignIn(new FB_UserInfo("fb-1"));
        social.OnFacebook();
        Frames();
        Assert.Equal("fb-1", user.FacebookId);
        FacebookManager.instance.FBLogOut();

        var other = server.NewUser("other-device", "Ann");
        other.FacebookId = "fb-2";
        other.Level = 7;
        SPFacebook.StandInSignIn(new FB_UserInfo("fb-2"));
        social.OnFacebook();
        Frames();
        var account = UIManager.instance.GetPopupInst<UIPopup_FacebookAccount>();
        // The custom format turns 7 into "Level 7", with '#' as the digit.
        Assert.Equal(7.ToString("Level #"), account.preLevel.text);
        account.OnClickPrevious();
        Frames();
        var confirm = UIManager.instance.GetPopupInst<UIPopup_FacebookConfirm>();
        Assert.Equal(7.ToString("Level #"), confirm.preLevel.text);
        confirm.OnClickNo();
        Frames();
        // Declining the other account leaves this one linked to "fb-1".
        Assert.Equal("fb-1", user.FacebookId);

        var invite = UIManager.instance.OpenPopup<UIPopup_InviteFriend>(); // no game friends yet: an empty list
        Frames();
        // An empty list may come as null or as no items.
        Assert.True(invite.FriendList == null || invite.FriendList.Count == 0);
        Tap("UIManager/UIPopup_InviteFriend/Dialog/SelectAllButton");
        Tap("UIManager/UIPopup_InviteFriend/Dialog/CloseButton");
        Frames();
        Assert.Null(UIManager.instance.GetPopupInst<UIPopup_InviteFriend>());
    }

    /// <summary>A user coming back from the Facebook event's link (the deep link Config's DeepLinkTest gives) is shown the event's coins on the lobby, then paid them.</summary>
    [Fact]
    public void FacebookEventLinkPaysItsCoins()
    {
        var user = StartAndSignIn(server);
        long coin = user.Coin;
        // Set before the restart so the restarted game reads the link; finally clears it so no
        // later test gets it.
        Config.a.DeepLinkTest = GameServer.GameServer.FacebookEventLink;
        try
        {
            GameManager.ResetGame();
            Until(() => UIManager.instance != null && UIManager.instance.GetPopupInst<UIPopup_FacebookEvent>() != null);
            // The server pays at sign-in, before the popup's count-up ends.
            Assert.Equal(coin + 500000, user.Coin);
            // 500000 is shown with a thousands separator, as 500,000.
            Assert.Equal("You just got" + Environment.NewLine + "<color=yellow>500,000</color> FREE COINS", Field<Text>(UIManager.instance.GetPopupInst<UIPopup_FacebookEvent>(), "_txtContent").text);
            // It closes by itself after five seconds, the coins counting up to the server's.
            Until(() => UIManager.instance.GetPopupInst<UIPopup_FacebookEvent>() == null);
            // After the popup closes, the client's coins have caught up with the server's.
            Assert.Equal(user.Coin, UserInfoManager.Point.Coin);
            Assert.Empty(StandIn.Exceptions);
        }
        finally { Config.a.DeepLinkTest = null; }
    }

    [Fact]
    public void ConfirmingTheFacebookAccountsOwnerRestartsSignedInAsIt()
    {
        StartAndSignIn(server);
        var other = server.Users.Single(u => u.FacebookId == GameServer.GameServer.OthersFacebookId); // the server's player holding a Facebook account
        other.Level = 7;
        SPFacebook.StandInSignIn(new FB_UserInfo(other.FacebookId));
        UnityEngine.Object.FindObjectOfType<Social>().OnFacebook();
        Frames();
        UIManager.instance.GetPopupInst<UIPopup_FacebookAccount>().OnClickPrevious();
        Frames();
        // Yes restarts the game, which goes back to the GDPR popup, so the user signs in again.
        UIManager.instance.GetPopupInst<UIPopup_FacebookConfirm>().OnClickYes(); // the game restarts
        Until(() => GameObject.Find("UIManager/UIPopup_GDPR") != null);
        SignIn();
        // Only the Facebook account's owner is online after the restart.
        Assert.Same(other, server.Users.Single(u => u.Online));
        Assert.Equal(7, UserInfoManager.Point.Level);
        Assert.Equal("Lin", UserInfoManager.instance.userProfile.Nickname);
    }

    [Fact]
    public void SettingsMenuNewsAndGameSettings()
    {
        StartAndSignIn(server);
        GameManager.instance.OnSettingButton();
        Frames();
        UIManager.instance.GetPopupInst<UIPopup_LobbyMenu>().OnClick_BtnNews();
        Frames();
        var news = UIManager.instance.GetPopupInst<UIPopup_News>();
        // The server's one banner is shown and counted seen; its picture opens the coin shop.
        Assert.False(Field<Image>(news, "imgEmpty").gameObject.activeSelf);
        Assert.True(Field<RawImage[]>(news, "imgPicture")[0].gameObject.activeSelf);
        // Opening the news marks its one banner seen, so no alarm count is left.
        Assert.Equal(0, UserInfoManager.instance.GetNewsAlarmCount());
        news.OnClick_BtnPicture(0);
        Frames();
        Assert.NotNull(UIManager.instance.GetPopupInst<UIPopup_Buy>());
        // The shop and the menu are closed before the settings popup is opened.
        UIManager.instance.ClearPopupAll();
        Frames();

        var setting = UIManager.instance.OpenPopup<UIPopup_GameSetting>();
        Frames();
        setting.SoundEffectSlider.value = 0.25f;
        setting.OnSoundEffectChanged();
        Assert.Equal(0.25f, Sound.Volume);
        bool push = Singleton<NativeManager>.a.ISPUSH;
        // Toggled against the current value, so the test passes whatever the stored setting is.
        setting.OnClick_BtnPush(!push);
        Assert.Equal(!push, Singleton<NativeManager>.a.ISPUSH);
        setting.OnClick_BtnClose();
        Frames();
    }

    [Fact]
    public void NoticeBarAndWelcomeShow()
    {
        // The welcome coins were collected on the first lobby entry, once.
        var user = StartAndSignIn(server);
        long coin = user.Coin;
        Assert.Equal(coin, UserInfoManager.Point.Coin);
        // -1 is not a valid answer, so 0 here can only be the server's answer that nothing was
        // paid.
        long paid = -1;
        NetworkManager.instance.PaymentWelcomeReward(answer => paid = answer);
        Frames();
        Assert.Equal(0, paid);
        Assert.Equal(coin, user.Coin);

        GameManager.instance.ShowNoticeBar("Server maintenance at noon");
        Frames();
        Assert.Equal("Server maintenance at noon", Field<Text>(GameManager.instance, "noticeText").text);
        Assert.True(Field<GameObject>(GameManager.instance, "noticeBar").activeSelf);
    }

    [Fact]
    public void VersionInactivityRateUsAndConnectionLostPopups()
    {
        var user = StartAndSignIn(server);
        bool later = false;
        UIManager.instance.OpenPopup<UIPopup_UpdateVersion>(new Action(() => later = true));
        Frames();
        Tap("UIManager/UIPopup_UpdateVersion/Dialog/Btn_NO");
        Frames();
        Assert.True(later);
        Assert.Null(UIManager.instance.GetPopupInst<UIPopup_UpdateVersion>());

        UIManager.instance.OpenPopup<UIPopup_Inactivity>();
        Frames();
        Tap("UIManager/UIPopup_Inactivity/Dialog/GameObject/OKButton");
        Frames();
        Assert.Null(UIManager.instance.GetPopupInst<UIPopup_Inactivity>());

        bool agreed = false;
        UIPopup_GDPR.Create(() => agreed = true);
        Frames();
        // With no box ticked, the button must not call the agreement back.
        Tap("UIManager/UIPopup_GDPR/button"); // nothing ticked: the button does nothing
        Frames();
        Assert.False(agreed);
        Tap("UIManager/UIPopup_GDPR/toggles0");
        Frames();
        Tap("UIManager/UIPopup_GDPR/button");
        Frames();
        Assert.True(agreed);
        Assert.Null(UIManager.instance.GetPopupInst<UIPopup_GDPR>());

        UIManager.instance.OpenPopup<UIPopup_Rateus>().OnRateNew();
        Frames();
        Assert.True(user.RatedUs);

        // The server is made unreachable before the disconnect so the reconnect fails and the
        // popup shows.
        server.Unreachable = true;
        PhotonNetwork.Disconnect();
        Until(() => UnityEngine.Object.FindObjectOfType<UIPopup_ConnectFailed>() != null);
        server.Unreachable = false;
        // Once the server is reachable again, the popup goes away and the user is back online.
        Until(() => UnityEngine.Object.FindObjectOfType<UIPopup_ConnectFailed>() == null && user.Online);
    }

    /// <summary>Starts as the Player does, with a setting of the server stand-in given as the program starts.</summary>
    private void StartWith(string setting, string value)
    {
        // The setting is read as the program starts; finally removes it so it reaches no other
        // test.
        Environment.SetEnvironmentVariable(setting, value);
        // A fresh server is made so the setting applies to it and not to the one from the
        // constructor.
        try { PlayerRun.Start(server = new GameServer.GameServer()); }
        finally { Environment.SetEnvironmentVariable(setting, null); }
    }

    [Fact]
    public void MaintenanceAtSignInShowsTheMaintenancePopup()
    {
        StartWith("GAMESERVER_MAINTENANCE", "1");
        Until(() => UIManager.instance != null && UIManager.instance.GetPopupInst<UIPopup_Maintenance>() != null);
        Assert.DoesNotContain(server.Users, u => u.Online);
    }

    [Fact]
    public void AnUnreachableServerShowsTheConnectionLostPopupAtTheStart()
    {
        StartWith("GAMESERVER_UNREACHABLE", "1");
        Until(() => UnityEngine.Object.FindObjectOfType<UIPopup_ConnectFailed>() != null);
        Assert.DoesNotContain(server.Users, u => u.Online);
    }

    [Fact]
    public void AClientOlderThanTheLatestVersionIsOfferedTheUpdateAtSignIn()
    {
        // One above this client's code, so the client counts as old.
        StartWith("GAMESERVER_LATEST_VERSION", (CurrentBundleVersion.Code + 1).ToString());
        Until(() => UIManager.instance != null && UIManager.instance.GetPopupInst<UIPopup_UpdateVersion>() != null);
        Tap("UIManager/UIPopup_UpdateVersion/Dialog/Btn_NO"); // later: the game goes on to the lobby
        Until(() => GameManager.instance != null && GameManager.instance.CurrentState == GameManager.GameState.LOBBY);
    }

    [Fact]
    public void SpecialBonusIsCollectedOnceAndTheHighLimitRoomStaysLocked()
    {
        var user = StartAndSignIn(server);
        long coin = user.Coin, bonus = UserInfoManager.SpecialBonus.Coin;
        Assert.True(UserInfoManager.SpecialBonus.IsAvailable);
        SpecialBonus.instance.OnSpecialBonusCollect();
        Frames();
        Assert.Equal(coin + bonus, user.Coin);
        Assert.Equal(user.Coin, UserInfoManager.Point.Coin);
        Assert.False(UserInfoManager.SpecialBonus.IsAvailable);
        // The bonus was just collected, so this call sends nothing.
        SpecialBonus.instance.OnSpecialBonusCollect(); // too early: nothing is sent
        Frames(60);
        Assert.Equal(coin + bonus, user.Coin);
        // The timer shows the time left, not the placeholder.
        Assert.NotEqual("- : - : -", SpecialBonus.instance.SpecialBonusTimerText.text);

        // Below the level the lobby answer asks, the room shows its lock and a click leaves the user in the normal lobby.
        Assert.True(GameManager.instance.highlimitroom.roomLock.gameObject.activeSelf);
        GameManager.instance.highlimitroom.OnHighlimitroomClick();
        Frames();
        Assert.False(UserInfoManager.instance.IsHighLimit);
    }

    [Fact]
    public void PlayHistoryListsTheQuestionsAsked()
    {
        var user = StartAndSignIn(server);
        NetworkManager.instance.CreateQnA(1, "me@example.com", 0, "Where are my coins?", () => { });
        Frames();
        UIManager.instance.OpenPopup<UIPopup_FAQ>().OnClick_BtnHistory();
        Frames();
        Assert.NotNull(UIManager.instance.GetPopupInst<UIPopup_ViewHistory>());
        Assert.Equal("Where are my coins?", UserInfoManager.instance.QnATopicList.Single().QuestionMessage.Message);
        UIManager.instance.GetPopupInst<UIPopup_ViewHistory>().OnClick_BtnClose();
        Frames();
        // The array holds one null argument; passing null alone would be taken as no arguments.
        UIManager.instance.OpenPopup<UIPopup_ViewHistory_Detail>(new object[] { null }); // no topic: nothing to show
        Frames();
        // With no topic, reply stays off.
        Assert.False(Field<Button>(UIManager.instance.GetPopupInst<UIPopup_ViewHistory_Detail>(), "_btnReply").interactable);
    }

    [Fact]
    public void TheActionLogReachesTheServer()
    {
        var user = StartAndSignIn(server);
        GameManager.instance.OnSettingButton();
        Frames();
        // Waiting on the answer to a later request gives the server time to take the log sent
        // before it.
        NetworkManager.instance.GetSpecialBonusInfo(_ => { });
        Frames();
        // The action goes in the high byte and the category in the low byte; for example, action 3
        // and category 2 give 0x0302 = 770.
        int settingButton = ((short)ActionLog.ACTION.LOBBY_SETTING_BUTTON << 8) | (byte)ActionLog.CATEGORY.LOBBY; // as NetworkManager.Log packs it
        Assert.Contains(user.ActionLogs, log => log.type == settingButton);
        // Those logged before the connection ride on the Login request.
        Assert.Contains(user.ActionLogs, log => log.type == ((short)ActionLog.ACTION.INIT_CONNECTING << 8 | (byte)ActionLog.CATEGORY.INIT));
    }

    [Fact]
    public void ALoggedTextHoldingAQuoteReachesTheServerWhole()
    {
        var user = StartAndSignIn(server);
        GameManager.instance.OnMessageButton();
        Frames();
        // The quotes must come through unchanged in the log's Extra text.
        PlayerRun.Tap("UIManager/UIPopup_Chat/Dialog/ChatArea/TypingArea/InputField", "She said \"jackpot\" twice");
        Tap("UIManager/UIPopup_Chat/Dialog/ChatArea/TypingArea/Send");
        bool answered = false;
        NetworkManager.instance.GetSpecialBonusInfo(_ => answered = true);
        Until(() => answered);
        Assert.Contains(user.ActionLogs, log => log.Extra == "She said \"jackpot\" twice");
    }

    [Fact]
    public void AFaultInTheServerFailsTheRequestAndTheNextOnesGoOn()
    {
        StartAndSignIn(server);
        bool linked = false, answered = false;
        // The failing request gets no callback; the one after it must still be answered.
        NetworkManager.instance.UpdateFacebookUserInfo("not json", _ => linked = true); // the server stand-in fails to read it
        NetworkManager.instance.GetSpecialBonusInfo(_ => answered = true);
        Until(() => answered);
        Assert.False(linked);
    }
}
