using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>The machines' own features (slots 1 to 10), asked for through their debug panels' spin types, from the program's start.</summary>
public class FeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public FeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>Whether the last free spin was played and the machine is back to its normal spins.</summary>
    static bool FreeSpinsOver
    {
        get { return BaseSlotManager.instance.SpinResult.PlayedFreeSpin > 0 && BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready; }
    }

    long ServerCoin { get { return server.Users.Single(user => user.Online).Coin; } }

    /// <summary>
    /// Plays out the free spins won by a spin with the debug panel's "Scatter" (1): returns that answer and the
    /// free spins' total won as the server answered them, after checking that as many were played as won (with those won in them) and the coins are the server's.
    /// </summary>
    (SlotCommon.SpinResponse trigger, long won) PlayFreeSpins(Action whileEntering = null, int spinType = 1)
    {
        var trigger = SpinWith(spinType);
        Assert.True(trigger.ScatterCount >= 3);
        if (whileEntering != null) whileEntering();
        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        var answers = new System.Collections.Generic.HashSet<SlotCommon.SpinResponse>();
        Until(() => { answers.Add(BaseSlotManager.instance.SpinResult); return FreeSpinsOver; });
        answers.Remove(trigger);
        // Three scatters in a free spin add free spins to the round.
        Assert.Equal(trigger.FreeSpin + answers.Sum(answer => answer.NewFreeSpin), answers.Count);
        Assert.Equal(ServerCoin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
        return (trigger, answers.Sum(answer => answer.TotalWin));
    }

    /// <summary>DragonBall's "Scatter": the free spins won on its nine reels, whose wins the machine totals as the server paid them.</summary>
    [Fact]
    public void DragonBallPlaysItsFreeSpins()
    {
        StartAndSignIn(server);
        EnterSlot(7);
        // The intro's panel of the 10 free spins won closes again.
        const string panel = "Slot7/DBFreeSpinManager/freeSpins2";
        var (trigger, won) = PlayFreeSpins(() => Until(() => GameObject.Find(panel) != null));
        Assert.Equal(won, BaseSlotManager.instance.GetFreeWins());
        Assert.Null(GameObject.Find(panel));
    }

    /// <summary>DragonBall's free spins hold reels 1, 5 and 9 on the scatter they lock: the server stops them there too.</summary>
    [Fact]
    public void DragonBallFreeSpinsStopOnTheLockedScatters()
    {
        StartAndSignIn(server);
        EnterSlot(7);
        SpinWith(1);
        Until(() => BaseSlotManager.instance.SpinResult.PlayedFreeSpin == 1);
        var machine = server.Slots.Single(slot => slot.Id == 7);
        Assert.All(new[] { 0, 4, 8 }, reel =>
        {
            Assert.Equal(256, BaseSlotMachine.instance.reels[reel].symbols[0].GetCurrentIndex());
            Assert.Equal(machine.Scatter, machine.SymbolAt(reel, BaseSlotManager.instance.SpinResult.ReelStop[reel], 0));
        });
    }

    /// <summary>
    /// CutieCat's "Scatter": its popup offers three choices of free spins; the chosen one is sent to the
    /// server, whose answer sets the free spins played, and the round's wins are totalled as the server paid them.
    /// </summary>
    [Fact]
    public void CutieCatPlaysTheFreeSpinsChosenInItsPopup()
    {
        StartAndSignIn(server);
        EnterSlot(9);
        var (trigger, won) = PlayFreeSpins(() =>
        {
            Until(() => GameObject.Find("Slot9/CutieCatPopupManager/IntroPopup0") != null);
            CutieCatPopupManager.a.SelectedPopup((int)CutieCatPopupManager.PopupType.SELECT_SPIN_12);
            Until(() => BaseSlotManager.instance.IsFreeSpinMode);
            Assert.Equal(CutieCatPopupManager.a.GetFreeSpins(), BaseSlotManager.instance.SpinResult.FreeSpin);
        });
        Assert.Equal(won, BaseSlotManager.instance.GetFreeWins());
    }

    /// <summary>
    /// FortuneIngots' "Jackpot7" (4): seven jackpot symbols pay the third of its five jackpots as it is shown; the
    /// jackpot overlay shows the win and count, the seven symbols' panel is lit, and the win is paid into the coins.
    /// </summary>
    [Fact]
    public void FortuneIngotsPaysTheJackpotOfItsSymbolsCount()
    {
        StartAndSignIn(server);
        EnterSlot(1);
        long shown = UserInfoManager.instance.GetMultiPot(SlotBet.instance.TotalBet, server.Slots[0].Pot)[2];
        long coinBefore = UserInfoManager.Point.Coin;
        var answer = SpinWith(4);
        Assert.Equal((7, shown), (answer.JackpotCount, answer.JackpotWin));
        Until(() => GameObject.Find("Slot1/JackpotManager/MultipotUI") != null);
        Assert.Equal(answer.JackpotWin.ToString("#,0"), GameObject.Find("Slot1/JackpotManager/multipotUIText").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal("7 JACKPOT", GameObject.Find("Slot1/JackpotManager/multipotUINumText").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.NotNull(GameObject.Find("Slot1/FortuneIngotsJackpotManager/JackpotWin2"));
        Until(() => Ready);
        Assert.Equal(coinBefore - SlotBet.instance.TotalBet + answer.TotalWin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// DragonBall's "Jackpot8" (6): eight jackpot symbols pay the fourth of its five jackpots as it is shown; its
    /// popup of eight and win panel open with the win's text, and the win is paid into the coins.
    /// </summary>
    [Fact]
    public void DragonBallPaysTheJackpotOfItsSymbolsCount()
    {
        StartAndSignIn(server);
        EnterSlot(7);
        long shown = UserInfoManager.instance.GetMultiPot(SlotBet.instance.TotalBet, server.Slots[6].Pot)[3];
        long coinBefore = UserInfoManager.Point.Coin;
        var answer = SpinWith(6);
        Assert.Equal((8, shown), (answer.JackpotCount, answer.JackpotWin));
        Until(() => GameObject.Find("Slot7/DBJackpotManager/JackpotWinText") != null);
        Assert.NotNull(GameObject.Find("Slot7/DBJackpotManager/Jackpot8"));
        Assert.NotNull(GameObject.Find("Slot7/DBJackpotManager/JackpotWin3"));
        Assert.Equal(answer.JackpotWin.ToString("#,0"), GameObject.Find("Slot7/DBJackpotManager/JackpotWinText").GetComponent<TMPro.TextMeshPro>().text);
        Until(() => Ready);
        Assert.Equal(coinBefore - SlotBet.instance.TotalBet + answer.TotalWin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// DragonBall's "Respin" (8): the answer holds the reels its overlay marks, and the machine spins again on its own,
    /// with those reels kept; the coins end as the server's.
    /// </summary>
    [Fact]
    public void DragonBallRespinsKeepingTheHeldReels()
    {
        StartAndSignIn(server);
        EnterSlot(7);
        var won = SpinWith(8);
        Assert.Equal(1, won.Respin);
        int[] held = Enumerable.Range(0, 9).Where(reel => won.Overlay[0, reel] != 0).ToArray();
        Assert.Contains(0, held);
        Until(() => BaseSlotManager.instance.SpinResult != won && Ready);
        var again = BaseSlotManager.instance.SpinResult;
        Assert.Equal(0, again.Respin);
        Assert.Equal(held.Select(reel => won.ReelStop[reel]), held.Select(reel => again.ReelStop[reel]));
        Assert.Equal(again.Coin, ServerCoin);
        Assert.Equal(again.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// MonkeyKing's "Scatter" (3, a plain code): three scatters (its symbol 200) open its bonus choice; the 5x choice is sent
    /// to the server, whose answer sets the free spins played, and the round's wins are totalled as the server paid them.
    /// </summary>
    [Fact]
    public void MonkeyKingPlaysTheFreeSpinsOfItsBonusChoice()
    {
        StartAndSignIn(server);
        EnterSlot(3);
        var (trigger, won) = PlayFreeSpins(() =>
        {
            Until(() => GameObject.Find("Slot3/MonkeyKingBonusSelectManager") != null);
            GameObject.Find("Slot3/MonkeyKingBonusSelectManager").GetComponent<MonkeyKingBonusSelectManager>().SetBonus(5);
            Until(() => BaseSlotManager.instance.IsFreeSpinMode);
            Assert.Equal(Singleton<MonkeyKingFreeSpinManager>.instance.GetFreeSpins(), BaseSlotManager.instance.SpinResult.FreeSpin);
        }, 3);
        Assert.Equal(won, BaseSlotManager.instance.GetFreeWins());
    }

    /// <summary>LionDancing's "Scatter" (1): the free spins won played out, their wins totalled as the server paid them.</summary>
    [Fact]
    public void LionDancingPlaysItsFreeSpins()
    {
        StartAndSignIn(server);
        EnterSlot(4);
        var (trigger, won) = PlayFreeSpins();
        Assert.Equal(won, BaseSlotManager.instance.GetFreeWins());
    }
}
