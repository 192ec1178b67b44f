using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>GoldenTree's (Slot15) extra pick mode and free-spin wilds asked through its debug panel, played from the program's start.</summary>
public class GoldenTreeFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public GoldenTreeFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>
    /// The debug panel's "Extra" alone: the extra effect plays and fills the tree to its top, the pick mode opens on the
    /// pot of the middle cell's symbol; six picks reveal it a third time, its popup shows, and it is paid beside the total win.
    /// </summary>
    [Fact]
    public void GoldenTreeExtraFillsTheTreeAndPicks()
    {
        EnterAndSpin(server, 15);
        BaseSlotManager.instance.SetSpinType(2);
        SpinButton.instance.OnPointerClick(null);
        var tree = Field<GoldenTreeTree>(BaseJackpotManager.instance, "m_TreeObject");
        Until(() => Field<GameObject>(BaseSlotMachine.instance, "ExtraEffect").activeSelf);
        Until(() => Field<int>(tree, "m_TreeLevel") == 10);
        var coins = Field<GoldenTreeCoins[]>(BaseJackpotManager.instance, "Coins");
        for (int picked = 0; picked < 6; picked++)
        {
            Until(() => ((GoldenTreeSlotManager)BaseSlotManager.instance).isPickmode && !Field<GameObject>(BaseJackpotManager.instance, "m_PickmodeAlarm").activeSelf);
            coins[picked].SendMessage("OnMouseDown");
        }
        var answer = (Slot15.SpinResponse)BaseSlotManager.instance.SpinResult;
        var slot = server.Slots.Single(s => s.Id == 15);
        int pot = slot.SymbolAt(2, answer.ReelStop[2], 1) % 4;
        Assert.Null(answer.pickMode);
        Assert.Equal(pot, answer.extraPickMode.Type);
        Until(() => Field<GameObject[]>(BaseJackpotManager.instance, "m_JackpotPopups")[pot].activeSelf);
        Until(() => Ready);
        StandIn.Step(60);
        Assert.Equal((answer.TotalWin + answer.JackpotWin).ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The debug panel's "Scatter", its popup's start button clicked, then in the free spins StackReel_2 and ActionReel_3:
    /// the third reel (2) stops all wild (100), the fourth (3) rolls wilds (101) while it spins
    /// and stops on its strip; the win is shown and paid.
    /// </summary>
    [Fact]
    public void GoldenTreeFreeSpinsStackAndActionWilds()
    {
        EnterAndSpin(server, 15);
        BaseSlotManager.instance.SetSpinType(1);
        SpinButton.instance.OnPointerClick(null);
        Until(() => GameObject.Find("Slot15/GoldenTreeFreespinManager/BonusPopup0/StartButton") != null);
        GameObject.Find("Slot15/GoldenTreeFreespinManager/BonusPopup0/StartButton").SendMessage("OnMouseDown");
        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        BaseSlotManager.instance.SetSpinType((2 << 16) + (3 << 20));
        var reels = BaseSlotMachine.instance.reels;
        Until(() => reels[3].symbols.Any(symbol => symbol.GetCurrentIndex() == 101));
        Until(() => Ready);
        var answer = (Slot15.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(new[] { false, false, true, false, false }, answer.bonusMode.stackReel);
        Assert.Equal(new[] { false, false, false, true, false }, answer.bonusMode.wildAction);
        var slot = server.Slots.Single(s => s.Id == 15);
        for (int reel = 0; reel < slot.ReelCount; reel++)
            for (int row = 0; row < slot.RowCount; row++)
                Assert.Equal(reel == 2 ? 100 : slot.SymbolAt(reel, answer.ReelStop[reel], row), reels[reel].symbols[row + BaseSlotMachine.instance.hideColNum].GetCurrentIndex());
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }
}
