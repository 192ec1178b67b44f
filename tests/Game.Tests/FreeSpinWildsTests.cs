using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>The wilds, peaches and crackers MonkeyKing, Panda and LionDancing show in their free spins, asked for through their debug panels, from the program's start.</summary>
public class FreeSpinWildsTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public FreeSpinWildsTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    GameServer.SlotMachine Machine(int id) { return server.Slots.Single(slot => slot.Id == id); }

    /// <summary>Of each reel's strip, the first stop showing symbol on the top row and neither the scatter nor Panda's bonus symbol on the rows.</summary>
    int[] StopsOf(int id, int symbol)
    {
        var machine = Machine(id);
        return Enumerable.Range(0, machine.ReelCount).Select(reel => Enumerable.Range(0, machine.Strips[reel].Length)
            .First(stop => machine.SymbolAt(reel, stop, 0) == symbol && Enumerable.Range(0, machine.RowCount)
                .All(row => machine.SymbolAt(reel, stop, row) != machine.Scatter && machine.SymbolAt(reel, stop, row) != GameServer.SlotMachine.PandaBonusSymbol))).ToArray();
    }

    /// <summary>Of reel's strip, the first stop of parity (0 even, 1 odd) showing symbol on a row, or (other given) anything but other on the top row.</summary>
    int StopOf(int id, int reel, int parity, int symbol, int other = -1)
    {
        var machine = Machine(id);
        return Enumerable.Range(0, machine.Strips[reel].Length).First(stop => stop % 2 == parity
            && (other >= 0 ? machine.SymbolAt(reel, stop, 0) != other : Enumerable.Range(0, machine.RowCount).Any(row => machine.SymbolAt(reel, stop, row) == symbol)));
    }

    /// <summary>The free spins the "Scatter" (1) of machine id wins stop where the debug panel's stops ask; returns the first one's answer, once its reels stopped.</summary>
    SlotCommon.SpinResponse FirstFreeSpin(int id, int[] stops)
    {
        EnterAndSpin(id, 1);
        BaseSlotManager.instance.SetDebug_StopIndexs(stops);
        Until(() => BaseSlotManager.instance.IsFreeSpinMode && BaseSlotManager.instance.SpinResult.PlayedFreeSpin == 1
            && BaseSlotManager.instance.GetState() == (int)BaseSlotManager.GameState.FREE_WIN);
        return BaseSlotManager.instance.SpinResult;
    }

    /// <summary>Starts the program, consents, enters machine id from the lobby at its first bet, and spins with the debug panel's spin type.</summary>
    void EnterAndSpin(int id, int spinType)
    {
        StartAndSignIn(server);
        EnterSlot(id);
        BaseSlotManager.instance.SetSpinType(spinType);
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult != null);
        BaseSlotManager.instance.SetSpinType(0);
    }

    /// <summary>
    /// MonkeyKing's "Scatter" (3) opens its bonus choice; the choice picked, the free spins stop where the debug panel's stops ask.
    /// Returns the answer of the free spin played-th, once its reels stopped.
    /// </summary>
    Slot3.SpinResponse MonkeyKingFreeSpin(int choice, int[] stops, int played)
    {
        EnterAndSpin(3, 3);
        BaseSlotManager.instance.SetDebug_StopIndexs(stops);
        Until(() => GameObject.Find("Slot3/MonkeyKingBonusSelectManager") != null);
        GameObject.Find("Slot3/MonkeyKingBonusSelectManager").GetComponent<MonkeyKingBonusSelectManager>().SetBonus(choice);
        Until(() => BaseSlotManager.instance.IsFreeSpinMode && BaseSlotManager.instance.SpinResult.PlayedFreeSpin == played
            && BaseSlotManager.instance.GetState() == (int)BaseSlotManager.GameState.FREE_WIN);
        return (Slot3.SpinResponse)BaseSlotManager.instance.SpinResult;
    }

    /// <summary>
    /// MonkeyKing's free spins: its middle reel stopped at an even stop expands to a wild over its three rows, which the
    /// top line's symbol 0 pays through; the expanded wild shows its prize frame, and the win shown is the server's.
    /// </summary>
    [Fact]
    public void MonkeyKingExpandsItsMiddleReelToAWildInFreeSpins()
    {
        var stops = StopsOf(3, 0);
        stops[2] = StopOf(3, 2, 0, -1, 0);
        var answer = MonkeyKingFreeSpin(8, stops, 1);
        Assert.Equal(new[] { 1, 1, 1 }, Enumerable.Range(0, 3).Select(row => answer.wild_exp_map[row, 2]));
        Assert.Equal(5, answer.Paylines.Single(line => line.Line == 0).Count);
        var reel = BaseSlotMachine.instance.reels[2];
        var wild = (MonkeyKingSymbols)reel.symbols[1];
        Until(() => wild.WildExpPrize.activeSelf && !wild.WildExpNonPrize.activeSelf && !wild.WildExpNormal.activeSelf);
        Assert.Equal(new[] { 255, 254, 254 }, Enumerable.Range(1, 3).Select(row => reel.symbols[row].GetCurrentIndex()));
        Until(() => WinCoin.instance.CoinText.text == answer.TotalWin.ToString("#,0"));
        Assert.Equal(answer.TotalWin, BaseSlotManager.instance.GetFreeWins());
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// MonkeyKing's 3x choice starts its first three peaches a stage up: on the second free spin they are ripe and drop onto
    /// the top line's cells, which multiplies the spin's win by 3; the multi-hit text counts up to it.
    /// </summary>
    [Fact]
    public void MonkeyKingPeachesDropOnTheWinAndMultiplyIt()
    {
        var answer = MonkeyKingFreeSpin(3, StopsOf(3, 0), 2);
        Assert.Equal(new[] { 1, 1, 1, 0, 0 }, answer.peach_drop);
        Assert.Equal(new[] { 1, 1, 1 }, Enumerable.Range(0, 3).Select(reel => answer.peach_hit_map[2, reel]));
        Assert.Equal(answer.NormalWin * 3, answer.TotalWin);
        Until(() => GameObject.Find("Slot3/MKMultiHitManager/multiHitText")?.GetComponent<TMPro.TextMeshPro>().text == answer.TotalWin.ToString("#,0"));
        var peach = Singleton<MonkeyKingPeachManager>.instance.Peachs[0];
        Assert.True(peach.transform.Find("Drop").GetComponent<Animator>().Parameters.ContainsKey("Top"));
        Assert.Equal(server.Users.Single(user => user.Online).Coin, answer.Coin);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// MonkeyKing's "Jackpot" (4) on a spin whose top line pays: the line-hit text shows the lines' win (normal_win), the
    /// jackpot left out of it, and the win display the total.
    /// </summary>
    [Fact]
    public void MonkeyKingShowsItsLinesWinWithoutTheJackpot()
    {
        StartAndSignIn(server);
        EnterSlot(3);
        BaseSlotManager.instance.SetDebug_StopIndexs(StopsOf(3, 0));
        BaseSlotManager.instance.SetSpinType(4);
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult != null && Ready);
        var answer = BaseSlotManager.instance.SpinResult;
        Assert.True(answer.JackpotWin > 0);
        Assert.Equal(answer.NormalWin.ToString("#,0"), GameObject.Find("Slot3/MKMultiHitManager/multiHitText").GetComponent<TMPro.TextMeshPro>().text);
        Assert.Equal(answer.TotalWin.ToString("#,0"), WinCoin.instance.CoinText.text);
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// Panda's free spins: its middle reel stopped at an even stop expands to a wild (wild_exp), its rows turning to the
    /// wild's pieces 111 to 113, which the top line's symbol 0 pays through; the win shown is the server's.
    /// </summary>
    [Fact]
    public void PandaExpandsItsMiddleReelToAWildInFreeSpins()
    {
        var stops = StopsOf(5, 0);
        stops[2] = StopOf(5, 2, 0, -1, 0);
        var answer = (Slot5.SpinResponse)FirstFreeSpin(5, stops);
        Assert.Equal(new[] { 0, 0, 1, 0, 0 }, answer.wild_exp);
        Assert.Equal(5, answer.Paylines.Single(line => line.Line == 0).Count);
        var reel = BaseSlotMachine.instance.reels[2];
        Until(() => Enumerable.Range(1, 3).All(row => reel.symbols[row].GetCurrentIndex() == 110 + row));
        Assert.True(reel.symbols[1].transform.Find("Symbol111").gameObject.activeSelf);
        Until(() => WinCoin.instance.CoinText.text == answer.TotalWin.ToString("#,0"));
        Assert.Equal(answer.TotalWin, BaseSlotManager.instance.GetFreeWins());
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// Panda's free spins: the first three reels stopped showing its bonus symbol 11 are bonus reels (bonus_exp), turned to red
    /// bamboo on every row; each line pays the three bamboos as the bonus symbol, and the win shown is the server's.
    /// </summary>
    [Fact]
    public void PandaBonusReelsTurnToBambooAndPayInFreeSpins()
    {
        var stops = StopsOf(5, 0);
        for (int reel = 0; reel < 3; reel++) stops[reel] = StopOf(5, reel, 1, GameServer.SlotMachine.PandaBonusSymbol);
        var answer = (Slot5.SpinResponse)FirstFreeSpin(5, stops);
        Assert.Equal(new[] { 1, 1, 1, 0, 0 }, answer.bonus_exp);
        Assert.Equal(Machine(5).Lines.Length, answer.Paylines.Length);
        var reels = BaseSlotMachine.instance.reels;
        Until(() => reels.Take(3).All(reel => Enumerable.Range(1, 3).All(row => reel.symbols[row].GetCurrentIndex() == 30 + row)));
        Until(() => WinCoin.instance.CoinText.text == answer.TotalWin.ToString("#,0"));
        Assert.Equal(answer.TotalWin, BaseSlotManager.instance.GetFreeWins());
        Assert.Empty(StandIn.Exceptions);
    }

    /// <summary>
    /// LionDancing's free spins: its middle reel stopped at an even stop has its firecracker open a wild (fire_cracker), the
    /// others a blank, and the top line's symbol 0 pays through it; the win shown is the server's.
    /// </summary>
    [Fact]
    public void LionDancingFirecrackerOpensAWildInFreeSpins()
    {
        var stops = StopsOf(4, 0);
        stops[2] = StopOf(4, 2, 0, -1, 0);
        var answer = (Slot4.SpinResponse)FirstFreeSpin(4, stops);
        Assert.Equal(new[] { 0, 0, 1, 0, 0 }, answer.fireCracker);
        Assert.Equal(5, answer.Paylines.Single(line => line.Line == 0).Count);
        Assert.Equal(answer.fireCracker, LDFireworkCrackerManager.instance.fireCracker);
        Until(() => GameObject.Find("Slot4/LDFireworkCrackerManager/Firework2/wildOpen") != null);
        Assert.Null(GameObject.Find("Slot4/LDFireworkCrackerManager/Firework0/wildOpen"));
        Until(() => WinCoin.instance.CoinText.text == answer.TotalWin.ToString("#,0"));
        Assert.Equal(answer.TotalWin, BaseSlotManager.instance.GetFreeWins());
        Assert.Empty(StandIn.Exceptions);
    }
}
