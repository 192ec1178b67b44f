using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>Panda's (slot 5) own features, asked for through its debug panel's spin types, from the program's start.</summary>
public class PandaFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public PandaFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    long ServerCoin { get { return server.Users.Single(user => user.Online).Coin; } }

    /// <summary>
    /// Panda's "Extra4" (3) in the free spins its "Scatter" (1) wins (bonus symbol 11: red): the first four reels are extra
    /// reels, turned to red bamboo on every row with the big bamboo of four; each line pays its four bamboos, and the win
    /// shown and the coins after the round are the server's.
    /// </summary>
    [Fact]
    public void PandaExtraReelsTurnToBambooAndPayInFreeSpins()
    {
        StartAndSignIn(server);
        EnterSlot(5);
        var before = BaseSlotManager.instance.SpinResult;
        BaseSlotManager.instance.SetSpinType(1);
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult != before);
        var trigger = BaseSlotManager.instance.SpinResult;
        BaseSlotManager.instance.SetSpinType(3);
        Until(() => BaseSlotManager.instance.SpinResult != trigger);
        BaseSlotManager.instance.SetSpinType(0);
        var extra = (Slot5.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(1, extra.extra);
        Assert.Equal(new[] { 1, 1, 1, 1, 0 }, extra.extra_reel);

        var machine = server.Slots.Single(slot => slot.Id == 5);
        var reels = BaseSlotMachine.instance.reels;
        Until(() => reels[0].symbols[1].GetCurrentIndex() == 31);
        for (int row = 1; row <= 3; row++)
        {
            Assert.All(reels.Take(4), reel => Assert.True(reel.symbols[row].transform.Find("Symbol" + (30 + row)).gameObject.activeSelf));
            Assert.Equal(machine.SymbolAt(4, extra.ReelStop[4], row - 1), reels[4].symbols[row].GetCurrentIndex());
        }
        Assert.True(((PandaSymbols)reels[0].symbols[1]).BigBambooAni[1].activeSelf);
        Assert.All(extra.Paylines, line => Assert.Equal(4, line.Count));
        Assert.Equal(machine.Lines.Length, extra.Paylines.Length);
        Until(() => WinCoin.instance.CoinText.text == extra.TotalWin.ToString("#,0"));

        Until(() => BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready);
        Assert.Equal(ServerCoin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }
}
