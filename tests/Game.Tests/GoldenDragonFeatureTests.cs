using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>GoldenDragon's (slot 6) own features, asked for through its debug panel's spin types, from the program's start.</summary>
public class GoldenDragonFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public GoldenDragonFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    GameServer.SlotMachine Machine { get { return server.Slots.Single(slot => slot.Id == 6); } }

    /// <summary>
    /// "X5" (1): free spins won open the bonus slot, whose intro's animation event starts its two reels; they stop on the
    /// server's free spins and wild multiplier, the free spins are played out, each telling that multiplier, and the result shows their wins.
    /// </summary>
    [Fact]
    public void BonusSlotStopsOnTheFreeSpinsAndWildMultiplierThenPlaysThem()
    {
        StartAndSignIn(server);
        EnterSlot(6);
        var trigger = SpinWith<Slot6.SpinResponse>(1);
        Assert.InRange(trigger.FreeSpin, 5, 8);
        Assert.InRange(trigger.wild_multiplier, 2, 5);

        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        var payline = Singleton<GoldenDragonBonusSlot>.a.reels.Select(reel => reel.symbols[2].GetCurrentIndex());
        Assert.Equal(new[] { trigger.FreeSpin, trigger.wild_multiplier }, payline);

        var answers = new System.Collections.Generic.HashSet<SlotCommon.SpinResponse>();
        Until(() => { answers.Add(BaseSlotManager.instance.SpinResult); return BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready; });
        answers.Remove(trigger);
        Assert.Equal(trigger.FreeSpin + answers.Sum(answer => answer.NewFreeSpin), answers.Count);
        Assert.All(answers, answer => Assert.Equal(trigger.wild_multiplier, ((Slot6.SpinResponse)answer).wild_multiplier));
        var resultScore = Singleton<GoldenDragonBonusSlot>.a.transform.Find("ResultScore").GetComponent<TMPro.TextMeshPro>();
        Until(() => resultScore.text == answers.Sum(answer => answer.TotalWin).ToString("#,##0"));
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The scatter is symbol 200: "X10" (2) lands it on reels 1, 3 and 5, which the machine shows and counts on its
    /// dragon balls, three of five held.
    /// </summary>
    [Fact]
    public void ScattersLandedRaiseTheDragonBalls()
    {
        StartAndSignIn(server);
        EnterSlot(6);
        SpinWith<Slot6.SpinResponse>(2);
        var balls = Singleton<GoldenDragonBalls>.a.MyBalls;
        Until(() => balls[2].HoldBall.activeSelf);
        Assert.All(new[] { 0, 2, 4 }, reel => Assert.Equal(200, BaseSlotMachine.instance.reels[reel].symbols[2].GetCurrentIndex()));
        Assert.Equal(new[] { true, true, true, false, false }, balls.Select(ball => ball.HoldBall.activeSelf));
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// "X5" (1) with stops of its own (the panel's "Custom"): the lines' win times the scatters' multiplier 5; the machine counts
    /// from the lines' win up to the total and shows x5 on the scatters it shows (reels 4 and 5, top row).
    /// </summary>
    [Fact]
    public void ScatterMultiplierMultipliesTheLinesWin()
    {
        StartAndSignIn(server);
        EnterSlot(6);
        int[] stops = Enumerable.Range(0, Machine.ReelCount).Select(reel => reel < 3
            ? Enumerable.Range(0, Machine.Strips[reel].Length).First(stop => Enumerable.Range(0, Machine.RowCount).All(row => (Machine.SymbolAt(reel, stop, row) == 0) == (row == 1)))
            : Array.IndexOf(Machine.Strips[reel], Machine.Scatter) - Machine.HiddenRows).ToArray();
        BaseSlotManager.instance.SetDebug_StopIndexs(stops);
        var answer = SpinWith<Slot6.SpinResponse>(1);
        Assert.Equal(5, answer.scatter_multiplier);
        Assert.True(answer.NormalWin > 0);
        Assert.Equal(answer.NormalWin * 5, answer.TotalWin);
        Until(() => GameObject.Find("Slot6/GDMultiHitManager/multiHitText")?.GetComponent<TMPro.TextMeshPro>().text == answer.TotalWin.ToString("#,0"));
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.All(new[] { 3, 4 }, reel => Assert.True(((GoldenDragonSymbols)BaseSlotMachine.instance.reels[reel].symbols[1]).ScatterMultiplier[0].activeSelf));
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// "Jackpot" (4): the jackpot its counter shows at the bet is won; the jackpot overlay shows it, the win display the
    /// spin's total, and the coins are the answer's.
    /// </summary>
    [Fact]
    public void JackpotIsPaidAsShown()
    {
        StartAndSignIn(server);
        EnterSlot(6);
        string shown = UserInfoManager.instance.GetSinglePot(SlotBet.instance.TotalBet, Machine.Pot).ToString("#,0");
        Until(() => GameObject.Find("Slot6/JackpotText").GetComponent<TMPro.TextMeshPro>().text == shown);
        long coinBefore = UserInfoManager.Point.Coin;
        var answer = SpinWith<Slot6.SpinResponse>(4);
        Assert.Equal(shown, answer.JackpotWin.ToString("#,0"));
        Until(() => GameObject.Find("Slot6/JackpotManager/jackpotUIText")?.GetComponent<TMPro.TextMeshProUGUI>().text == shown);
        Until(() => Ready);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(coinBefore - SlotBet.instance.TotalBet + answer.TotalWin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }
}
