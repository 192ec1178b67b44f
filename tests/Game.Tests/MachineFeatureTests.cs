using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>The features of CutieCat, GreatFortunePond, BeautifulGoddess, SweetieGangxi, GoldenFrog and FortuneFullmoonBridge, played from the program's start (Slots11To22Tests's way).</summary>
public class MachineFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public MachineFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>
    /// GreatFortunePond: a line win with a scatter shown (on the last reel's top row) turns the multiplier reel, which stops
    /// where the server said with its middle multiplier (300 to 303: x2 to x5) lit; the lines' win times that is shown and paid.
    /// </summary>
    [Fact]
    public void GreatFortunePondMultiplierReelMultipliesTheLineWin()
    {
        var stops = EnterAndSpin(server, 10).ReelStop.ToArray();
        var slot = server.Slots.Single(s => s.Id == 10);
        stops[4] = (Array.IndexOf(slot.Strips[4], slot.Scatter) - slot.HiddenRows + slot.Strips[4].Length) % slot.Strips[4].Length;
        BaseSlotManager.instance.SetDebug_StopIndexs(stops);
        var answer = (Slot10.SpinResponse)Slots11To22FeatureTests.SpinAgain(0);
        Assert.True(answer.IsMultiReelSpin);
        var multiplier = GreatFortunePondMultiSlot.a.reels.symbols[2];
        var strip = GreatFortunePondMultiSlot.a.reels.reelStips;
        Assert.Equal(strip[(answer.MultiReelIndex + 2) % strip.Length], multiplier.GetCurrentIndex());
        Assert.True(multiplier.transform.Find("Prize" + multiplier.GetCurrentIndex()).gameObject.activeSelf);
        Assert.Equal(answer.NormalWin * (multiplier.GetCurrentIndex() - 300 + 2), answer.TotalWin);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>
    /// GreatFortunePond's "Scatter": the scatters (200) it stops on the first, third and fifth reels' middle row are lit, its enter
    /// popup opens the free spins, played on their own, and the exit popup shows the round's total as the server paid it; the coins
    /// end as the server's.
    /// </summary>
    [Fact]
    public void GreatFortunePondPlaysItsFreeSpins()
    {
        StartAndSignIn(server);
        EnterSlot(10);
        var trigger = SpinWith(1);
        Until(() => new[] { 0, 2, 4 }.All(reel => BaseSlotMachine.instance.reels[reel].symbols[2].symbolInfo.Single(info => info.symbolIndex == 200).prizeSymbol.activeSelf));
        var answers = new System.Collections.Generic.HashSet<SlotCommon.SpinResponse>();
        Assert.True(StandIn.StepUntil(() => { answers.Add(BaseSlotManager.instance.SpinResult); return BaseSlotManager.instance.SpinResult.PlayedFreeSpin > 0
            && BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready; }, 40000), string.Join("\n", StandIn.Exceptions));
        answers.Remove(trigger);
        Assert.Equal(trigger.FreeSpin + answers.Sum(answer => answer.NewFreeSpin), answers.Count);
        Assert.Equal(answers.Sum(answer => answer.TotalWin), BaseSlotManager.instance.GetFreeWins());
        Assert.Equal(BaseSlotManager.instance.GetFreeWins().ToString("#,0"), Field<TMPro.TextMeshProUGUI>(GreatFortunePondFreeSpinManager.a, "m_ResultScore").text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// BeautifulGoddess's "Scatter3": its free spins; in them its "Scatter2": two scatters add two free spins, its plus popup
    /// showing 2; all are played, and the coins end as the server's.
    /// </summary>
    [Fact]
    public void BeautifulGoddessTwoScattersAddTwoFreeSpins()
    {
        EnterAndSpin(server, 11);
        int won = SpinWith(3).NewFreeSpin;
        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        BaseSlotManager.instance.SetSpinType(2);
        Until(() => BaseSlotManager.instance.SpinResult.NewFreeSpin == 2);
        BaseSlotManager.instance.SetSpinType(0);
        // The plus popup shows the number 2 (its first number).
        var plusNumber = Field<SpriteRenderer>(BeautifulGoddessFreeSpinManager.a, "m_PlusNumber");
        Until(() => plusNumber.sprite != null);
        Assert.Same(Field<Sprite[]>(BeautifulGoddessFreeSpinManager.a, "m_Numbers")[0], plusNumber.sprite);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 40000), string.Join("\n", StandIn.Exceptions));
        Assert.Equal(won + 2, BaseSlotManager.instance.SpinResult.PlayedFreeSpin);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// SweetieGangxi: a stop on marble 3 makes its jackpot ready; the next stop there wins the jackpot, the pot's share at the bet
    /// as the machine shows it, paid beside the marble's win, and the ready state ends; the coins end as the server's.
    /// </summary>
    [Fact]
    public void SweetieGangxiWinsItsJackpotOnTheSpinAfterReady()
    {
        EnterAndSpin(server, 12, 4);
        BaseSlotManager.instance.SetDebug_StopIndexs(new[] { 3 });
        var ready = (Slot12.SpinResponse)Slots11To22FeatureTests.SpinAgain(0);
        var manager = (SweetieGangxiSlotManager)BaseSlotManager.instance;
        Assert.True(ready.JackpotReady);
        Assert.True(manager.JackpotReady);
        long shownPot = UserInfoManager.instance.GetSinglePot(((MultipleSlotUI)BaseSlotUI.instance).TotalBetting(), ready.Progressive);
        var answer = (Slot12.SpinResponse)Slots11To22FeatureTests.SpinAgain(0);
        Assert.Equal((1, false), (answer.JackpotCount, answer.JackpotReady));
        Assert.Equal(shownPot, answer.JackpotWin);
        Assert.Equal(answer.JackpotWin.ToString("#,0"), Field<TMPro.TextMeshProUGUI>(JackpotManager.instance, "jackpotUIText").text);
        Assert.False(manager.JackpotReady);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, answer.Coin);
        Assert.Equal(ready.Coin - ((MultipleSlotUI)BaseSlotUI.instance).TotalBetting() + answer.TotalWin + answer.JackpotWin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>
    /// SweetieGangxi's debug panel: with "Custom_Normal" turned off, a marble's toggle stops the head on that marble, lit and paid;
    /// turning "Custom_Normal" back on lets the head stop at random again.
    /// </summary>
    [Fact]
    public void SweetieGangxiDebugTogglesStopTheHeadOnAMarble()
    {
        EnterAndSpin(server, 12, 4);
        Tap("SlotUI/SlotDebug/Custom/Custom_Normal");
        Tap("SlotUI/SlotDebug/Custom/7");
        var answer = Slots11To22FeatureTests.SpinAgain(0);
        Assert.Equal(new[] { 7 }, answer.ReelStop);
        Assert.Contains(BaseSlotMachine.instance.reels[0].symbols[7].transform.Cast<Transform>(), light => light.gameObject.activeSelf);
        Assert.Equal(answer.TotalWin.ToString("#,0"), ((GangXiWinCoin)WinCoin.instance).CoinPro.text);
        Tap("SlotUI/SlotDebug/Custom/Custom_Normal");
        Assert.Null(Field<int[]>(BaseSlotManager.instance, "debug_StopIndexs"));
    }

    /// <summary>
    /// CutieCat: its wild (100) on the third reel's top row counts as the line's symbol and doubles the line's win; the wild's
    /// x2 overlay is shown on it, and the doubled win is shown and paid.
    /// </summary>
    [Fact]
    public void CutieCatWildDoublesItsLineWithItsOverlay()
    {
        var first = EnterAndSpin(server, 9);
        var slot = server.Slots.Single(s => s.Id == 9);
        var stops = first.ReelStop.ToArray();
        stops[2] = (Array.IndexOf(slot.Strips[2], GameServer.SlotMachine.Wild) - slot.HiddenRows + slot.Strips[2].Length) % slot.Strips[2].Length;
        BaseSlotManager.instance.SetDebug_StopIndexs(stops);
        var answer = Slots11To22FeatureTests.SpinAgain(0);
        Assert.Equal(2, answer.Overlay[2, 2]);
        var wild = (CutieCatSymbol)BaseSlotMachine.instance.reels[2].symbols[1];
        Assert.Equal(100, wild.GetCurrentIndex());
        Assert.True(wild.transform.Find(BasePrizeManager.instance.IsBigWin() ? "BigMulti2" : "Multi2").gameObject.activeSelf);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>
    /// GoldenFrog's "Scatter" in its free spins: three scatters add free spins, its plus popup showing the number of three
    /// scatters; all are played, and the coins end as the server's.
    /// </summary>
    [Fact]
    public void GoldenFrogScattersAddFreeSpinsInItsFreeSpins()
    {
        EnterAndSpin(server, 20);
        int won = SpinWith(1).NewFreeSpin;
        // The entry popup waits for a click on its collider.
        Until(() => BaseSlotManager.instance.GetState() == (int)BaseSlotManager.GameState.FREE_ENTER);
        StandIn.Step(30);
        GameObject.Find("Slot20/GoldenFrogPopupManager").SendMessage("OnMouseDown");
        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        BaseSlotManager.instance.SetSpinType(1);
        Until(() => BaseSlotManager.instance.SpinResult.NewFreeSpin > 0 && BaseSlotManager.instance.SpinResult.PlayedFreeSpin > 0);
        int added = BaseSlotManager.instance.SpinResult.NewFreeSpin;
        BaseSlotManager.instance.SetSpinType(0);
        var plusNumber = Field<SpriteRenderer>(GoldenFrogFreeSpinManager.a, "AddFreeSpinsRenderer");
        Until(() => plusNumber.sprite != null);
        Assert.Same(Field<Sprite[]>(GoldenFrogFreeSpinManager.a, "AddFreeSpinsNum")[1], plusNumber.sprite);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 40000), string.Join("\n", StandIn.Exceptions));
        Assert.Equal(won + added, BaseSlotManager.instance.SpinResult.PlayedFreeSpin);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// FortuneFullmoonBridge's "Scatter" in its full moon mode: the full moon roulette spins twice and shows
    /// the free spins' multiplier; the free spins are played, the round's wins shown, and the coins end as the server's.
    /// A tap on the free spins' popup and on the roulette's start popups starts them; the free spins leave the full moon's count shown when
    /// they were won, whose last spin after them ends the mode.
    /// </summary>
    [Fact]
    public void FortuneFullmoonBridgeFullMoonRouletteAddsItsTwoStops()
    {
        EnterAndSpin(server, 22);
        Assert.True(((Slot22.SpinResponse)Slots11To22FeatureTests.SpinAgain(2)).ShowFullMoon);
        var won = (Slot22.SpinResponse)SpinWith(1);
        foreach (var popup in new[] { "Slot22/FortuneFullmoonBridgeFreeSpinManager/FullMoonPopup", "Slot22/FortuneFullmoonBridgeRouletteManager/StartPopup", "Slot22/FortuneFullmoonBridgeRouletteManager/StartPopup" })
        {
            Until(() => GameObject.Find(popup) != null);
            GameObject.Find(popup).SendMessage("OnMouseDown");
            // It closes within 2 s, not on its 30 s timer.
            Until(() => GameObject.Find(popup) == null, 60);
        }
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.IsFreeSpinMode, 20000), string.Join("\n", StandIn.Exceptions));
        Assert.Equal(2, won.BonusMultiplierList.Length);
        Assert.Equal("x" + won.BonusMultiplier, FortuneFullmoonBridgeRouletteManager.instance.BonusMultiText.text);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 40000), string.Join("\n", StandIn.Exceptions));
        Assert.Equal(BaseSlotManager.instance.GetFreeWins().ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        var manager = (FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance;
        Assert.True(manager.isFullmoonMode);
        Assert.Equal(won.FullMoonQueueRemaingCount.ToString(), FortuneFullmoonBridgeBackgroundController.instance.FullMoonStackText.text);
        Assert.True(((Slot22.SpinResponse)Slots11To22FeatureTests.SpinAgain(0)).EndFullMoon);
        Assert.False(manager.isFullmoonMode);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// BeautifulGoddess's wild (100) on the third reel's top row counts as the line's symbol; in its free spins ("Scatter3") it
    /// doubles the line's win, its overlay turning it to the wild x2 (102) before the win is shown; the coins end as the server's.
    /// </summary>
    [Fact]
    public void BeautifulGoddessFreeSpinsOverlayDoublesTheWildsLine()
    {
        var stops = EnterAndSpin(server, 11).ReelStop.ToArray();
        var slot = server.Slots.Single(s => s.Id == 11);
        stops[2] = (Array.IndexOf(slot.Strips[2], GameServer.SlotMachine.Wild) - slot.HiddenRows + slot.Strips[2].Length) % slot.Strips[2].Length;
        BaseSlotManager.instance.SetDebug_StopIndexs(stops);
        var trigger = SpinWith(3);
        Assert.Equal(0, trigger.Overlay[3, 2]);
        Until(() => BaseSlotManager.instance.IsFreeSpinMode && BaseSlotManager.instance.SpinResult.PlayedFreeSpin > 0);
        var answer = BaseSlotManager.instance.SpinResult;
        Assert.Equal(2, answer.Overlay[3, 2]);
        Until(() => BaseSlotMachine.instance.reels[2].symbols[1].GetCurrentIndex() == 102);
        Assert.True(StandIn.StepUntil(() => BaseSlotManager.instance.SpinResult.FreeSpin == 0 && !BaseSlotManager.instance.IsFreeSpinMode && Ready, 60000), string.Join("\n", StandIn.Exceptions));
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// The scatter is symbol 200 (BaseReel.isScatterSymbol): RedWall's "Scatter" lands it on reels 1, 3 and 5, whose scatters light as
    /// they land, each after the one before it did (RedWallSlotManager.OnReelDown, as FortunePhoenix's and GreatFortuneFirecracker's).
    /// </summary>
    [Fact]
    public void RedWallScattersLightAsTheyLand()
    {
        StartAndSignIn(server);
        EnterSlot(2);
        SpinWith(1);
        Func<int, GameObject> notable = reel => BaseSlotMachine.instance.reels[reel].symbols[2].symbolInfo.Single(info => info.symbolIndex == 200).notableSymbol;
        Until(() => notable(4).activeSelf);
        Assert.True(notable(0).activeSelf && notable(2).activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }
}
