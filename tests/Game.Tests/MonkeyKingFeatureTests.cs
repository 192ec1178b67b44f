using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>MonkeyKing's (slot 3) extra bonus and jackpot, asked for through its debug panel's spin types (Slot3Debug), from the program's start.</summary>
public class MonkeyKingFeatureTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public MonkeyKingFeatureTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    GameServer.SlotMachine Machine { get { return server.Slots.Single(slot => slot.Id == 3); } }

    /// <summary>Whether reel shows the server's strip stopped at stop on its three rows (below the hidden symbol).</summary>
    bool Shows(int reel, int stop)
    {
        return Enumerable.Range(0, Machine.RowCount).All(row => BaseSlotMachine.instance.reels[reel].symbols[row + 1].GetCurrentIndex() == Machine.SymbolAt(reel, stop, row));
    }

    /// <summary>
    /// The bonus choice the extra bonus opens: the 8x choice tapped (not the 5x its timer picks) is sent to the server, whose free spins the machine
    /// then plays; the coins are the spin's answer.
    /// </summary>
    void PicksTheBonus(Slot3.SpinResponse answer, int button = 0)
    {
        Until(() => GameObject.Find("Slot3/MonkeyKingBonusSelectManager") != null);
        Tap("Slot3/MonkeyKingBonusSelectManager/BonusButton" + button);
        Until(() => BaseSlotManager.instance.IsFreeSpinMode);
        Assert.Equal(new[] { 8, 5, 3 }[button], ((MonkeyKingSlotManager)BaseSlotManager.instance).UserSelectMultiply);
        Assert.Equal(server.Users.Single(user => user.Online).FreeSpins["slot-03"], Singleton<MonkeyKingFreeSpinManager>.instance.GetFreeSpins());
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// "ExtraD" (1): the DIRECT extra bonus; the middle reels land on the scatter (symbol 200) in the middle row,
    /// and the bonus choice opens.
    /// </summary>
    [Fact]
    public void MonkeyKingExtraDirectLandsTheScattersAndOpensTheBonusChoice()
    {
        StartAndSignIn(server);
        EnterSlot(3);
        var answer = SpinWith<Slot3.SpinResponse>(1);
        Assert.Equal((int)MKGameMode.EXTRA_BONUS_MODE.DIRECT, answer.extra_type);
        Until(() => BaseSlotMachine.instance.reels.All(reel => reel.IsStopped));
        Assert.Equal(MKGameMode.EXTRA_BONUS_MODE.DIRECT, MKGameMode.instance.gameMode);
        Assert.All(Enumerable.Range(0, 5), reel => Assert.True(Shows(reel, answer.ReelStop[reel])));
        Assert.All(new[] { 1, 2, 3 }, reel => Assert.Equal(200, BaseSlotMachine.instance.reels[reel].symbols[2].GetCurrentIndex()));
        PicksTheBonus(answer);
    }

    /// <summary>
    /// A second bonus in one session opens the choice with its three buttons on again: the 3x choice tapped gives its free spins and
    /// peaches, and the round ends paying what the win display shows.
    /// </summary>
    [Fact]
    public void MonkeyKingsSecondBonusChoiceTakesATap()
    {
        StartAndSignIn(server);
        EnterSlot(3);
        PicksTheBonus(SpinWith<Slot3.SpinResponse>(1));
        Until(() => !BaseSlotManager.instance.IsFreeSpinMode && Ready);
        var second = SpinWith<Slot3.SpinResponse>(1);
        PicksTheBonus(second, 2);
        Until(() => !BaseSlotManager.instance.IsFreeSpinMode && Ready);
        Assert.Equal((UserInfoManager.Point.Coin - second.Coin).ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
    }

    /// <summary>
    /// "ExtraR" (2): the RETURN extra bonus; reel 4 first stops with the scatter just under its rows, then spins back up
    /// onto reel_stop2, the scatter in its middle row, and the bonus choice opens.
    /// </summary>
    [Fact]
    public void MonkeyKingExtraReturnSpinsReelFourBackOntoTheScatter()
    {
        StartAndSignIn(server);
        EnterSlot(3);
        var answer = SpinWith<Slot3.SpinResponse>(2);
        Assert.Equal((int)MKGameMode.EXTRA_BONUS_MODE.RETURN, answer.extra_type);
        Until(() => BaseSlotMachine.instance.reels.All(reel => reel.IsStopped));
        Assert.True(Shows(3, answer.ReelStop[3]));
        Assert.Equal(200, BaseSlotMachine.instance.reels[3].symbols[4].GetCurrentIndex());
        Until(() => BaseSlotMachine.instance.reels[3].IsStopped && Shows(3, answer.reel_stop2));
        Assert.Equal(200, BaseSlotMachine.instance.reels[3].symbols[2].GetCurrentIndex());
        PicksTheBonus(answer);
    }

    /// <summary>
    /// "Jackpot" (4): the jackpot its counter shows at the bet is won; the jackpot overlay shows it, the win display
    /// the spin's total, and the coins are the answer's.
    /// </summary>
    [Fact]
    public void MonkeyKingPaysTheJackpotItShows()
    {
        StartAndSignIn(server);
        EnterSlot(3);
        string shown = UserInfoManager.instance.GetSinglePot(SlotBet.instance.TotalBet, Machine.Pot).ToString("#,0");
        Until(() => GameObject.Find("Slot3/jackpotText").GetComponent<TMPro.TextMeshPro>().text == shown);
        long coinBefore = UserInfoManager.Point.Coin;
        var answer = SpinWith<Slot3.SpinResponse>(4);
        Assert.Equal(shown, answer.JackpotWin.ToString("#,0"));
        Until(() => GameObject.Find("Slot3/JackpotManager/jackpotUI") != null);
        Assert.Equal(shown, GameObject.Find("Slot3/JackpotManager/jackpotUIText").GetComponent<TMPro.TextMeshProUGUI>().text);
        Until(() => Ready);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Equal(coinBefore - SlotBet.instance.TotalBet + answer.TotalWin, answer.Coin);
        Assert.Equal(answer.Coin, UserInfoManager.Point.Coin);
        Assert.Empty(StandIn.Exceptions);
    }
}
