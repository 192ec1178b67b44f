using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>The features of machines 11 to 22 asked through their debug panels, played from the program's start (Slots11To22Tests's way).</summary>
public class Slots11To22FeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public Slots11To22FeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>The debug panel's "Jackpot": the jackpot overlay shows the pot's share at the bet plus its seed bets, paid beside the lines.</summary>
    [Fact]
    public void FortuneDragonJackpotPaysItsJackpot()
    {
        var answer = (Slot13.SpinResponse)EnterAndSpin(server, 13, 3, 2, () => Field<GameObject>(JackpotManager.instance, "jackpotUI").activeSelf);
        Assert.Equal(1, answer.JackpotCount);
        Assert.Equal(answer.JackpotWin.ToString("#,0"), Field<TMPro.TextMeshProUGUI>(JackpotManager.instance, "jackpotUIText").text);
        Assert.Equal(answer.TotalWin.ToString("#,0"), ((FortuneDragonJackpotWinCoin)WinCoin.instance).CoinPro.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    /// <summary>The debug panel's "Extra_1_3": the head stops three times on one answer, each stop's marble paid and left lit, and the coins end as the server's.</summary>
    [Fact]
    public void SweetieGangxiExtraRespinStopsThreeTimes()
    {
        EnterAndSpin(server, 12, 4);
        BaseSlotManager.instance.SetSpinType(2);
        SpinButton.instance.OnPointerClick(null);
        var manager = (SweetieGangxiSlotManager)BaseSlotManager.instance;
        Until(() => manager.ExtraRespinCount > 0);
        Until(() => manager.ExtraRespinCount == 0 && Ready);
        StandIn.Step(60);
        var answer = (Slot12.SpinResponse)manager.SpinResult;
        Assert.True(answer.ExtraMultiSpin);
        Assert.Equal(3, answer.ReelStop.Length);
        Assert.Equal(3, answer.Paylines.Length);
        var reel = BaseSlotMachine.instance.reels[0];
        // The head stopped at each stop in turn, each marble kept lit (a stop on 3 or 15 lights them all: jackpot ready).
        Assert.Equal(answer.ReelStop, Field<System.Collections.Generic.List<int>>(reel, "RespinStack"));
        Assert.All(answer.ReelStop, stop => Assert.Contains(reel.symbols[stop].transform.Cast<Transform>(), light => light.gameObject.activeSelf));
        Assert.Equal(answer.TotalWin.ToString("#,0"), ((GangXiWinCoin)WinCoin.instance).CoinPro.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>Each cell shows one symbol's art at most, a trigger's cells included.</summary>
    static void OneArtACell()
    {
        Assert.All(BaseSlotMachine.instance.reels.SelectMany(reel => reel.symbols), symbol => Assert.True(symbol.symbolInfo
            .SelectMany(info => new[] { info.normalSymbol, info.notableSymbol, info.prizeSymbol, info.unuseSymbol }).Count(art => art.activeSelf) <= 1));
    }

    /// <summary>Spins again at the same stops with the debug panel's spin type and waits until the machine is ready with the new answer.</summary>
    internal static SlotCommon.SpinResponse SpinAgain(int spinType)
    {
        var before = BaseSlotManager.instance.SpinResult;
        BaseSlotManager.instance.SetSpinType(spinType);
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult != before && Ready);
        StandIn.Step(60);
        Assert.Empty(StandIn.Exceptions);
        return BaseSlotManager.instance.SpinResult;
    }

    /// <summary>
    /// The debug panel's st_3 and ac_4 (a stacked wild on the third reel, an action wild on the fourth): the third
    /// reel stops all wild (100), the fourth stops on its strip; the win is shown and paid.
    /// </summary>
    void StackedAndActionWilds(int id)
    {
        EnterAndSpin(server, id);
        var answer = SpinAgain((1 << 8) + (2 << 12));
        var slot = server.Slots.Single(s => s.Id == id);
        var reels = BaseSlotMachine.instance.reels;
        for (int reel = 0; reel < slot.ReelCount; reel++)
            for (int row = 0; row < slot.RowCount; row++)
                Assert.Equal(reel == 2 ? 100 : slot.SymbolAt(reel, answer.ReelStop[reel], row), reels[reel].symbols[row + BaseSlotMachine.instance.hideColNum].GetCurrentIndex());
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    [Fact]
    public void GoldenFrogStacksAndActionWilds()
    {
        StackedAndActionWilds(20);
        var answer = (Slot20.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(new[] { 0, 0, 1, 0, 0 }, answer.StackReel);
        Assert.Equal(new[] { 0, 0, 0, 1, 0 }, answer.ActionReel);
    }

    [Fact]
    public void FortuneFullmoonBridgeStacksAndActionWilds()
    {
        StackedAndActionWilds(22);
        Assert.Equal(new[] { 0, 0, 2, 1, 0 }, ((Slot22.SpinResponse)BaseSlotManager.instance.SpinResult).StackReel);
    }

    /// <summary>
    /// The debug panel's "FullMoon": the full moon shows and the machine enters its mode, which lasts the server's
    /// full moon spins, the stack counting them down, and leaves it on the last; the coins end as the server's.
    /// </summary>
    [Fact]
    public void FortuneFullmoonBridgePlaysItsFullMoonMode()
    {
        EnterAndSpin(server, 22);
        var manager = (FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance;
        var shown = (Slot22.SpinResponse)SpinAgain(2);
        Assert.True(shown.ShowFullMoon);
        Assert.True(manager.isFullmoonMode);
        for (int left = GameServer.SlotMachine.FullMoonSpins - 1; left >= 0; left--)
        {
            var answer = (Slot22.SpinResponse)SpinAgain(0);
            Assert.Equal(left, answer.FullMoonQueueRemaingCount);
            Assert.Equal(left == 0, answer.EndFullMoon);
            Assert.Equal(left > 0, manager.isFullmoonMode);
        }
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>
    /// The debug panel's "Scatter": the pick's free spins chosen; in them its "BlockWild2": the third reel expands to
    /// a block wild that counts as any symbol, shown over the reel; each free spin paid, and the coins end as the server's.
    /// </summary>
    [Fact]
    public void FortunePhoenixFreeSpinsExpandBlockWilds()
    {
        EnterAndSpin(server, 16);
        BaseSlotManager.instance.SetSpinType(1);
        SpinButton.instance.OnPointerClick(null);
        var manager = (FortunePhoenixSlotManager)BaseSlotManager.instance;
        Until(() => Field<GameObject>(FortunePhoenixFreespinManager.instance, "BonusPopup").activeSelf);
        FortunePhoenixFreespinManager.instance.SelectedPopup(1);
        Until(() => manager.IsFreeSpinMode);
        BaseSlotManager.instance.SetSpinType(1 << 6);
        // The block wild shown over the third reel, whose rows the expanded wild took (its top row 255, the others 254).
        Until(() => Field<GameObject[]>(FortunePhoenixWildManager.instance, "ExpandedWilds")[2] != null
            && Field<GameObject[]>(FortunePhoenixWildManager.instance, "ExpandedWilds")[2].activeSelf);
        var answer = (Slot16.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(new[] { 0, 0, 1, 0, 0 }, answer.Bonus_ExtensionWild);
        Assert.Equal(new[] { 255, 254, 254 }, Enumerable.Range(1, 3).Select(row => BaseSlotMachine.instance.reels[2].symbols[row].GetCurrentIndex()));
        Until(() => Ready);
        Assert.True(answer.TotalWin > 0);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 40000), string.Join("\n", StandIn.Exceptions));
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The debug panel's "Major": the pick mode opens; six picks reveal the server's pots in order, the third Major
    /// ends it with its marks, result and winner banner shown, and the jackpot is paid beside the lines.
    /// </summary>
    [Fact]
    public void FortuneLanternFestivalPicksItsMajorJackpot()
    {
        int picked = 0;
        Func<bool> pickSix = () =>
        {
            var picks = Field<FortuneLanternFestivalJackpotPicks[]>(BaseJackpotManager.instance, "Picks");
            if (picked < 6 && Field<bool>(picks[picked], "ready")) picks[picked++].SendMessage("OnMouseDown");
            // Then the Major's winner banner (the first, of pots 2 to 4) is shown.
            return picked == 6 && Field<GameObject[]>(BaseJackpotManager.instance, "m_Winners")[0].activeSelf;
        };
        var answer = (Slot18.SpinResponse)EnterAndSpin(server, 18, 3, 3 << 4, pickSix);
        Assert.Equal(6, picked);
        Assert.Equal(2, answer.pickMode.Type);
        Assert.Equal(new[] { 3, 2, 4, 2, 3, 2 }, answer.pickMode.Map);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
        Assert.Equal(answer.JackpotWin.ToString("#,0"), Field<TMPro.TextMeshProUGUI>(BaseJackpotManager.instance, "m_ResultScore").text);
    }

    /// <summary>
    /// In the free spins of the debug panel's "Scatter3", its lantern wild on the top row's third cell locks a wild there: the line
    /// through it pays times the wild's multiplier, its overlay value; the round is played out and the coins end as the server's.
    /// </summary>
    [Fact]
    public void FortuneLanternFestivalLanternWildMultipliesItsLine()
    {
        long paid = EnterAndSpin(server, 18).Paylines.Single(line => line.Line == 0).Win;
        SpinWith(1);
        Tap("SlotUI/SlotDebug/Wild/Wild2");
        Until(() => BaseSlotManager.instance.SpinResult.PlayedFreeSpin == 1);
        var answer = BaseSlotManager.instance.SpinResult;
        Assert.Contains(answer.Overlay[3, 2], new[] { 2, 5, 8 });
        Assert.Equal(paid * answer.Overlay[3, 2], answer.Paylines.Single(line => line.Line == 0).Win);
        Until(() => FortuneLanternFestivalLanternManager.instance.WildSymbols[3 * 5 + 2]?.gameObject.activeSelf == true);
        Until(() => BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 60000);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>The debug panel's "Trigger" twice: each trigger raises the cake to the server's trigger level, and the spins still pay.</summary>
    [Fact]
    public void FortuneLanternFestivalTriggersRaiseTheCake()
    {
        EnterAndSpin(server, 18);
        for (int level = 1; level <= 2; level++)
        {
            var answer = (Slot18.SpinResponse)SpinAgain(2 << 8);
            Assert.Equal(level, answer.trigger.Level);
            Assert.Equal(level, FortuneLanternFestivalPickCake.instance.CakeLevel);
            Assert.True(((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).ParticleOver);
            Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        }
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>The debug panel's "Trigger" twice: each trigger raises the tree to the server's trigger level, its front glow showing it, and the spins still pay.</summary>
    [Fact]
    public void GoldenTreeTriggersGrowTheTree()
    {
        EnterAndSpin(server, 15);
        var tree = Field<GoldenTreeTree>(BaseJackpotManager.instance, "m_TreeObject");
        for (int level = 1; level <= 2; level++)
        {
            var answer = (Slot15.SpinResponse)SpinAgain(2 << 8);
            Assert.Equal(level, answer.trigger.Level);
            Assert.Equal(level, GoldenTreeJackpotTrigger.instance.TriggerLevel);
            Assert.Equal(level, Field<int>(tree, "m_TreeLevel"));
            Assert.Equal(Enumerable.Range(0, 10).Select(glow => glow == level - 1), Field<GameObject[]>(tree, "FrontGlow").Select(glow => glow.activeSelf));
            Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
            OneArtACell();
        }
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>
    /// The debug panel's "Major": the tree's pick mode opens; six coin picks reveal the server's pots in order, the third
    /// Major ends it with its popup and winner banner shown, and the jackpot is shown and paid beside the lines' total win.
    /// </summary>
    [Fact]
    public void GoldenTreePicksItsMajorJackpot()
    {
        EnterAndSpin(server, 15);
        BaseSlotManager.instance.SetSpinType(3 << 4);
        SpinButton.instance.OnPointerClick(null);
        var coins = Field<GoldenTreeCoins[]>(BaseJackpotManager.instance, "Coins");
        for (int picked = 0; picked < 6; picked++)
        {
            // Each coin is picked once the pick mode's alarm is over.
            Until(() => ((GoldenTreeSlotManager)BaseSlotManager.instance).isPickmode && !Field<GameObject>(BaseJackpotManager.instance, "m_PickmodeAlarm").activeSelf);
            coins[picked].SendMessage("OnMouseDown");
        }
        Until(() => Field<GameObject[]>(BaseJackpotManager.instance, "m_JackpotPopups")[2].activeSelf);
        Until(() => Field<GameObject[]>(BaseJackpotManager.instance, "Winners")[2].activeSelf);
        Until(() => Ready);
        StandIn.Step(60);
        var answer = (Slot15.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(2, answer.pickMode.Type);
        Assert.Equal((answer.TotalWin + answer.JackpotWin).ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>The debug panel's "Trigger" twice: each trigger fills the jackpot meter to the server's trigger level, and the spins still pay.</summary>
    [Fact]
    public void GreatFortuneFirecrackerTriggersFillTheMeter()
    {
        EnterAndSpin(server, 17);
        for (int level = 1; level <= 2; level++)
        {
            var answer = (Slot17.SpinResponse)SpinAgain(2 << 8);
            Assert.Equal(level, answer.trigger.Level);
            Assert.Equal(level, GreatFortuneFirecrackerJackpotTrigger.instance.TriggerLevel);
            Assert.True(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.instance).ParticleOver);
            Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
            OneArtACell();
        }
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>
    /// The debug panel's "Major": the meter fills, the pick round opens; six coin picks reveal the server's pots in order, the
    /// third Major ends it with its result and winner banner shown, and the jackpot is shown and paid beside the lines' total win.
    /// </summary>
    [Fact]
    public void GreatFortuneFirecrackerPicksItsMajorJackpot()
    {
        EnterAndSpin(server, 17);
        BaseSlotManager.instance.SetSpinType(3 << 4);
        SpinButton.instance.OnPointerClick(null);
        var coins = Field<GreatFortuneFirecrackerPickCoin[]>(BaseJackpotManager.instance, "Coins");
        for (int picked = 0; picked < 6; picked++)
        {
            Until(() => Field<bool>(coins[picked], "ready"));
            coins[picked].SendMessage("OnMouseDown");
        }
        Until(() => Field<GameObject[]>(BaseJackpotManager.instance, "JackpotResultPopupBG")[2].activeSelf);
        Until(() => Field<GameObject[]>(BaseJackpotManager.instance, "Winners")[2].activeSelf);
        Until(() => Ready);
        StandIn.Step(60);
        var answer = (Slot17.SpinResponse)BaseSlotManager.instance.SpinResult;
        Assert.Equal(2, answer.pickMode.Type);
        Assert.Equal(answer.JackpotWin.ToString("#,0"), Field<TMPro.TextMeshProUGUI>(BaseJackpotManager.instance, "JackpotResultPopupText").text);
        Assert.Equal((answer.TotalWin + answer.JackpotWin).ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

}
