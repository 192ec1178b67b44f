using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>Machines 11 to 22 played from the program's start: the Player's scenes on the game server stand-in.</summary>
public class Slots11To22Tests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public Slots11To22Tests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    [Fact]
    public void BeautifulGoddessSpinsAndPays()
    {
        var answer = EnterAndSpin(server, 11);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    /// <summary>The debug panel's "Goddess": the goddess's win shown, and paid beside the line.</summary>
    [Fact]
    public void BeautifulGoddessPaysTheGoddessWin()
    {
        var answer = (Slot11.SpinResponse)EnterAndSpin(server, 11, 3, 1, () => GameObject.Find("Slot11/GoddessWin") != null);
        Assert.True(answer.GoddessBigwin);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    /// <summary>BeautifulGoddess's "Scatter3": as its scatters land on reels 1, 3 and 5, the first one's notable look restarts its loop.</summary>
    [Fact]
    public void BeautifulGoddessScattersLandingRestartTheirNotableLoop()
    {
        StartAndSignIn(server);
        EnterSlot(11);
        SpinWith(3);
        var notable = BaseSlotMachine.instance.reels[0].symbols.Select(symbol => symbol.symbolInfo.Single(info => info.symbolIndex == 200).notableSymbol);
        Until(() => notable.Any(art => art.GetComponents<Animator>().Any(animator => animator.CurrentState == "Loop")));
    }

    [Fact]
    public void SweetieGangxiSpinsAndPays()
    {
        var answer = EnterAndSpin(server, 12, 4);
        Assert.Equal(answer.TotalWin.ToString("#,0"), ((GangXiWinCoin)WinCoin.instance).CoinPro.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    /// <summary>The debug panel's "Extra_2": the extra squares light six marbles up to the stop, each paid.</summary>
    [Fact]
    public void SweetieGangxiExtraSquaresPaySixMarbles()
    {
        var answer = (Slot12.SpinResponse)EnterAndSpin(server, 12, 4, 4);
        Assert.True(answer.ExtraSquares);
        Assert.Equal(6, answer.Paylines.Length);
    }

    [Fact]
    public void FortuneDragonJackpotSpinsAndPays()
    {
        var answer = EnterAndSpin(server, 13);
        Assert.Equal(answer.TotalWin.ToString("#,0"), ((FortuneDragonJackpotWinCoin)WinCoin.instance).CoinPro.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    /// <summary>The debug panel's "Extra": the answer announces the extra show, which the next spin's reels play before stopping where told.</summary>
    [Fact]
    public void FortuneDragonJackpotExtraShowOnTheNextSpin()
    {
        var first = (Slot13.SpinResponse)EnterAndSpin(server, 13, 3, 1);
        Assert.True(first.ExtraShow);
        BaseSlotManager.instance.SetSpinType(0);
        SpinButton.instance.OnPointerClick(null);
        Until(() => ((FortuneDragonJackpotSlotMachine)BaseSlotMachine.instance).bExtra);
        Until(() => BaseSlotManager.instance.SpinResult != first && Ready);
        Assert.Equal(first.ReelStop, BaseSlotManager.instance.SpinResult.ReelStop);
        Assert.False(((Slot13.SpinResponse)BaseSlotManager.instance.SpinResult).ExtraShow);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void GoldenTreeSpinsAndPays()
    {
        var answer = EnterAndSpin(server, 15);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    [Fact]
    public void FortunePhoenixSpinsAndPays()
    {
        var answer = EnterAndSpin(server, 16);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    [Fact]
    public void GreatFortuneFirecrackerSpinsAndPays()
    {
        var answer = EnterAndSpin(server, 17);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    [Fact]
    public void FortuneLanternFestivalSpinsAndPays()
    {
        var answer = EnterAndSpin(server, 18);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    [Fact]
    public void GoldenFrogSpinsAndPays()
    {
        var answer = EnterAndSpin(server, 20);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    /// <summary>The debug panel's "Mini": the jackpot popup shown, the jackpot paid with the line.</summary>
    [Fact]
    public void GoldenFrogPaysTheMiniJackpot()
    {
        var answer = (Slot20.SpinResponse)EnterAndSpin(server, 20, 3, 2, () => GameObject.Find("Slot20/GoldenFrogJackpotManager/JackpotWinner0") != null);
        Assert.Equal(0, answer.JackpotWinList.Single().type);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    /// <summary>
    /// The debug panel's "Scatter": the free spins won are played on their own at the same stops, each
    /// paying its line, until none is left; the coins end as the server's.
    /// </summary>
    [Fact]
    public void GoldenFrogPlaysItsFreeSpins()
    {
        EnterAndSpin(server, 20);
        BaseSlotManager.instance.SetSpinType(1);
        SpinButton.instance.OnPointerClick(null);
        // The entry popup waits for a click on its collider.
        Until(() => BaseSlotManager.instance.GetState() == (int)BaseSlotManager.GameState.FREE_ENTER);
        StandIn.Step(30);
        GameObject.Find("Slot20/GoldenFrogPopupManager").SendMessage("OnMouseDown");
        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        BaseSlotManager.instance.SetSpinType(0);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.SpinResult.PlayedFreeSpin > 0 && BaseSlotManager.instance.SpinResult.FreeSpin == 0
            && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 20000), string.Join("\n", StandIn.Exceptions));
        Assert.True(BaseSlotManager.instance.SpinResult.TotalWin > 0);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The debug panel's "Scatter": the roulette stops on the server's multiplier and shows it, the free
    /// spins are played on their own, the round's wins shown, and the coins end as the server's.
    /// </summary>
    [Fact]
    public void FortuneFullmoonBridgeSpinsTheRouletteAndPlaysItsFreeSpins()
    {
        EnterAndSpin(server, 22);
        BaseSlotManager.instance.SetSpinType(1);
        SpinButton.instance.OnPointerClick(null);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.IsFreeSpinMode, 20000), string.Join("\n", StandIn.Exceptions));
        BaseSlotManager.instance.SetSpinType(0);
        var won = (Slot22.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal("x" + won.BonusMultiplier, FortuneFullmoonBridgeRouletteManager.instance.BonusMultiText.text);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.SpinResult.PlayedFreeSpin > 0 && BaseSlotManager.instance.SpinResult.FreeSpin == 0
            && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 20000), string.Join("\n", StandIn.Exceptions));
        // The win display shows the round's wins.
        Assert.True(BaseSlotManager.instance.SpinResult.NormalWin > 0);
        Assert.Equal(BaseSlotManager.instance.GetFreeWins().ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void FortuneFullmoonBridgeSpinsAndPays()
    {
        var answer = EnterAndSpin(server, 22);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }
}
