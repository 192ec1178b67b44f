using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>More debug panel spin types of the machines (DragonBall's four jackpot symbols, FortunePhoenix's bankrupt), from the program's start.</summary>
public class JackpotAndBankruptFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public JackpotAndBankruptFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    GameServer.User User { get { return server.Users.Single(user => user.Online); } }

    /// <summary>
    /// DragonBall's "Jackpot4" (9): four jackpot symbols, fewer than its jackpots' five to nine: the machine keeps the count but
    /// wins and shows no jackpot (no popup of its five), and the spin pays its lines alone into the coins.
    /// </summary>
    [Fact]
    public void DragonBallFourJackpotSymbolsWinNoJackpot()
    {
        StartAndSignIn(server);
        EnterSlot(7);
        long coinBefore = UserInfoManager.Point.Coin;
        BaseSlotManager.instance.SetSpinType(9);
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult.ReelStop != null && Ready);
        var answer = BaseSlotManager.instance.SpinResult;
        Assert.Equal((4, 0L), (answer.JackpotCount, answer.JackpotWin));
        Assert.Equal(4, DBJackpotManager.instance.jackpotCount);
        Assert.False(BaseJackpotManager.instance.IsJackpot);
        Assert.All(Enumerable.Range(5, 5), count => Assert.Null(GameObject.Find("Slot7/DBJackpotManager/Jackpot" + count)));
        Assert.Equal(coinBefore - SlotBet.instance.TotalBet + answer.TotalWin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// FortunePhoenix's "Bankrupt" (-300), checked on its debug panel: the paid spin leaves the user no coins; the bankrupt
    /// offer's free spins are then granted, the next spin being the first of them at the offer's bet.
    /// </summary>
    [Fact]
    public void FortunePhoenixBankruptSpinLeavesNoCoins()
    {
        StartAndSignIn(server);
        EnterSlot(16);
        // Stops showing no scatter and no respin symbol: no feature besides the bankrupt.
        var machine = server.Slots.Single(slot => slot.Id == 16);
        BaseSlotManager.instance.SetDebug_StopIndexs(Enumerable.Range(0, machine.ReelCount).Select(reel => Enumerable.Range(0, machine.Strips[reel].Length)
            .First(stop => Enumerable.Range(0, machine.RowCount).All(row => machine.SymbolAt(reel, stop, row) < machine.Scatter))).ToArray());
        Tap("SlotUI/SlotDebug/QA");
        Tap("SlotUI/SlotDebug/Window/Bankrupt");
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult.ReelStop != null && Ready);
        var answer = BaseSlotManager.instance.SpinResult;
        Assert.Equal((0L, 0L), (answer.Coin, User.Coin));

        BaseSlotManager.instance.SetSpinType(0);
        GameManager.instance.ShowBankrupt();
        Until(() => UIManager.instance.GetPopupInst<UIPopup_Bankrupt>() != null);
        Tap("UIManager/UIPopup_Bankrupt/Dialog/Btn_FreeSpin");
        Until(() => BaseSlotManager.instance.SpinResult != answer);
        var offer = UserInfoManager.instance.currentBankruptOffer;
        Assert.True(BaseSlotManager.instance.IsBankruptMode);
        Assert.Equal(offer.Spin - 1, BaseSlotManager.instance.SpinResult.BankruptRemainingCount);
        Assert.Equal(offer.Bet.ToString("#,0"), SlotBet.instance.TextBet.text);
        Assert.Empty(StandIn.Exceptions);
    }
}
