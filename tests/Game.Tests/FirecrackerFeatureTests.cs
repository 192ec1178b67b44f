using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;
using static FeatureTests2;

/// <summary>GreatFortuneFirecracker's and FortuneLanternFestival's trigger "Jackpot" and GreatFortuneFirecracker's scatter pick, asked through their debug panels, played from the program's start.</summary>
public class FirecrackerFeatureTests : IDisposable
{
    readonly MachineTests2 machine = new MachineTests2();

    public FirecrackerFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>
    /// The debug panel's "Jackpot" (trigger): the trigger fills the meter to its top and wins the pick round, of the pot of the
    /// symbol under it; six coin picks end it with that pot's winner banner, and the jackpot is shown and paid beside the total win.
    /// </summary>
    [Fact]
    public void GreatFortuneFirecrackerJackpotTriggerFillsTheMeterAndWinsThePick()
    {
        machine.EnterAndSpin(17);
        BaseSlotManager.instance.SetSpinType(3 << 8);
        SpinButton.instance.OnPointerClick(null);
        var coins = Field<GreatFortuneFirecrackerPickCoin[]>(BaseJackpotManager.instance, "Coins");
        Until(() => Field<bool>(coins[0], "ready"));
        Assert.True(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.instance).ParticleOver);
        Assert.Equal(8, GreatFortuneFirecrackerJackpotTrigger.instance.TriggerLevel);
        for (int picked = 0; picked < 6; picked++)
        {
            Until(() => Field<bool>(coins[picked], "ready"));
            coins[picked].SendMessage("OnMouseDown");
        }
        var answer = (Slot17.SpinResponse)BaseSlotManager.instance.SpinResult;
        Until(() => Field<GameObject[]>(BaseJackpotManager.instance, "Winners")[answer.pickMode.Type].activeSelf);
        Until(() => Ready);
        StandIn.Step(60);
        Assert.Equal(8, answer.trigger.Level);
        Assert.Equal(machine.server.Slots.Single(slot => slot.Id == 17).SymbolAt(2, answer.ReelStop[2], 1) % 5, answer.pickMode.Type);
        Assert.Equal(answer.JackpotWin.ToString("#,0"), Field<TMPro.TextMeshProUGUI>(BaseJackpotManager.instance, "JackpotResultPopupText").text);
        Assert.Equal((answer.TotalWin + answer.JackpotWin).ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(machine.server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The debug panel's "Jackpot" (trigger): the trigger raises the cake to its top and wins the pick mode, of the pot of the
    /// symbol under it; six picks reveal the server's pots in order, and the jackpot is shown and paid in the total win.
    /// </summary>
    [Fact]
    public void FortuneLanternFestivalJackpotTriggerTopsTheCakeAndWinsThePick()
    {
        machine.EnterAndSpin(18);
        BaseSlotManager.instance.SetSpinType(3 << 8);
        SpinButton.instance.OnPointerClick(null);
        var picks = Field<FortuneLanternFestivalJackpotPicks[]>(BaseJackpotManager.instance, "Picks");
        Until(() => Field<bool>(picks[0], "ready"));
        Assert.Equal(9, FortuneLanternFestivalPickCake.instance.CakeLevel);
        for (int picked = 0; picked < 6; picked++)
        {
            Until(() => Field<bool>(picks[picked], "ready"));
            picks[picked].SendMessage("OnMouseDown");
        }
        Until(() => Ready);
        StandIn.Step(60);
        var answer = (Slot18.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(9, answer.trigger.Level);
        Assert.Equal(machine.server.Slots.Single(slot => slot.Id == 18).SymbolAt(2, answer.ReelStop[2], 1) % 5, answer.pickMode.Type);
        Assert.Equal(answer.Paylines.Sum(line => line.Win) + answer.JackpotWin, answer.TotalWin);
        Assert.Equal(answer.JackpotWin.ToString("#,0"), Field<TMPro.TextMeshProUGUI>(BaseJackpotManager.instance, "m_ResultScore").text);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(machine.server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>Picks the envelope of each level of GreatFortuneFirecracker's scatter pick once it is offered.</summary>
    static void PickEnvelopes(int levels)
    {
        var freeSpins = GreatFortuneFirecrackerFreeSpinManager.instance;
        var envelopes = Field<Animator[]>(freeSpins, "m_HongBaoAnim");
        for (int level = 0; level < levels; level++)
        {
            Until(() => freeSpins.NowLevel == level && envelopes[0].CurrentState == "In");
            envelopes[level % 2].SendMessage("OnMouseDown");
        }
    }

    /// <summary>
    /// The debug panel's "Scatter" with "Scatter_2": the envelope pick opens, the first envelope goes on to the next level and the
    /// second shows the server's bonus win, which is shown beside the total win and paid; no free spins.
    /// </summary>
    [Fact]
    public void GreatFortuneFirecrackerScatterPaysOnTheSecondEnvelope()
    {
        machine.EnterAndSpin(17);
        BaseSlotManager.instance.SetSpinType(1 + (2 << 12));
        SpinButton.instance.OnPointerClick(null);
        PickEnvelopes(2);
        Until(() => Ready);
        StandIn.Step(60);
        var answer = (Slot17.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(2, answer.bonusLevel);
        Assert.Equal(0, answer.FreeSpin);
        Assert.False(BaseSlotManager.instance.IsFreeSpinMode);
        Assert.Equal(answer.bonusWin.ToString("#,0"), Field<TMPro.TextMeshProUGUI>(GreatFortuneFirecrackerFreeSpinManager.instance, "m_ResultScore").text);
        Assert.Equal((answer.TotalWin + answer.bonusWin).ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(machine.server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The debug panel's "Scatter" with "Scatter_Free": the envelope pick goes on through its three levels to the free spins,
    /// shown on their background and played on their own until none is left; the coins end as the server's.
    /// </summary>
    [Fact]
    public void GreatFortuneFirecrackerScatterFreeGoesOnToTheFreeSpins()
    {
        machine.EnterAndSpin(17);
        BaseSlotManager.instance.SetSpinType(1 + (4 << 12));
        SpinButton.instance.OnPointerClick(null);
        PickEnvelopes(3);
        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        BaseSlotManager.instance.SetSpinType(0);
        var won = (Slot17.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(4, won.bonusLevel);
        Assert.Equal(GameServer.SlotMachine.FreeSpinsWon, won.FreeSpin);
        Assert.True(Field<GameObject[]>(GreatFortuneFirecrackerFreeSpinManager.instance, "BackGrounds")[1].activeSelf);
        Until(() => BaseSlotManager.instance.SpinResult.PlayedFreeSpin > 0 && BaseSlotManager.instance.SpinResult.FreeSpin == 0
            && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 20000);
        Assert.Equal(machine.server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }
}
