using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>Machines 11 to 22 played from the program's start: the Player's scenes on the game server stand-in.</summary>
public class MachineTests2 : IDisposable
{
    internal readonly GameServer.GameServer server = new GameServer.GameServer();

    public MachineTests2() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>
    /// As MachineTests: starts the program, consents, enters machine id from the lobby at its first bet, steps the bet up and
    /// spins with the slot debug's stop indexes that put symbol on the top row of every reel; checks that the
    /// reels show the server's strips at its stops (with no scatter shown), the win display its win and the profile its coins.
    /// </summary>
    internal SlotCommon.SpinResponse EnterAndSpin(int id, int symbol = 3, int spinType = 0, Func<bool> shownWhilePaying = null)
    {
        PlayerRun.Start(server);
        SignIn();
        EnterSlot(id);
        long betBefore = SlotBet.instance.TotalBet;
        SlotBet.instance.BtnBetUp.onClick.Invoke();
        Assert.NotEqual(betBefore, SlotBet.instance.TotalBet);

        var machine = server.Slots.Single(slot => slot.Id == id);
        // Of the strip's places of symbol, the first with no scatter below it on the shown rows: no free spins.
        // SweetieGangxi's ring stops its head on the marble of symbol.
        int[] stops = id == 12 ? new[] { Array.IndexOf(machine.Strips[0], symbol) } : Enumerable.Range(0, machine.ReelCount).Select(reel => Enumerable.Range(0, machine.Strips[reel].Length)
            .First(stop => machine.SymbolAt(reel, stop, 0) == symbol
                && Enumerable.Range(1, machine.RowCount - 1).All(row => machine.SymbolAt(reel, stop, row) != machine.Scatter))).ToArray();
        BaseSlotManager.instance.SetDebug_StopIndexs(stops);
        BaseSlotManager.instance.SetSpinType(spinType);
        long coinBefore = UserInfoManager.Point.Coin;
        SpinButton.instance.OnPointerClick(null);
        if (shownWhilePaying != null) Until(shownWhilePaying);
        Until(() => BaseSlotManager.instance.SpinResult != null && Ready);
        StandIn.Step(60);
        var answer = BaseSlotManager.instance.SpinResult;

        Assert.Equal(stops, answer.ReelStop);
        var reels = BaseSlotMachine.instance.reels;
        if (id == 12)
            // The winning marbles lit (the one at the stop, and before it the rest of an extra run), and no other.
            Assert.Equal(Enumerable.Range(0, answer.Paylines.Length).Select(lit => (stops[0] - lit + 24) % 24).OrderBy(marble => marble), Enumerable.Range(0, reels[0].symbols.Length)
                .Where(marble => reels[0].symbols[marble].transform.Cast<Transform>().Any(light => light.gameObject.activeSelf)));
        else
            for (int reel = 0; reel < machine.ReelCount; reel++)
                for (int row = 0; row < machine.RowCount; row++)
                    Assert.Equal(machine.SymbolAt(reel, stops[reel], row), reels[reel].symbols[row + BaseSlotMachine.instance.hideColNum].GetCurrentIndex());
        Assert.True(answer.TotalWin > 0);
        // SweetieGangxi's and FortuneDragonJackpot's win displays are their own texts.
        var shownWin = WinCoin.instance is GangXiWinCoin gangxiCoin ? gangxiCoin.CoinPro.text
            : WinCoin.instance is FortuneDragonJackpotWinCoin dragonCoin ? dragonCoin.CoinPro.text : WinCoin.instance.CoinText.text;
        Assert.Equal(answer.TotalWin.ToString("#,0"), shownWin);
        Assert.Equal(coinBefore - SlotBet.instance.TotalBet + answer.TotalWin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
        return answer;
    }

    [Fact]
    public void BeautifulGoddessSpinsAndPays() { Assert.IsType<Slot11.SpinResponse>(EnterAndSpin(11)); }

    /// <summary>The debug panel's "Goddess": the goddess's win shown, and paid beside the line.</summary>
    [Fact]
    public void BeautifulGoddessPaysTheGoddessWin()
    {
        var answer = (Slot11.SpinResponse)EnterAndSpin(11, 3, 1, () => GameObject.Find("Slot11/GoddessWin") != null);
        Assert.True(answer.GoddessBigwin);
        Assert.Equal(answer.Paylines.Sum(line => line.Win) + answer.GoddessWin, answer.TotalWin);
    }

    [Fact]
    public void SweetieGangxiSpinsAndPays() { Assert.IsType<Slot12.SpinResponse>(EnterAndSpin(12, 4)); }

    /// <summary>The debug panel's "Extra_2": the extra squares light six marbles up to the stop, each paid.</summary>
    [Fact]
    public void SweetieGangxiExtraSquaresPaySixMarbles()
    {
        var answer = (Slot12.SpinResponse)EnterAndSpin(12, 4, 4);
        Assert.True(answer.ExtraSquares);
        Assert.Equal(6, answer.Paylines.Length);
    }

    [Fact]
    public void FortuneDragonJackpotSpinsAndPays() { Assert.IsType<Slot13.SpinResponse>(EnterAndSpin(13)); }

    /// <summary>The debug panel's "Extra": the answer announces the extra show, which the next spin's reels play before stopping where told.</summary>
    [Fact]
    public void FortuneDragonJackpotExtraShowOnTheNextSpin()
    {
        var first = (Slot13.SpinResponse)EnterAndSpin(13, 3, 1);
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
    public void GoldenTreeSpinsAndPays() { Assert.IsType<Slot15.SpinResponse>(EnterAndSpin(15)); }

    [Fact]
    public void FortunePhoenixSpinsAndPays() { Assert.IsType<Slot16.SpinResponse>(EnterAndSpin(16)); }

    [Fact]
    public void GreatFortuneFirecrackerSpinsAndPays() { Assert.IsType<Slot17.SpinResponse>(EnterAndSpin(17)); }

    [Fact]
    public void FortuneLanternFestivalSpinsAndPays() { Assert.IsType<Slot18.SpinResponse>(EnterAndSpin(18)); }

    [Fact]
    public void GoldenFrogSpinsAndPays() { Assert.IsType<Slot20.SpinResponse>(EnterAndSpin(20)); }

    /// <summary>The debug panel's "Mini": the jackpot popup shown, the jackpot paid with the line.</summary>
    [Fact]
    public void GoldenFrogPaysTheMiniJackpot()
    {
        var answer = (Slot20.SpinResponse)EnterAndSpin(20, 3, 2, () => GameObject.Find("Slot20/GoldenFrogJackpotManager/JackpotWinner0") != null);
        Assert.Equal(0, answer.JackpotWinList.Single().type);
        Assert.Equal(answer.Paylines.Sum(line => line.Win) + answer.JackpotWin, answer.TotalWin);
    }

    /// <summary>
    /// The debug panel's "Scatter": the free spins won are played on their own at the same stops, each
    /// paying its line, until none is left; the coins end as the server's.
    /// </summary>
    [Fact]
    public void GoldenFrogPlaysItsFreeSpins()
    {
        EnterAndSpin(20);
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
    /// spins are played on their own, each paying its lines times it, and the coins end as the server's.
    /// </summary>
    [Fact]
    public void FortuneFullmoonBridgeSpinsTheRouletteAndPlaysItsFreeSpins()
    {
        EnterAndSpin(22);
        BaseSlotManager.instance.SetSpinType(1);
        SpinButton.instance.OnPointerClick(null);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.IsFreeSpinMode, 20000), string.Join("\n", StandIn.Exceptions));
        BaseSlotManager.instance.SetSpinType(0);
        var won = (Slot22.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(GameServer.SlotMachine.FullmoonBridgeMultipliers[won.BonusMultiplierList.Single()], won.BonusMultiplier);
        Assert.Equal("x" + won.BonusMultiplier, FortuneFullmoonBridgeRouletteManager.instance.BonusMultiText.text);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.SpinResult.PlayedFreeSpin > 0 && BaseSlotManager.instance.SpinResult.FreeSpin == 0
            && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 20000), string.Join("\n", StandIn.Exceptions));
        // Each free spin pays its lines times the roulette's multiplier.
        var last = BaseSlotManager.instance.SpinResult;
        Assert.True(last.NormalWin > 0);
        Assert.Equal(last.Paylines.Sum(line => line.Win) * won.BonusMultiplier, last.TotalWin);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void FortuneFullmoonBridgeSpinsAndPays() { Assert.IsType<Slot22.SpinResponse>(EnterAndSpin(22)); }
}
