using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class SlotRulesTests : IDisposable
{
    /// <summary>
    /// Reset on entry and on exit so no test starts from state another test left behind.
    /// </summary>
    public SlotRulesTests() { StandIn.Reset(); }
    public void Dispose() { StandIn.Reset(); }

    // Two lines of a 5x3 machine as the slot detail sends them: per line, per reel, the row cells.
    const string LineTable = "[[[0,1,0],[0,1,0],[0,1,0],[0,1,0],[0,1,0]], [[1,0,0],[0,1,0],[0,0,1],[0,1,0],[1,0,0]]]";

    static Slot1.SpinResponse Spin(string json) { return JsonUtil.Deserialize<Slot1.SpinResponse>(json); }

    [Fact]
    public void APaylineMarksItsWinningSymbolsReelByReel()
    {
        // With the machine's line table: the line's cells on the first count reels.
        var prizes = new GameObject().AddComponent<BasePrizeManager>();
        prizes.SetBitmap(JToken.Parse(LineTable).ToObject<int[][][]>());
        prizes.CreatPrizeList(Spin("{'paylines':[{'line':1,'count':3,'win':500,'symbol':4}]}"));

        Assert.Single(prizes.prizeList);
        Assert.Equal(new[] { new[] { 1, 0, 0 }, new[] { 0, 1, 0 }, new[] { 0, 0, 1 }, new[] { 0, 0, 0 }, new[] { 0, 0, 0 } }, prizes.prizeList[0].bitmap);
        Assert.True(prizes.IsPrize());

        // Without it: the server's [row, reel] bitmap, turned into one array per reel.
        var served = new GameObject().AddComponent<BasePrizeManager>();
        served.CreatPrizeList(Spin("{'paylines':[{'line':0,'count':2,'win':100,'symbol':2,'bitmap':[[1,0,0],[0,1,0]]}]}"));

        // No line table was set, so the sent bitmap is used: rows [1,0,0] and [0,1,0] become reel
        // 0 [1,0], reel 1 [0,1] and reel 2 [0,0].
        Assert.Equal(new[] { new[] { 1, 0 }, new[] { 0, 1 }, new[] { 0, 0 } }, served.prizeList[0].bitmap);
    }

    [Fact]
    public void EachSpinReplacesTheWinsAndThreeScattersMakeAScatterPrize()
    {
        var prizes = new GameObject().AddComponent<BasePrizeManager>();
        prizes.SetBitmap(JToken.Parse(LineTable).ToObject<int[][][]>());

        prizes.CreatPrizeList(Spin("{'paylines':[{'line':0,'count':5,'win':900,'symbol':1}],'scatter_count':3}"));
        Assert.True(prizes.IsPrizeScatter());
        Assert.Equal(3, prizes.GetScatterCount());

        // Two scatters fall short, and an empty payline list must clear the earlier spin's win,
        // not keep it.
        prizes.CreatPrizeList(Spin("{'paylines':[],'scatter_count':2}"));
        Assert.False(prizes.IsPrizeScatter());
        Assert.False(prizes.IsPrize());
        Assert.Empty(prizes.prizeList);
    }

    // A machine's manager with its bet, as a slot scene holds them; the first bet is 200 a line on 25 lines: 5000.
    static FortuneIngotsSlotManager SlotScene()
    {
        var manager = new GameObject().AddComponent<FortuneIngotsSlotManager>();
        new GameObject().AddComponent<SlotBet>();
        return manager;
    }

    [Fact]
    public void ABigWinIsEightTimesTheTotalBet()
    {
        var manager = SlotScene();
        var prizes = new GameObject().AddComponent<BasePrizeManager>();

        // A total bet of 5000 times 8 is 40000, so one coin under that is not yet a big win.
        manager.SpinResult.TotalWin = 39999;
        Assert.False(prizes.IsBigWin());
        manager.SpinResult.TotalWin = 40000;
        Assert.True(prizes.IsBigWin());
    }

    [Fact]
    public void TheWinDisplayEndsOnTheSumOfItsWinsInGroupedDigits()
    {
        SlotScene();
        new GameObject().AddComponent<BasePrizeManager>();
        var win = new GameObject().AddComponent<WinCoin>();

        win.AddCoin(1234567, 1f);
        win.AddCoin(1000000, 1f);
        // 1,234,567 + 1,000,000 = 2,234,567, shown as soon as Stop returns.
        win.Stop();
        Assert.Equal("2,234,567", win.CoinText.text);

        win.Clear();
        Assert.Equal("", win.CoinText.text);
    }

    class States : StateMachine<int>
    {
        public readonly List<string> log = new List<string>();
        public IEnumerator Run(string name)
        {
            // Logged before the first yield, so it appears when the state starts. Each step adds
            // one numbered frame.
            log.Add("enter " + name);
            for (int frame = 1; ; frame++)
            {
                yield return null;
                log.Add(name + " " + frame);
            }
        }
    }

    [Fact]
    public void AStateChangeStopsTheStateLeftAndIgnoresTheStateItIsIn()
    {
        var machine = new GameObject().AddComponent<States>();
        machine.AddState(1, () => machine.Run("one"));
        machine.AddState(2, () => machine.Run("two"));

        machine.ChangeState(1);
        StandIn.Step();
        // Changing to the current state is ignored, so 'one' keeps counting.
        machine.ChangeState(1);
        StandIn.Step();
        Assert.Equal(new[] { "enter one", "one 1", "one 2" }, machine.log);

        // The true flag forces a restart, and the count begins again at 1.
        machine.ChangeState(1, true);
        StandIn.Step();
        machine.ChangeState(2);
        StandIn.Step();
        Assert.Equal(2, machine.GetState());
        Assert.Equal(new[] { "enter one", "one 1", "one 2", "enter one", "one 1", "enter two", "two 1" }, machine.log);
    }

    [Fact]
    public void AStateThatChangesStateAtOnceLeavesTheNewStateInCharge()
    {
        var machine = new GameObject().AddComponent<States>();
        machine.AddState(1, () => Pass(machine));
        machine.AddState(2, () => machine.Run("two"));
        machine.AddState(3, () => machine.Run("three"));

        machine.ChangeState(1);
        // State 1 moved to 2 while starting, before any step. Only 'two' runs after that.
        Assert.Equal(2, machine.GetState());
        StandIn.Step();
        machine.ChangeState(3);
        StandIn.Step();
        Assert.Equal(new[] { "enter two", "two 1", "enter three", "three 1" }, machine.log);
    }

    static IEnumerator Pass(States machine)
    {
        machine.ChangeState(2);
        yield break;
    }
}
