using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>FortunePhoenix's respin, its jackpots and its pick, asked through its debug panel and played from the program's start (Slots11To22FeatureTests's way).</summary>
public class FortunePhoenixFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public FortunePhoenixFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    FortunePhoenixSlotManager Manager { get { return (FortunePhoenixSlotManager)BaseSlotManager.instance; } }

    /// <summary>Enters the machine (a first paid spin), then spins at random with the debug panel's spin type.</summary>
    void EnterAndSpin(int spinType)
    {
        PlayerRun.EnterAndSpin(server, 16);
        BaseSlotManager.instance.SetDebug_StopIndexs(null);
        BaseSlotManager.instance.SetSpinType(spinType);
        SpinButton.instance.OnPointerClick(null);
    }

    /// <summary>
    /// Spins the respins one by one until the last: each shows the server's symbols in its fifteen cells and an overlay on each
    /// locked one, the linked ones with their ratio; the last shows its win on the board (each linked symbol's ratio x the line
    /// bet, and its jackpot), in the result, on the win display, and the coins end as the server's.
    /// </summary>
    Slot16.SpinResponse PlayRespins()
    {
        var slot = server.Slots.Single(s => s.Id == 16);
        var cells = ((FortunePhoenixSlotMachine)BaseSlotMachine.instance).RespinReels;
        var overlays = FortunePhoenixOverlayManager.instance;
        BaseSlotManager.instance.SetSpinType(0);
        while (true)
        {
            var before = Manager.SpinResult;
            SpinButton.instance.OnPointerClick(null);
            Until(() => Manager.SpinResult != before);
            var answer = Manager.SpinResult;
            if (answer.RemainingRespinCount == 0)
            {
                long win = Enumerable.Range(0, 15).Where(cell => answer.Respin_IsLink[cell / 5, cell % 5] > 0)
                    .Sum(cell => answer.Respin_ratio[cell / 5, cell % 5] * SlotBet.instance.Bet + answer.Respin_JackpotWin[cell / 5, cell % 5]);
                Until(() => Field<TMPro.TextMeshPro>(overlays, "ResultScore").text == Util.ToNumber(win), 6000);
                Until(() => Ready, 6000);
                Assert.False(Manager.isRespinMode);
                Assert.Equal(answer.TotalWin.ToString("#,0"), Field<TMPro.TextMeshPro>(FortunePhoenixFreespinManager.instance, "ResultText").text);
                Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
                Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
                Assert.Empty(StandIn.Exceptions);
                return answer;
            }
            Until(() => Ready, 6000);
            for (int cell = 0; cell < 15; cell++)
            {
                Assert.Equal(slot.SymbolAt(cell % 5, answer.ReelStop[cell % 5], cell / 5), cells[cell].symbols[1].GetCurrentIndex());
                var overlay = overlays.Symbols[cell / 5, cell % 5];
                Assert.Equal(answer.Respin_IsRespinSymbol[cell / 5, cell % 5] > 0, overlay != null && overlay.gameObject.activeSelf);
                if (answer.Respin_IsLink[cell / 5, cell % 5] > 0) Assert.Equal(answer.Respin_ratio[cell / 5, cell % 5], overlay.Ratio);
            }
        }
    }

    /// <summary>
    /// The debug panel's "Respin3": the first three reels stop on the respin symbol in the middle row, each showing its ratio; they
    /// are locked and linked, and give three respins, counted down, the last paying the linked symbols.
    /// </summary>
    [Fact]
    public void FortunePhoenixRespinLocksLinksAndPays()
    {
        EnterAndSpin(2);
        Until(() => Manager.isRespinMode && Ready, 6000);
        var trigger = Manager.SpinResult;
        Assert.Equal(3, trigger.RemainingRespinCount);
        Assert.Equal(new[] { 1, 1, 1, 0, 0 }, Enumerable.Range(0, 5).Select(reel => trigger.Respin_IsLink[1, reel]));
        Assert.Equal(new[] { 10, 20, 30, 0, 0 }, Enumerable.Range(0, 5).Select(reel => trigger.Respin_ratio[1, reel]));
        Assert.Equal(new[] { "10", "20", "30" }, Enumerable.Range(0, 3).Select(reel => FortunePhoenixOverlayManager.instance.Symbols[1, reel].ratioText.text));
        Assert.Equal(3, FortunePhoenixIndicator.instance.leftSpin + 1);
        PlayRespins();
    }

    /// <summary>
    /// The debug panel's "Respin3" with "Grand": the first respin symbol shows as the Grand's (201 + 4), its jackpot popup shows
    /// the server's win (the last of its four pots as the meters show it at the bet), and the last respin pays it with the linked symbols.
    /// </summary>
    [Fact]
    public void FortunePhoenixRespinPaysItsGrandJackpot()
    {
        EnterAndSpin(2 + (1 << 4));
        Until(() => Manager.isRespinMode);
        Assert.Equal(205, BaseSlotMachine.instance.reels[0].symbols[2].GetCurrentIndex());
        var popup = Field<FortunePhoenixJackpotPopupManager>(FortunePhoenixOverlayManager.instance, "PopupManager");
        long jackpot = Manager.SpinResult.Respin_JackpotWin[1, 0];
        Assert.Equal(4, Manager.SpinResult.Respin_JackpotType[1, 0]);
        Assert.Equal(UserInfoManager.instance.GetMultiPot(SlotBet.instance.TotalBet, Manager.SpinResult.Progressive - SlotBet.instance.TotalBet / 100)[3], jackpot);
        Until(() => popup.gameObject.activeSelf && popup.JackpotResult.text == jackpot.ToString("#,0"), 6000);
        Until(() => Ready, 6000);
        PlayRespins();
    }

    /// <summary>
    /// The debug panel's "Scatter", and the pick's respin (0) instead of the free spins: no free spins are left, and the pick's respins,
    /// counted on the indicator, start from three linked respin symbols in the middle of the middle row, the last paying them.
    /// </summary>
    [Fact]
    public void FortunePhoenixPickedRespinPays()
    {
        EnterAndSpin(1);
        var errors = new System.Collections.Generic.List<string>();
        Application.logMessageReceived += (condition, stackTrace, type) => { if (type == LogType.Error) errors.Add(condition); };
        Until(() => Field<GameObject>(FortunePhoenixFreespinManager.instance, "BonusPopup").activeSelf);
        FortunePhoenixFreespinManager.instance.SelectedPopup(0);
        Until(() => Manager.isRespinMode && Ready, 6000);
        Assert.Equal(Manager.SpinResult.RemainingRespinCount, FortunePhoenixIndicator.instance.leftSpin + 1);
        Assert.Equal(new[] { 0, 1, 1, 1, 0 }, Enumerable.Range(0, 5).Select(reel => Manager.SpinResult.Respin_IsLink[1, reel]));
        Assert.Equal(0, server.Users.Single(user => user.Online).FreeSpins["slot-16"]);
        PlayRespins();
        Assert.False(BaseSlotManager.instance.IsFreeSpinMode);
        Assert.Empty(errors);
    }

    /// <summary>The debug panel's "Scatter", and the pick's free spins (1): the free spins the spin won, no more, shown and counted down.</summary>
    [Fact]
    public void FortunePhoenixPickGivesTheFreeSpinsWon()
    {
        EnterAndSpin(1);
        Until(() => Field<GameObject>(FortunePhoenixFreespinManager.instance, "BonusPopup").activeSelf);
        int won = Manager.SpinResult.NewFreeSpin;
        FortunePhoenixFreespinManager.instance.SelectedPopup(1);
        BaseSlotManager.instance.SetSpinType(0);
        Until(() => FortunePhoenixFreespinManager.instance.GetFreeSpins() > 0);
        Assert.Equal(won, FortunePhoenixFreespinManager.instance.GetFreeSpins());
        Assert.Equal(won, server.Users.Single(user => user.Online).FreeSpins["slot-16"]);
        // The first free spin shows the ones left after it.
        Until(() => BaseSlotManager.instance.IsFreeSpinMode && Field<UnityEngine.UI.Text>(SpinButton.instance, "freeSpinsText").text == (won - 1).ToString());
    }
}
