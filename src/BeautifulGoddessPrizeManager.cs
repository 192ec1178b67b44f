/*
 * Decides when scatters pay and plays the win animations for this slot. It holds WildOverlay, a
 * grid of wild multipliers that ActiveMulti passes to the slot machine to display. HasOverlay lets
 * callers check whether that grid holds anything before doing so.
 */
using UnityEngine;

public class BeautifulGoddessPrizeManager : BasePrizeManager {
    // [R][C] R - Round , C - COL
    public int[,] WildOverlay = new int[4, 5];

    public override bool IsPrizeScatter()
    {
        // During free spins two scatters are enough; otherwise three or more are needed, so two
        // scatters pay only in free-spin mode.
        if ((BaseSlotManager.instance.IsFreeSpinMode && scatterCount > 1) || scatterCount >= 3)
            return true;

        return false;
    }

    public override void PlayPrizeSymbol()
    {
        WallSwitch(true);
        for (int j = 0; j < prizeList.Count; j++)
        {
            Singleton<BaseSlotMachine>.instance.PlaySymbols(prizeList[j].bitmap);
        }
    }

    public override void StopPrizeSymbol()
    {
        base.StopPrizeSymbol();
        ((BeautifulGoddessSlotMachine)Singleton<BaseSlotMachine>.instance).StopResetNotable();
    }

    public void PlayPrizeGoddess()
    {
        for (int j = 0; j < prizeList.Count; j++)
        {
            ((BeautifulGoddessSlotMachine)Singleton<BaseSlotMachine>.instance).PlayGoddessSymbols(prizeList[j].bitmap);
        }
    }

    /// <summary>
    /// Returns true as soon as any cell is positive; a grid that is all zero or all negative gives
    /// false.
    /// </summary>
    public bool HasOverlay()
    {
        for (int i = 0; i < WildOverlay.GetLength(0); i++)
        {
            for (int j = 0; j < WildOverlay.GetLength(1); j++)
            {
                if (WildOverlay[i, j] > 0)
                    return true;
            }
        }
        return false;
    }

    public void ActiveMulti()
    {
        ((BeautifulGoddessSlotMachine)Singleton<BaseSlotMachine>.instance).ActiveMultiple(WildOverlay);
    }
}
