using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>Each machine played from the program's start: the Player's scenes on the game server stand-in.</summary>
public class MachineTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public MachineTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>
    /// Starts the program, consents, enters machine id from the lobby, steps the bet up and clicks the spin
    /// button with the slot debug's stop indexes that put symbol on the top row of every reel (the row below
    /// the hidden ones). Returns the server's answer once the reels stopped and the win was paid, after checking
    /// that the reels show the server's strips at its stops, the win display shows its win and the profile
    /// its coins.
    /// </summary>
    SlotCommon.SpinResponse EnterAndSpin(int id, int symbol = 0)
    {
        PlayerRun.Start(server);
        SignIn();
        EnterSlot(id);
        long betBefore = SlotBet.instance.TotalBet;
        SlotBet.instance.BtnBetUp.onClick.Invoke();
        Assert.NotEqual(betBefore, SlotBet.instance.TotalBet);
        Assert.Equal(SlotBet.instance.TotalBet.ToString("#,0"), SlotBet.instance.TextBet.text);

        var machine = server.Slots.Single(slot => slot.Id == id);
        // Of the strip's places of symbol, the first with no scatter below it on the shown rows: no free spins.
        int[] stops = Enumerable.Range(0, machine.ReelCount).Select(reel => Enumerable.Range(0, machine.Strips[reel].Length)
            .First(stop => machine.SymbolAt(reel, stop, 0) == symbol
                && Enumerable.Range(1, machine.RowCount - 1).All(row => machine.SymbolAt(reel, stop, row) != machine.Scatter))).ToArray();
        BaseSlotManager.instance.SetDebug_StopIndexs(stops);
        long coinBefore = UserInfoManager.Point.Coin;
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult != null && Ready);
        StandIn.Step(60);
        Assert.Empty(StandIn.Exceptions);
        var answer = BaseSlotManager.instance.SpinResult;

        Assert.Equal(stops, answer.ReelStop);
        var reels = BaseSlotMachine.instance.reels;
        for (int reel = 0; reel < machine.ReelCount; reel++)
            for (int row = 0; row < machine.RowCount; row++)
                Assert.Equal(machine.SymbolAt(reel, stops[reel], row), reels[reel].symbols[row + machine.HiddenRows].GetCurrentIndex());
        Assert.True(answer.TotalWin > 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(coinBefore - SlotBet.instance.TotalBet + answer.TotalWin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        Assert.Equal((0, machine.ReelCount), (answer.Paylines.Single(line => line.Line == 0).Symbol, answer.Paylines.Single(line => line.Line == 0).Count));
        return answer;
    }

    [Fact]
    public void FortuneIngotsSpinsAndShowsItsFiveJackpots()
    {
        var answer = (Slot1.SpinResponse)EnterAndSpin(1);
        long[] pots = UserInfoManager.instance.GetMultiPot(SlotBet.instance.TotalBet, answer.Progressive);
        Assert.Equal(pots.Select(pot => Util.ToNumber(pot)), ((FortuneIngotsSlotManager)BaseSlotManager.instance).JackpotText.Select(text => text.text));
    }

    [Fact]
    public void RedWallSpinsWithoutWilds()
    {
        var answer = (Slot2.SpinResponse)EnterAndSpin(2);
        Assert.Null(answer.overlay_paylines);
        Assert.False(RWDisplaySymbolManager.instance.ExistWild());
    }

    [Fact]
    public void MonkeyKingSpinsWithoutAnExtraMode()
    {
        var answer = (Slot3.SpinResponse)EnterAndSpin(3);
        Assert.Equal(MKGameMode.EXTRA_BONUS_MODE.NONE, MKGameMode.instance.gameMode);
        Assert.Equal(answer.wild_exp_map, Singleton<MonkeyKingExpWildManager>.instance.WildExpBitmap);
    }

    [Fact]
    public void LionDancingSpinsWithoutAJackpotTrigger()
    {
        var answer = (Slot4.SpinResponse)EnterAndSpin(4);
        Assert.Equal(-1, LDJackpotTriggerManager.instance.isExist());
        Assert.Equal(answer.fireCracker, Singleton<LionDancingFreeFireManager>.a.fireCracker);
    }

    [Fact]
    public void PandaSpinsAndPays()
    {
        var answer = (Slot5.SpinResponse)EnterAndSpin(5);
        Assert.Equal(answer.wild_exp, PandaExpWildManager.a.WildExpBitmap);
        Assert.Equal(PandaGameMode.EXTRA_BONUS_MODE.NONE, PandaGameMode.instance.gameMode);
    }

    [Fact]
    public void GoldenDragonSpinsWithoutBallsOrItsBonusSlot()
    {
        var answer = (Slot6.SpinResponse)EnterAndSpin(6);
        Assert.Equal(answer.ScatterCount, Singleton<GoldenDragonBalls>.a.NowLevel);
        Assert.False(Singleton<GoldenDragonBonusSlot>.a.BonusSlotMachine.activeSelf);
    }

    [Fact]
    public void DragonBallSpinsWithoutARespin()
    {
        var answer = EnterAndSpin(7);
        Assert.Equal(9, BaseSlotMachine.instance.reels.Length);
        Assert.Equal(0, answer.Respin);
        Assert.False(DragonBallRespinManager.instance.Respin > 0);
    }

    [Fact]
    public void FortuneCashSpinsWithItsSymbolNumbers()
    {
        EnterAndSpin(8);
        var machine = (FortuneCashSlotMachine)BaseSlotMachine.instance;
        int symbolBet = ((FortuneCashSlotManager)BaseSlotManager.instance).SymbolBet[0];
        Assert.True(symbolBet > 0);
        Assert.All(machine.reels.SelectMany(reel => reel.symbols.Skip(1).Take(3)),
            symbol => Assert.Equal(symbolBet, machine.SymbolRatio[symbol.GetCurrentIndex()][symbolBet]));
    }

    [Fact]
    public void CutieCatSpinsWithoutAnOverlay()
    {
        var answer = EnterAndSpin(9);
        Assert.Equal(answer.Overlay, ((CutieCatPrizeManager)BasePrizeManager.instance).WildOverlay);
        Assert.False(((CutieCatPrizeManager)BasePrizeManager.instance).HasOverlay());
    }

    [Fact]
    public void GreatFortunePondSpinsWithItsMultiplierReelStill()
    {
        var answer = (Slot10.SpinResponse)EnterAndSpin(10);
        Assert.False(answer.IsMultiReelSpin);
        Assert.Equal(new[] { 300, 301, 302, 303, 300, 301, 302, 303 }, GreatFortunePondMultiSlot.a.reels.reelStips);
    }
}
