using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>GreatFortuneFirecracker's scatter pick, asked through its debug panel, played from the program's start.</summary>
public class FirecrackerFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public FirecrackerFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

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
        EnterAndSpin(server, 17);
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
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The debug panel's "Scatter" with "Scatter_Free": the envelope pick goes on through its three levels to the free spins,
    /// shown on their background and played on their own until none is left; the coins end as the server's.
    /// </summary>
    [Fact]
    public void GreatFortuneFirecrackerScatterFreeGoesOnToTheFreeSpins()
    {
        EnterAndSpin(server, 17);
        BaseSlotManager.instance.SetSpinType(1 + (4 << 12));
        SpinButton.instance.OnPointerClick(null);
        PickEnvelopes(3);
        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        BaseSlotManager.instance.SetSpinType(0);
        var won = (Slot17.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(4, won.bonusLevel);
        Assert.True(Field<GameObject[]>(GreatFortuneFirecrackerFreeSpinManager.instance, "BackGrounds")[1].activeSelf);
        Until(() => BaseSlotManager.instance.SpinResult.PlayedFreeSpin > 0 && BaseSlotManager.instance.SpinResult.FreeSpin == 0
            && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 20000);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }
}
