using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static PlayerRun;

/// <summary>
/// From the program's start: the slot debug panel, the players in a slot room, big win and
/// level up, and the progressive jackpots, on the Player's scenes and the game server stand-in.
/// </summary>
public class SlotJobsTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public SlotJobsTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>The active object at path, or null; unlike GameObject.Find it never makes a placeholder's child.</summary>
    static GameObject Shown(string path)
    {
        string[] parts = path.Split('/');
        var found = SceneManager.GetActiveScene().GetRootGameObjects().Concat(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject))
            .FirstOrDefault(root => root.name == parts[0] && root.activeInHierarchy)?.transform;
        foreach (string part in parts.Skip(1))
        {
            if (found == null) return null;
            found = found.Cast<Transform>().FirstOrDefault(child => child.name == part && child.gameObject.activeInHierarchy);
        }
        return found?.gameObject;
    }

    /// <summary>The stops that put symbol on the top row of every reel, with no scatter on the rows.</summary>
    int[] StopsFor(int id, int symbol)
    {
        var machine = server.Slots.Single(slot => slot.Id == id);
        return Enumerable.Range(0, machine.ReelCount).Select(reel => Enumerable.Range(0, machine.Strips[reel].Length)
            .First(stop => machine.SymbolAt(reel, stop, 0) == symbol
                && Enumerable.Range(0, machine.RowCount).All(row => machine.SymbolAt(reel, stop, row) != machine.Scatter))).ToArray();
    }

    SlotCommon.SpinResponse Spin()
    {
        var before = BaseSlotManager.instance.SpinResult;
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult != before && BaseSlotManager.instance.SpinResult.ReelStop != null);
        return BaseSlotManager.instance.SpinResult;
    }

    [Fact]
    public void DebugPanelsTypedStopsAndSpinTypeGoWithTheNextSpin()
    {
        StartAndSignIn(server);
        EnterSlot(1);
        var machine = server.Slots.Single(slot => slot.Id == 1);
        int[] typed = { 3, 4, 5, 6, 7 };
        Tap("SlotUI/SlotDebug/QA");
        for (int reel = 0; reel < typed.Length; reel++) Tap("SlotUI/SlotDebug/Window/Index" + reel, typed[reel].ToString());
        Tap("SlotUI/SlotDebug/Window/Custom");
        Tap("SlotUI/SlotDebug/Window/Scatter");
        var answer = Spin();
        Assert.Equal(typed, answer.ReelStop);
        Assert.True(answer.ScatterCount >= 3);
        Until(() => Enumerable.Range(0, machine.ReelCount).All(reel =>
            machine.SymbolAt(reel, typed[reel], 0) == BaseSlotMachine.instance.reels[reel].symbols[machine.HiddenRows].GetCurrentIndex()));
    }

    [Fact]
    public void RoomShowsTheOtherPlayersTheirLikesAndCoinChanges()
    {
        StartAndSignIn(server);
        EnterSlot(1);
        string[] names = { "Mei", "Jun", "Lin" };
        Func<int, string, string> shown = (seat, part) => Shown("GameManager/Player" + seat + "/profile/UICommon_Profile(Clone)/" + part)?.GetComponent<Text>().text;
        Until(() => Enumerable.Range(1, 3).All(seat => shown(seat, "Name/Name/Mask/NameText") == names[seat - 1]));
        Assert.Equal("10.00M", shown(1, "Coin/CoinText"));
        // A like for Mei: she likes back, her like flying from her card to the player's profile; her card's like button then hides for the hour.
        var me = server.Users.Single(user => user.Id == UserInfoManager.LoginInfo.Id);
        var mei = server.Users.Single(user => user.Nickname == "Mei");
        Tap("GameManager/Player1/profile/UICommon_Profile(Clone)/Image/Profile_FriendBtn(Clone)");
        Until(() => Shown("GameManager/Player1/profile/UICommon_Profile(Clone)/Image/Profile_FriendBtn(Clone)/Profile_FriendLikeMove(Clone)") != null);
        Until(() => mei.Likes == 1 && me.Likes == 1 && Shown("GameManager/Player1/profile/UICommon_Profile(Clone)/Image/Profile_FriendBtn(Clone)") == null);
        Assert.Empty(StandIn.Exceptions);
        // The others spin along: their coin property changes and their cards show it.
        Until(() => Ready);
        long meiCoin = mei.Coin;
        Spin();
        Until(() => mei.Coin != meiCoin && shown(1, "Coin/CoinText") == (mei.Coin / 1000000f).ToString("0.00M"));
    }

    [Fact]
    public void BigWinIsShownAndLevelUpPaysItsReward()
    {
        StartAndSignIn(server);
        EnterSlot(1);
        var me = server.Users.Single(user => user.Id == UserInfoManager.LoginInfo.Id);
        me.Exp = me.ExpToNextLevel - 1;
        long coinBefore = me.Coin;
        BaseSlotManager.instance.SetDebug_StopIndexs(StopsFor(1, 8));
        var answer = Spin();
        // Five of symbol 8 on the top line pay 9 total bets: a big win, counted up in the big-win display.
        Assert.True(answer.TotalWin >= 8 * SlotBet.instance.TotalBet);
        Until(() => WinManager.instance.gameObject.activeSelf && WinManager.instance.NowShowBigWin());
        Until(() => Shown("WinManager/bigWinText")?.GetComponent<Text>().text == answer.TotalWin.ToString("##,##0"));
        // The level reached pays its reward in the level-up popup.
        var reward = answer.LevelupRewards.Single();
        Assert.Equal(2, reward.level);
        Until(() => Shown("UIManager/UIPopup_LevelUp/Dialog/Levelup/base/Star/Leveltxt")?.GetComponent<TMPro.TextMeshProUGUI>().text == "2");
        Until(() => Shown("UIManager/UIPopup_LevelUp/Item_Coin/LevelUp_item_coin/Cointxt")?.GetComponent<Text>().text == Util.ToNumber(reward.coin));
        Assert.Equal(coinBefore - SlotBet.instance.TotalBet + answer.TotalWin + reward.coin, answer.Coin);
    }

    [Fact]
    public void ProgressiveJackpotsShowTheServersPotsAndFollowItsEvents()
    {
        StartAndSignIn(server);
        EnterSlot(1);
        var slot = server.Slots.Single(s => s.Id == 1);
        long potBefore = slot.Pot;
        // A spin raises the pot; the server's SLOT_PROGRESSIVE event brings it to the machine's jackpots.
        Spin();
        Until(() => Ready && slot.Pot > potBefore && BaseSlotManager.instance.SpinResult.Progressive == slot.Pot);
        long[] pots = UserInfoManager.instance.GetMultiPot(SlotBet.instance.TotalBet, slot.Pot);
        Until(() => pots.Select(pot => Util.ToNumber(pot)).SequenceEqual(((FortuneIngotsSlotManager)BaseSlotManager.instance).JackpotText.Select(text => text.text)));
        // Back in the lobby, the machine's thumbnail counts up to the raised pot.
        GameManager.instance.BackToLobby();
        Until(() => GameManager.instance.CurrentState == GameManager.GameState.LOBBY && LobbyLogic.instance != null);
        Func<string> shown = () => Shown("Lobby/NormalScrollView/Content/SlotGames/SlotThumbnail1/Progressive/Jackpot_Progressive_SINGLE(Clone)/jackpot1/TextMeshPro Text")?.GetComponent<TMPro.TextMeshProUGUI>().text;
        Until(() => shown() == Util.ToNumber(slot.Pot, -1));
        // The pot rises while the user is in the lobby: the server's SLOT_PROGRESSIVE_INFO, sent with the lobby's next request, has the thumbnail count up to it (in 15 s, 450 frames).
        slot.Pot += 300;
        NetworkManager.instance.GetSpecialBonusInfo(_ => { });
        Until(() => shown() == Util.ToNumber(slot.Pot, -1), 600);
    }
}
