using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;
using static Slots11To22FeatureTests;

/// <summary>LionDancing's jackpot trigger and pick mode asked through its debug panel, played from the program's start (Slots11To22Tests's way).</summary>
public class LionDancingFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public LionDancingFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>The debug panel's "Trigger" twice: the middle cell's trigger fires and lights the red light one level up each time, and the spins still pay.</summary>
    [Fact]
    public void LionDancingTriggersLightTheRedLight()
    {
        EnterAndSpin(server, 4);
        var redLight = LDRedLight.instance;
        var slot = server.Slots.Single(s => s.Id == 4);
        for (int level = 1; level <= 2; level++)
        {
            var answer = (Slot4.SpinResponse)SpinAgain(2);
            Assert.Equal(1, answer.triggerBitmap[1, 2]);
            Assert.Equal(level, answer.chargeLevel);
            Assert.Equal(7, LDJackpotTriggerManager.instance.isExist());
            // The light shown is the level reached, and the reels show the server's symbols, the one the trigger fired from too.
            Assert.Equal(new[] { true, false }, new[] { level, level + 1 }.Select(shown => Field<GameObject>(redLight, "lv" + shown).activeSelf));
            for (int reel = 0; reel < slot.ReelCount; reel++)
                for (int row = 0; row < slot.RowCount; row++)
                    Assert.Equal(slot.SymbolAt(reel, answer.ReelStop[reel], row), BaseSlotMachine.instance.reels[reel].symbols[row + 1].GetCurrentIndex());
            Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        }
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>
    /// The debug panel's "Trigger" until the red light is charged to its top: that trigger opens the pick mode's stage;
    /// six picks reveal the server's pots in order, the third of its pot ends it with the score board showing the pot's
    /// coin, and the reel win plus the coin is shown and paid.
    /// </summary>
    [Fact]
    public void LionDancingPicksItsJackpot()
    {
        EnterAndSpin(server, 4);
        for (int charge = 1; charge < GameServer.SlotMachine.ChargeToPick; charge++) SpinAgain(2);
        BaseSlotManager.instance.SetSpinType(2);
        long coinBefore = UserInfoManager.Point.Coin;
        SpinButton.instance.OnPointerClick(null);
        var stage = GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>();
        var picks = Field<LDRedLightPick[]>(stage, "RLDPick");
        for (int picked = 0; picked < 6; picked++)
        {
            // Each tile is picked once it is shown (and started).
            Until(() => picks[picked].gameObject.activeInHierarchy);
            StandIn.Step(1);
            picks[picked].SendMessage("OnMouseDown");
        }
        var board = Field<TMPro.TextMeshPro>(stage, "redScoreBoardOnScore");
        Until(() => board.text != "");
        var answer = (Slot4.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(answer.pickMode.Coin.ToString("#,0"), board.text);
        Assert.Equal(((LDPickModeManager.TYPE)answer.pickMode.Type) + " JACKPOT", Field<TMPro.TextMeshPro>(stage, "redScoreBoardOnText").text);
        Assert.Equal(3, picks.Count(pick => pick.GetCurrState() == LDRedLightPick.STATE.MINI_PRIZE + 2 * (answer.pickMode.Type - 1)));
        Until(() => Ready);
        StandIn.Step(60);
        Assert.Equal(0, answer.chargeLevel);
        Assert.Equal((answer.TotalWin + answer.pickMode.Coin).ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(coinBefore - SlotBet.instance.TotalBet + answer.TotalWin + answer.pickMode.Coin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }
}
