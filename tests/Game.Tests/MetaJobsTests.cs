using System;
using System.Linq;
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerRun;
using Object = UnityEngine.Object;

/// <summary>
/// The shop, piggy bank, bankrupt offer, bonus wheel, inbox, profile, friends and chat, from the program's start as
/// the Player joins it: the scenes, the server stand-in, the consent taps, then each opened by the method its button calls.
/// </summary>
public class MetaJobsTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public MetaJobsTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    static T Popup<T>() where T : UIPopup { return UIManager.instance.GetPopupInst<T>(); }

    static GameObject Find(string path)
    {
        var go = GameObject.Find(path);
        Assert.True(go != null, "no active object " + path);
        return go;
    }

    static string TextOf(string path) { return Find(path).GetComponents<Text>().Single().text; }

    static T Ask<T>(Action<Action<T>> request) where T : class
    {
        T answer = null;
        request(value => answer = value);
        Until(() => answer != null);
        return answer;
    }

    static void Run(int frames) { StandIn.Step(frames); }

    // ---- shop

    [Fact]
    public void ShopShowsTheProductsAndABuyIsAnsweredUnpaid()
    {
        var user = StartAndSignIn(server);
        long coin = user.Coin;
        GameManager.instance.ShowBuyDialog();
        Until(() => Popup<UIPopup_Buy>() != null);
        Run(90);
        Assert.Equal("US$0.99", TextOf("UIManager/UIPopup_Buy/bg/item0/m_priceText"));
        Assert.Equal("US$4.99", TextOf("UIManager/UIPopup_Buy/bg/item1/m_priceText"));
        Assert.Equal("20%", TextOf("UIManager/UIPopup_Buy/bg/item1/extra/m_extraText"));
        Assert.Equal("6,000,000", TextOf("UIManager/UIPopup_Buy/bg/item1/m_coinsText"));

        Popup<UIPopup_Buy>().OnClick(1);
        string failure = null;
        InAppPurchaseManager.instance.Buy("coin_2", response => failure = "paid", reason => failure = reason);
        Until(() => failure != null);
        Run(30);

        Assert.Equal("PaymentDeclined", failure);
        Assert.Equal(coin, user.Coin);
        Assert.Equal(coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ShopBonusIsCollectedOnce()
    {
        var user = StartAndSignIn(server);
        long coin = user.Coin;
        GameManager.instance.ShowBuyDialog();
        Until(() => Popup<UIPopup_Buy>() != null && UserInfoManager.instance.shopBonus != null);
        long bonus = UserInfoManager.instance.shopBonus.Coin;
        Popup<UIPopup_Buy>().OnCollectBonus();
        Until(() => !UserInfoManager.instance.shopBonus.IsAvailable);
        Run(30);

        Assert.Equal(coin + bonus, user.Coin);
        Assert.Equal(user.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SaleButtonOpensTheSaleOfferWhoseBuyIsAnsweredUnpaid()
    {
        var user = StartAndSignIn(server);
        long coin = user.Coin;
        Profile.instance.OnSaleButton();
        Until(() => Popup<UIPopup_Special>() != null);
        Run(30);
        Assert.Equal(new[] { "8,000,000", "US$9.99", "US$4.99" }, new[] { "Coin", "OldPrice", "Btn_Buy/Text" }.Select(part => TextOf("UIManager/UIPopup_Special/Dialog/" + part)));
        Assert.True(Find("UIManager/UIPopup_Special/Dialog/Btn_Buy").GetComponent<Button>().interactable);
        Tap("UIManager/UIPopup_Special/Dialog/Btn_Buy");
        Run(30);
        Assert.NotNull(Popup<UIPopup_Special>());
        Assert.Equal(coin, user.Coin);
        Assert.Equal(coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    // ---- piggy bank

    [Fact]
    public void PiggyBankShowsItsSavingsBreaksForFreeAndItsOfferIsAnsweredUnpaid()
    {
        var user = StartAndSignIn(server);
        long coin = user.Coin;
        GameManager.instance.ShowPiggybank();
        Until(() => Popup<UIPopup_Piggybank>() != null);
        Assert.Equal("BREAK NOW FOR FREE", TextOf("UIManager/UIPopup_Piggybank/Dialog/useButton/Text"));
        // An empty bank does not break.
        Tap("UIManager/UIPopup_Piggybank/Dialog/useButton");
        Run(30);
        Assert.Equal(coin, user.Coin);
        Tap("UIManager/UIPopup_Piggybank/Dialog/CloseButton");
        Until(() => Popup<UIPopup_Piggybank>() == null);

        // Spins fill it.
        user.PiggyBalance = 200000;
        Ask<object>(done => NetworkManager.instance.GetPiggyBankInfo(ok => done(ok)));
        GameManager.instance.ShowPiggybank();
        Until(() => Popup<UIPopup_Piggybank>() != null);
        Assert.Equal("200,000 + 100% Extra", TextOf("UIManager/UIPopup_Piggybank/Dialog/Bg/Text/txt2/Text_saved2"));
        long saved = UserInfoManager.Piggy.BonusBalance;
        Tap("UIManager/UIPopup_Piggybank/Dialog/useButton");
        // The open animation's end pays out: the coins shown become the server's, the popup closes and the gold bank's offer opens.
        Until(() => Popup<UIPopup_Piggybank>() == null);
        Assert.Equal(0, UserInfoManager.Piggy.Balance);
        Assert.Equal(coin + saved, user.Coin);
        Assert.Equal(user.Coin, UserInfoManager.Point.Coin);

        // The gold bank it offers goes to billing.
        Until(() => Popup<UIPopup_Piggybanksubs>() != null);
        Tap("UIManager/UIPopup_Piggybanksubs/Dialog/BuyButton");
        Run(30);
        Assert.NotNull(Popup<UIPopup_Piggybanksubs>());
        Assert.Equal(coin + saved, user.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    // ---- bankrupt

    [Fact]
    public void BankruptOfferGrantsCoinsOnlyToABankruptPlayer()
    {
        var user = StartAndSignIn(server);
        long coin = user.Coin;
        GameManager.instance.ShowBankrupt();
        Until(() => Popup<UIPopup_Bankrupt>() != null);
        Assert.Equal("10 SPINS OF 50,000", TextOf("UIManager/UIPopup_Bankrupt/Dialog/Btn_FreeSpin/Text"));
        // Not bankrupt: refused, nothing granted.
        Tap("UIManager/UIPopup_Bankrupt/Dialog/Btn_WatchAd");
        Until(() => Popup<UIPopup_Bankrupt>() == null);
        Assert.Equal(coin, user.Coin);
        Assert.Equal(coin, UserInfoManager.Point.Coin);

        user.Coin = 0;
        GameManager.instance.ShowBankrupt();
        Until(() => Popup<UIPopup_Bankrupt>() != null);
        Tap("UIManager/UIPopup_Bankrupt/Dialog/Btn_WatchAd");
        Until(() => Popup<UIPopup_Bankrupt>() == null);
        Assert.True(user.Coin > 0);
        Assert.Equal(user.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void BankruptFreeSpinsAreRefusedToAPlayerWithCoins()
    {
        var user = StartAndSignIn(server);
        EnterSlot(5);
        long coin = user.Coin;
        GameManager.instance.ShowBankrupt();
        Until(() => Popup<UIPopup_Bankrupt>() != null);
        Tap("UIManager/UIPopup_Bankrupt/Dialog/Btn_FreeSpin");
        Until(() => Popup<UIPopup_Bankrupt>() == null);
        Run(100);
        Assert.False(BaseSlotManager.instance.IsBankruptMode);
        Assert.Equal(coin, user.Coin);
        Assert.Equal(coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void BankruptFreeSpinsPlayOutInASlotAndTheirWinningsAreShown()
    {
        var user = StartAndSignIn(server);
        // Panda, entered from its lobby thumbnail (which first downloads its bundle).
        LobbyLogic.instance.Thumbnails.Single(thumbnail => thumbnail.GetInfo.Id == 5).ImageButton.onClick.Invoke();
        Until(() => AssetBundleManager.instance.IsCachedAsset("slot005", 0) && !LobbyLogic.instance.Thumbnails.Single(t => t.GetInfo.Id == 5).Download.activeSelf);
        GameManager.instance.EnterSlotScene(5);
        Until(() => GameManager.instance.CurrentState == GameManager.GameState.SLOT && BaseSlotManager.instance != null
            && BaseSlotManager.instance.GetState() == (int)BaseSlotManager.GameState.READY);

        // Stops that put symbol 3 on the top row of every reel: a win, and no feature.
        var machine = server.Slots.Single(slot => slot.Id == 5);
        BaseSlotManager.instance.SetDebug_StopIndexs(machine.Strips.Select(strip => (Array.IndexOf(strip, 3) + strip.Length - 1) % strip.Length).ToArray());

        user.Coin = 0;
        GameManager.instance.ShowBankrupt();
        Until(() => Popup<UIPopup_Bankrupt>() != null);
        Tap("UIManager/UIPopup_Bankrupt/Dialog/Btn_FreeSpin");
        Until(() => BaseSlotManager.instance.IsBankruptMode);
        Until(() => Popup<UIPopup_BankruptResult>() != null);

        Assert.Equal(0, user.BankruptSpins);
        Assert.True(user.BankruptAccCoin > 0);
        Assert.Equal(user.BankruptAccCoin, user.Coin);
        Assert.Equal(user.BankruptAccCoin.ToString("#,0"), TextOf("UIManager/UIPopup_BankruptResult/Dialog/Coin"));
        Tap("UIManager/UIPopup_BankruptResult/Dialog/Btn_OK");
        Until(() => Popup<UIPopup_BankruptResult>() == null);
        Assert.False(BaseSlotManager.instance.IsBankruptMode);
        Assert.Empty(StandIn.Exceptions);
    }

    // ---- daily bonus wheel

    [Fact]
    public void DailyBonusWheelSpinsOnceADay()
    {
        PlayerRun.Start(server);
        SignIn(false);
        Until(() => Popup<UIPopup_DailyBonusWheel>() != null);
        var user = server.Users.Single(u => u.Online);
        long coin = user.Coin;
        Assert.Equal("120,000", TextOf("UIManager/UIPopup_DailyBonusWheel/Dialog/BonusWheel/images/Text/Number12"));
        var prices = Enumerable.Range(1, 12).Select(i => TextOf("UIManager/UIPopup_DailyBonusWheel/Dialog/BonusWheel/images/Text/Number" + i)).ToArray();
        Until(() => Popup<UIPopup_DailyBonusWheel>() == null);
        long win = user.Coin - coin;
        Assert.Contains(Util.ToNumber(win), prices);
        Assert.Equal(user.Coin, UserInfoManager.Point.Coin);

        // A second spin the same day is refused: the wheel closes and pays nothing.
        UIManager.instance.OpenPopup<UIPopup_DailyBonusWheel>();
        Until(() => Popup<UIPopup_DailyBonusWheel>() == null);
        Assert.Equal(coin + win, user.Coin);
        Assert.Equal(user.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    // ---- inbox

    [Fact]
    public void InboxListsTheMailsAndAMailIsCollectedOnce()
    {
        var user = StartAndSignIn(server);
        long coin = user.Coin;
        // Opening the inbox asks for the mail list and shows it, a row a mail; the coin mail's row opens its collect.
        UIManager.instance.OpenPopup<UIPopup_Inbox>();
        Until(() => Object.FindObjectOfType<Item_Inbox>() != null);
        Assert.Equal("Welcome!", TextOf("UIManager/UIPopup_Inbox/_scrollView/Viewport/Content/item_0/_txtText"));
        var mail = UserInfoManager.instance.UserMailList.First();
        Object.FindObjectOfType<Item_Inbox>().OnClick_BtnItem();
        Assert.Equal("Welcome!", TextOf("UIManager/UIPopup_InboxCollect/txtContent"));
        Popup<UIPopup_InboxCollect>().OnClick_BtnCollect();
        Until(() => Popup<UIPopup_InboxCollect>() == null);
        Assert.Equal(coin + mail.Data, user.Coin);
        Assert.Equal(user.Coin, UserInfoManager.Point.Coin);
        // Collected, the mail is deleted: the inbox shows the other mail only.
        Until(() => user.Mails.Count == 1 && UserInfoManager.instance.UserMailList.Count == 1);
        Assert.Single(Object.FindObjectsOfType<Item_Inbox>());

        // Collecting it again is refused and pays nothing.
        UIManager.instance.OpenPopup<UIPopup_InboxCollect>(mail, (Action)(() => { }));
        Popup<UIPopup_InboxCollect>().OnClick_BtnCollect();
        Until(() => Popup<UIPopup_OneBtn>() != null);
        Assert.Equal(coin + mail.Data, user.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void InboxShowsATextMailBesideTheCoinMail()
    {
        StartAndSignIn(server);
        UIManager.instance.OpenPopup<UIPopup_Inbox>();
        Until(() => Object.FindObjectsOfType<Item_Inbox>().Length == 2);
        var row = Object.FindObjectsOfType<Item_Inbox>().Single(item => item.GetComponentsInChildren<Text>().Single().text != "Welcome!");
        row.OnClick_BtnItem();
        Until(() => Popup<UIPopup_InboxText>() != null);
        Assert.Equal(row.GetComponentsInChildren<Text>().Single().text, TextOf("UIManager/UIPopup_InboxText/txtContent"));
        Assert.Empty(StandIn.Exceptions);
    }

    // ---- profile

    [Fact]
    public void ProfilePictureAndNameAreEditedAndAnUnreadableAgeKeepsTheOldOne()
    {
        var user = StartAndSignIn(server);
        GameManager.instance.OnProfileClicked();
        Until(() => Popup<UIPopup_Profile>() != null);
        Run(10);
        Assert.Equal(user.Nickname, TextOf("UIManager/UIPopup_Profile/Dialog/Profile/Profile/UICommon_Profile(Clone)/Name/Name/Mask/NameText"));
        Tap("UIManager/UIPopup_Profile/Dialog/EditButton");
        Until(() => Popup<UIPopup_ProfileEdit>() != null);
        Popup<UIPopup_ProfileEdit>().OpenSelectPictureDialog();
        Tap("UIManager/UIPopup_ProfileSelectPicture/Dialog/ScrollRect/Viewport/Content/item_0/Image3");
        Tap("UIManager/UIPopup_ProfileSelectPicture/Dialog/CloseButton");
        Run(30);
        Assert.Equal(2, user.Picture);
        Assert.Equal(2, UserInfoManager.Profile.Picture);
        Tap("UIManager/UIPopup_ProfileEdit/Dialog/InputName", "Tester");
        Tap("UIManager/UIPopup_ProfileEdit/Dialog/InputAge", "abc");
        Popup<UIPopup_ProfileEdit>().ClosePopup();
        Run(30);

        Assert.Equal("Tester", user.Nickname);
        Assert.Equal(0, user.Age);
        Assert.Equal("Tester", TextOf("UIManager/UIPopup_Profile/Dialog/Profile/Profile/UICommon_Profile(Clone)/Name/Name/Mask/NameText"));
        Assert.Empty(StandIn.Exceptions);
    }

    // ---- friends

    [Fact]
    public void FriendsAreListedAddedAcceptedAndRemoved()
    {
        var user = StartAndSignIn(server);
        var lobby = Object.FindObjectOfType<LobbyLogic>();
        // No friends yet: the friends tab shows no one, and the friend text instead.
        lobby.OnViewFriend();
        Run(30);
        Assert.Null(GameObject.Find("Lobby/FriendScrollView/Content/item_0"));
        Assert.True(lobby.txtFriend.activeSelf);
        lobby.OnViewAllPlayer();
        Run(30);
        Assert.Equal("Mei", TextOf("Lobby/FriendScrollView/Content/item_0/UICommon_Profile1/Name/Name/Mask/NameText"));

        // Mei online in another room: her picture in the list offers to play together.
        var mei = server.Users.Single(u => u.Nickname == "Mei");
        mei.Online = true;
        lobby.OnPlayerImageButton(Ask<PlayerProfile>(done => NetworkManager.instance.GetPlayerProfile(mei.Id, done)));
        Find("UIManager/UIPopup_Profile/Dialog/FriendOption/PlayTogether/PlayTogetherButton");
        Popup<UIPopup_Profile>().ClosePopup();
        Until(() => Popup<UIPopup_Profile>() == null);
        // Met in a slot room, her picture opens the profile with the friend buttons.
        UIManager.instance.OpenPopup<UIPopup_Profile>(Ask<PlayerProfile>(done => NetworkManager.instance.GetPlayerProfile(mei.Id, done)), true);
        Tap("UIManager/UIPopup_Profile/Dialog/FriendOption/MyFriend (Not Invite Me)/AddFriendButton");
        Run(30);
        Assert.Contains(mei.Id, user.SentRequests);

        // Requests received in the lobby: one declined, one accepted.
        var lin = server.Users.Single(u => u.Nickname == "Lin");
        lin.SentRequests.Add(user.Id);
        lobby.OnCancelFriendButton(Ask<PlayerProfile>(done => NetworkManager.instance.GetPlayerProfile(lin.Id, done)));
        Run(30);
        Assert.DoesNotContain(user.Id, lin.SentRequests);
        Assert.DoesNotContain(lin.Id, user.Friends);

        var jun = server.Users.Single(u => u.Nickname == "Jun");
        jun.SentRequests.Add(user.Id);
        lobby.OnAcceptFriendButton(Ask<PlayerProfile>(done => NetworkManager.instance.GetPlayerProfile(jun.Id, done)));
        Run(30);
        Assert.Contains(jun.Id, user.Friends);
        Assert.Contains(user.Id, jun.Friends);

        lobby.OnViewFriend();
        Run(30);
        Assert.Contains("Jun", UserInfoManager.Friends.Select(f => f.Nickname));
        // The friends tab lists the friend and the player asked.
        Assert.Equal(new[] { "Mei", "Jun" }, new[] { 1, 2 }.Select(i => TextOf("Lobby/FriendScrollView/Content/item_0/UICommon_Profile" + i + "/Name/Name/Mask/NameText")));

        lobby.OnRemoveButtonClicked(Ask<PlayerProfile>(done => NetworkManager.instance.GetPlayerProfile(jun.Id, done)));
        Run(30);
        Assert.DoesNotContain(jun.Id, user.Friends);
        Assert.DoesNotContain("Jun", UserInfoManager.Friends.Select(f => f.Nickname));
        Assert.Empty(StandIn.Exceptions);

        // Mei playing slot 5 in her room: playing together enters that slot, for her room.
        Popup<UIPopup_Profile>().ClosePopup();
        Until(() => Popup<UIPopup_Profile>() == null);
        Download(5);
        var playing = Ask<PlayerProfile>(done => NetworkManager.instance.GetPlayerProfile(mei.Id, done));
        playing.CurrentPlayingSlotUuid = server.Slots.Single(slot => slot.Id == 5).Uuid;
        playing.CurrentRoomId = "room-of-mei";
        lobby.OnPlayerImageButton(playing);
        Tap("UIManager/UIPopup_Profile/Dialog/FriendOption/PlayTogether/PlayTogetherButton");
        Assert.Equal((5, "room-of-mei"), (UserInfoManager.instance.CurrentSlotIndex, UserInfoManager.instance.DestinationRoomId));
    }

    /// <summary>Opens another player's profile as met in a slot room, the friend buttons shown.</summary>
    void OpenProfile(GameServer.User other)
    {
        UIManager.instance.OpenPopup<UIPopup_Profile>(Ask<PlayerProfile>(done => NetworkManager.instance.GetPlayerProfile(other.Id, done)), true);
        Run(10);
    }

    [Fact]
    public void ALikeHoldsForTheHourWhenTheProfileReopens()
    {
        StartAndSignIn(server);
        var mei = server.Users.Single(u => u.Nickname == "Mei");
        mei.Online = true;
        const string like = "UIManager/UIPopup_Profile/Dialog/FriendOption/MyFriend (Not Invite Me)/LikeButton";
        OpenProfile(mei);
        Tap(like);
        Until(() => mei.Likes == 1);
        Popup<UIPopup_Profile>().ClosePopup();
        Until(() => Popup<UIPopup_Profile>() == null);
        OpenProfile(mei);
        Assert.False(Find(like).GetComponent<Button>().interactable);
        Assert.Equal("1", TextOf("UIManager/UIPopup_Profile/Dialog/DetailInfo/Likes/Text"));
    }

    [Fact]
    public void ASeatedPlayerAsksToBeFriendsAndRemoveDropsARequestSent()
    {
        var user = StartAndSignIn(server);
        EnterSlot(1);
        // The room's last player has asked: his profile offers Accept.
        var lin = server.Users.Single(u => u.Nickname == "Lin");
        OpenProfile(lin);
        Tap("UIManager/UIPopup_Profile/Dialog/FriendOption/MyFriend (Invited)/AcceptButton");
        Until(() => user.Friends.Contains(lin.Id));
        Popup<UIPopup_Profile>().ClosePopup();
        Until(() => Popup<UIPopup_Profile>() == null);
        // A request sent, then removed: reopened, the profile offers Add again.
        var mei = server.Users.Single(u => u.Nickname == "Mei");
        OpenProfile(mei);
        Tap("UIManager/UIPopup_Profile/Dialog/FriendOption/MyFriend (Not Invite Me)/AddFriendButton");
        Run(30);
        Tap("UIManager/UIPopup_Profile/Dialog/FriendOption/MyFriend (Invite)/RemoveButton");
        Run(30);
        Popup<UIPopup_Profile>().ClosePopup();
        Until(() => Popup<UIPopup_Profile>() == null);
        OpenProfile(mei);
        Find("UIManager/UIPopup_Profile/Dialog/FriendOption/MyFriend (Not Invite Me)/AddFriendButton");
        Assert.Empty(StandIn.Exceptions);
    }

    // ---- chat

    [Fact]
    public void ChatSendsALineAndIgnoresABlankOne()
    {
        PlayerRun.Start(server);
        SignIn(false);
        Until(() => Popup<UIPopup_DailyBonusWheel>() != null);
        // The server's notice at sign-in comes on the notice channel and shows in the notice bar.
        Assert.Contains(UserInfoManager.Profile.Nickname, TextOf("GameManager/NoticeBar/Text"));
        GameManager.instance.OnMessageButton();
        Until(() => Popup<UIPopup_Chat>() != null);
        // The window's channel, read as its rows read it.
        Func<int> count = () => Enumerable.Range(0, 1000).First(i => UIPopup_Chat.GetCurrentChannelMessage(i) == null);
        int before = count();

        Tap("UIManager/UIPopup_Chat/Dialog/ChatArea/TypingArea/InputField", "   ");
        Tap("UIManager/UIPopup_Chat/Dialog/ChatArea/TypingArea/Send");
        PlayerRun.Tap("UIManager/UIPopup_Chat/Dialog/ChatArea/TypingArea/InputField", "hello all");
        PlayerRun.Tap("UIManager/UIPopup_Chat/Dialog/ChatArea/TypingArea/Send");

        // The blank line is not sent; the other goes to the chat service and comes back from it.
        Assert.Equal(before, count());
        Run(30);
        Assert.Equal(before + 1, count());
        var line = UIPopup_Chat.GetCurrentChannelMessage(before).Content;
        Assert.Equal("hello all", line.text_message);
        Assert.Equal(UserInfoManager.Profile.Nickname, line.nickname);
        // The window's row for it shows who wrote it and what.
        var row = Popup<UIPopup_Chat>().GetComponentsInChildren<Item_Chat>().Single(item => item.Index == before);
        Assert.Equal(new[] { line.nickname, "hello all" }, row.GetComponentsInChildren<Text>().Select(text => text.text));
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// A private chat, started as a friend's chat button starts it, opens on its own channel: none of the room's lines, then its own;
    /// the room's chat opened again shows the room's lines.
    /// </summary>
    [Fact]
    public void APrivateChatShowsOnlyItsOwnChannel()
    {
        StartAndSignIn(server);
        Func<string[]> rows = () => Popup<UIPopup_Chat>().GetComponentsInChildren<Item_Chat>().Select(row => row.GetComponentsInChildren<Text>()[1].text).ToArray();
        Action<string> say = text =>
        {
            Tap("UIManager/UIPopup_Chat/Dialog/ChatArea/TypingArea/InputField", text);
            Tap("UIManager/UIPopup_Chat/Dialog/ChatArea/TypingArea/Send");
            Until(() => rows().Contains(text));
            Tap("UIManager/UIPopup_Chat/Dialog/BtnClose");
            Until(() => Popup<UIPopup_Chat>() == null);
        };
        GameManager.instance.OnMessageButton();
        Until(() => Popup<UIPopup_Chat>() != null);
        say("Cats bring luck");
        META.Chat.ChatManager.instance.StartPrivateChat("FS1");
        Until(() => Popup<UIPopup_Chat>() != null);
        Assert.Empty(rows());
        say("Hi Mei");
        GameManager.instance.OnMessageButton();
        Until(() => Popup<UIPopup_Chat>() != null);
        Assert.Contains("Cats bring luck", rows());
        Assert.DoesNotContain("Hi Mei", rows());
    }
}
