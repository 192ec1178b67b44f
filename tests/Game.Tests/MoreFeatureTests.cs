using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>More of the machines' own features (RedWall's jackpot, FortuneCash's bet by symbol column, FortuneIngots' free-spin counters), from the program's start.</summary>
public class MoreFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public MoreFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>RedWall's "Jackpot" (2): its jackpot as its counter shows it at the bet, in the jackpot overlay, paid beside the lines.</summary>
    [Fact]
    public void RedWallPaysItsJackpot()
    {
        long pot = server.Slots.Single(slot => slot.Id == 2).Pot;
        var answer = EnterAndSpin(server, 2, 3, 2, () => Field<GameObject>(JackpotManager.instance, "jackpotUI").activeSelf);
        // The pot it was shown at, the machine's on entering; won, the pot starts again from this spin's share of the bet.
        long shown = UserInfoManager.instance.GetSinglePot(SlotBet.instance.TotalBet, pot);
        Assert.Equal((1, shown, SlotBet.instance.TotalBet / 100), (answer.JackpotCount, answer.JackpotWin, answer.Progressive));
        Assert.Equal(answer.JackpotWin.ToString("#,0"), Field<TMPro.TextMeshProUGUI>(JackpotManager.instance, "jackpotUIText").text);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(Util.ToNumber(answer.Coin), Profile.instance.TextCoin.text);
    }

    /// <summary>
    /// FortuneCash's bet by symbol column: the popup's bet of the first column, stepped up twice, shows 3 credits; the total
    /// bet is the bet times all columns' credits, the shown symbols of that column's chip group (1 to 9) show their number at 3, and the spin costs that total.
    /// </summary>
    [Fact]
    public void FortuneCashBetsBySymbolColumn()
    {
        StartAndSignIn(server);
        EnterSlot(8);
        var column = GameObject.Find("Slot8/FortuneCashPopupManager/BetText0").GetComponent<FortuneCashBetText>();
        column.ChangeNumber(1);
        column.ChangeNumber(1);
        Assert.Equal("3", GameObject.Find("Slot8/FortuneCashPopupManager/Credits0").GetComponent<TMPro.TextMeshPro>().text);
        long total = SlotBet.instance.Bet * (3 + 1 + 1 + 1 + 1);
        Assert.Equal(total.ToString("#,0"), SlotBet.instance.TextBet.text);
        long coinBefore = UserInfoManager.Point.Coin;
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult.ReelStop != null && Ready);
        var answer = BaseSlotManager.instance.SpinResult;
        Assert.Equal(coinBefore - total + answer.TotalWin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.All(BaseSlotMachine.instance.reels.SelectMany(reel => reel.symbols.Skip(1).Take(3)).Where(symbol => symbol.GetCurrentIndex() / 10 == 0),
            symbol => Assert.Equal("Number3(Clone)", Field<GameObject>(symbol, "m_MyCurrentNumber").name));
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>Enters FortuneIngots, spins its "Scatter" (1) and sets freeSpinType for the free spins, which then play on their own.</summary>
    FortuneIngotsFreeSpinManager EnterFortuneIngotsFreeSpins(int freeSpinType)
    {
        StartAndSignIn(server);
        EnterSlot(1);
        BaseSlotManager.instance.SetSpinType(1);
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        BaseSlotManager.instance.SetSpinType(freeSpinType);
        return ((FortuneIngotsSlotManager)BaseSlotManager.instance).freeManager;
    }

    /// <summary>
    /// FortuneIngots' free spins (each a "Jackpot5", 2, to win): the played counter shows the server's count of free spins
    /// played, the spins left count down to 0, and the result shows the round's wins as the server paid them.
    /// </summary>
    [Fact]
    public void FortuneIngotsCountsItsFreeSpinsPlayed()
    {
        var free = EnterFortuneIngotsFreeSpins(2);
        Until(() => BaseSlotManager.instance.SpinResult.PlayedFreeSpin == 1);
        Assert.Equal(("9", "1"), (free.freeSpinsText.text, free.freeSpinsPlayedText.text));
        Until(() => free.resultScoreText.gameObject.activeSelf);
        Assert.Equal(("0", BaseSlotManager.instance.SpinResult.PlayedFreeSpin.ToString()), (free.freeSpinsText.text, free.freeSpinsPlayedText.text));
        Assert.Equal(BaseSlotManager.instance.GetFreeWins().ToString("#,0"), free.resultScoreText.text);
        Assert.True(BaseSlotManager.instance.GetFreeWins() > 0);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// FortuneIngots' "Scatter" in a free spin: its scatters (three or more) add as many free spins, shown by the third increase
    /// panel; the spins left follow the server's down to 0, and all the free spins played are counted.
    /// </summary>
    [Fact]
    public void FortuneIngotsAddsAFreeSpinAScatterInItsFreeSpins()
    {
        var free = EnterFortuneIngotsFreeSpins(1);
        Until(() => BaseSlotManager.instance.SpinResult.PlayedFreeSpin == 1);
        BaseSlotManager.instance.SetSpinType(0);
        var retrigger = BaseSlotManager.instance.SpinResult;
        Assert.Equal(retrigger.ScatterCount, retrigger.NewFreeSpin);
        Until(() => free.freeSpinIncreaseObj[2].activeSelf);
        Until(() => BaseSlotManager.instance.SpinResult != retrigger);
        Assert.Equal(BaseSlotManager.instance.SpinResult.FreeSpin.ToString(), free.freeSpinsText.text);
        Until(() => free.resultScoreText.gameObject.activeSelf);
        Assert.Equal(("0", BaseSlotManager.instance.SpinResult.PlayedFreeSpin.ToString()), (free.freeSpinsText.text, free.freeSpinsPlayedText.text));
        Assert.Empty(StandIn.Exceptions);
    }
}
