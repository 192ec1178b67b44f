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

    static void Until(Func<bool> condition) { PlayerRun.Until(condition, 20000); }

    /// <summary>
    /// "X5" (1): free spins won open the bonus slot, whose intro's animation event starts its two reels; they stop on the
    /// server's free spins and wild multiplier, the free spins are played out and the result shows their wins.
    /// </summary>
    [Fact]
    public void BonusSlotStopsOnTheFreeSpinsAndWildMultiplierThenPlaysThem()
    {
        PlayerRun.Start(server);
        SignIn();
        EnterSlot(6);
        var before = BaseSlotManager.instance.SpinResult;
        BaseSlotManager.instance.SetSpinType(1);
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult != before);
        BaseSlotManager.instance.SetSpinType(0);
        var trigger = (Slot6.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.InRange(trigger.FreeSpin, 5, 8);
        Assert.InRange(trigger.wild_multiplier, 2, 5);

        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        var payline = Singleton<GoldenDragonBonusSlot>.a.reels.Select(reel => reel.symbols[2].GetCurrentIndex());
        Assert.Equal(new[] { trigger.FreeSpin, trigger.wild_multiplier }, payline);

        var answers = new System.Collections.Generic.HashSet<SlotCommon.SpinResponse>();
        Until(() => { answers.Add(BaseSlotManager.instance.SpinResult); return BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready; });
        answers.Remove(trigger);
        Assert.Equal(trigger.FreeSpin + answers.Sum(answer => answer.NewFreeSpin), answers.Count);
        var resultScore = Singleton<GoldenDragonBonusSlot>.a.transform.Find("ResultScore").GetComponent<TMPro.TextMeshPro>();
        Until(() => resultScore.text == answers.Sum(answer => answer.TotalWin).ToString("#,##0"));
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }
}
