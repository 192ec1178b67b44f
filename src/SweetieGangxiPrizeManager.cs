/*
 * Builds the prize list from a spin response, one entry per payline, adding up their wins and
 * taking the scatter count. It then lights or clears the credit highlight for each winning symbol.
 * A result counts as a big win when the total plus the jackpot win is at least 8 times the total
 * bet, or when a jackpot is active.
 */
using UnityEngine;

public class SweetieGangxiPrizeManager : BasePrizeManager
{
    public override void CreatPrizeList(SlotCommon.SpinResponse sp)
    {
        prizeList.Clear();

        TotalWinAmount = 0;
        scatterCount = 0;

        for (int index = 0; index < sp.Paylines.Length; index++)
        {
            // Three empty rows; no cell positions are recorded for a payline.
            int[][] unit = new int[3][];

            var line = sp.Paylines[index];

            PrizeInfo prizeInfo = new PrizeInfo(line.Line, unit, line.Win, line.Symbol, line.Count);
            prizeList.Add(prizeInfo);

            TotalWinAmount += prizeInfo.win;
        }

        scatterCount = sp.ScatterCount;
    }

    public override void PlayPrizeSymbol()
    {
        (Singleton<BaseSlotMachine>.a as SweetieGangxiSlotMachine).PlaySymbols();

        for (int a=0;a < prizeList.Count;a++)
        {
            Singleton<SweetieGangxiCreditsManager>.a.SetCreditsHit(prizeList[a].symbol, true);
        }
    }

    public override void StopPrizeSymbol()
    {
        for (int a = 0; a < prizeList.Count; a++)
        {
            Singleton<SweetieGangxiCreditsManager>.a.SetCreditsHit(prizeList[a].symbol, false);
        }
    }

    public override bool IsBigWin()
    {
        // For example, 60 won plus 20 jackpot on a total bet of 10 gives a ratio of 8, which
        // counts as a big win.
        return (((float)(BaseSlotManager.a.SpinResult.TotalWin + BaseSlotManager.a.SpinResult.JackpotWin) / BaseSlotUI<MultipleSlotUI>.a.TotalBetting()) >= 8 || Singleton<BaseJackpotManager>.a.IsJackpot);
    }
}
