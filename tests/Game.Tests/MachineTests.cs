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

    [Fact]
    public void FortuneIngotsSpinsAndShowsItsFiveJackpots()
    {
        var answer = (Slot1.SpinResponse)EnterAndSpin(server, 1, 0);
        // Wins are shown with thousands separators: 1234567 reads "1,234,567".
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        // The pots follow from the total bet and the server's progressive value, and are compared
        // text by text in order.
        long[] pots = UserInfoManager.instance.GetMultiPot(SlotBet.instance.TotalBet, answer.Progressive);
        Assert.Equal(pots.Select(pot => Util.ToNumber(pot)), ((FortuneIngotsSlotManager)BaseSlotManager.instance).JackpotText.Select(text => text.text));
    }

    [Fact]
    public void RedWallSpinsWithoutWilds()
    {
        var answer = (Slot2.SpinResponse)EnterAndSpin(server, 2, 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        // The response carries no overlay paylines, and the client shows no wild.
        Assert.Null(answer.overlay_paylines);
        Assert.False(RWDisplaySymbolManager.instance.ExistWild());
    }

    [Fact]
    public void MonkeyKingSpinsWithoutAnExtraMode()
    {
        var answer = (Slot3.SpinResponse)EnterAndSpin(server, 3, 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        Assert.Equal(MKGameMode.EXTRA_BONUS_MODE.NONE, MKGameMode.instance.gameMode);
        // The client's expanding-wild bitmap matches the server's.
        Assert.Equal(answer.wild_exp_map, Singleton<MonkeyKingExpWildManager>.instance.WildExpBitmap);
    }

    [Fact]
    public void LionDancingSpinsWithoutAJackpotTrigger()
    {
        var answer = (Slot4.SpinResponse)EnterAndSpin(server, 4, 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        // The test reads -1 as no jackpot trigger on the reels.
        Assert.Equal(-1, LDJackpotTriggerManager.instance.isExist());
        Assert.Equal(answer.fireCracker, Singleton<LionDancingFreeFireManager>.a.fireCracker);
    }

    [Fact]
    public void PandaSpinsAndPays()
    {
        var answer = (Slot5.SpinResponse)EnterAndSpin(server, 5, 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        Assert.Equal(answer.wild_exp, PandaExpWildManager.a.WildExpBitmap);
        Assert.Equal(PandaGameMode.EXTRA_BONUS_MODE.NONE, PandaGameMode.instance.gameMode);
    }

    [Fact]
    public void GoldenDragonSpinsWithoutBallsOrItsBonusSlot()
    {
        var answer = (Slot6.SpinResponse)EnterAndSpin(server, 6, 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        // The ball level follows the response's scatter count.
        Assert.Equal(answer.ScatterCount, Singleton<GoldenDragonBalls>.a.NowLevel);
        Assert.False(Singleton<GoldenDragonBonusSlot>.a.BonusSlotMachine.activeSelf);
    }

    [Fact]
    public void DragonBallSpinsWithoutARespin()
    {
        var answer = EnterAndSpin(server, 7, 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        // This machine runs nine reels.
        Assert.Equal(9, BaseSlotMachine.instance.reels.Length);
        Assert.Equal(0, answer.Respin);
        Assert.False(DragonBallRespinManager.instance.Respin > 0);
    }

    [Fact]
    public void FortuneCashSpinsWithItsSymbolNumbers()
    {
        // Machines 7 to 9 are not cast, so only the base response fields are read.
        var answer = EnterAndSpin(server, 8, 1);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        // Only symbols 1 to 3 of each reel are checked. Index 23, for example, reads the column
        // bet symbolBet[2], and SymbolRatio[23] at that bet must give the bet back.
        var machine = (FortuneCashSlotMachine)BaseSlotMachine.instance;
        int[] symbolBet = ((FortuneCashSlotManager)BaseSlotManager.instance).SymbolBet;
        // A zero bet would make every checked number trivially zero.
        Assert.True(symbolBet[0] > 0);
        // Each shown symbol's number is its chip group's column's bet (FortuneCashSymbol: index / 10).
        Assert.All(machine.reels.SelectMany(reel => reel.symbols.Skip(1).Take(3)),
            symbol => Assert.Equal(symbolBet[symbol.GetCurrentIndex() / 10], machine.SymbolRatio[symbol.GetCurrentIndex()][symbolBet[symbol.GetCurrentIndex() / 10]]));
    }

    [Fact]
    public void CutieCatSpinsWithoutAnOverlay()
    {
        var answer = EnterAndSpin(server, 9, 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        Assert.Equal(answer.Overlay, ((CutieCatPrizeManager)BasePrizeManager.instance).WildOverlay);
        Assert.False(((CutieCatPrizeManager)BasePrizeManager.instance).HasOverlay());
    }

    [Fact]
    public void GreatFortunePondSpinsWithItsMultiplierReelStill()
    {
        var answer = (Slot10.SpinResponse)EnterAndSpin(server, 10, 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        // This was not a multi-reel spin, so the multiplier strips keep these ids in this order.
        Assert.False(answer.IsMultiReelSpin);
        Assert.Equal(new[] { 300, 301, 302, 303, 300, 301, 302, 303 }, GreatFortunePondMultiSlot.a.reels.reelStips);
    }
}
