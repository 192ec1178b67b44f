/*
 * Cat-game prize manager holding a 3-row by 5-reel wild overlay grid; HasOverlay reports whether
 * any cell is positive, and ActiveMulti and PlayMulti pass the grid to the slot machine.
 */
using UnityEngine;

public class CutieCatPrizeManager : BasePrizeManager
{
    public int[,] WildOverlay = new int[3, 5];

    public override bool IsPrize()
    {
        // A big win with an overlay is not reported as a normal prize.
        if (Singleton<BasePrizeManager>.a.IsBigWin() && HasOverlay())
            return false;

        return TotalWinAmount > 0;
    }

    public override void PlayPrizeSymbol()
    {
        base.PlayPrizeSymbol();
    }


    public void ActiveMulti()
    {
        ((CutieCatSlotMachine)Singleton<BaseSlotMachine>.a).ActiveMultiple(WildOverlay);
    }

    public void PlayMulti()
    {
        ((CutieCatSlotMachine)Singleton<BaseSlotMachine>.a).PlayMultiple(WildOverlay);
    }

    public bool HasOverlay()
    {
        for(int i = 0; i < WildOverlay.GetLength(0); i ++)
        {
            for(int j = 0; j < WildOverlay.GetLength(1); j++)
            {
                if (WildOverlay[i, j] > 0) return true;
            }
        }
        return false;
    }
}
