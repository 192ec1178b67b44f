/*
 * Adapts prize display to reels that show one symbol each. It trims payline bitmaps, reports a
 * respin while the respin counter is positive, and draws or clears payline renderers alongside the
 * base prize animation.
 */
using UnityEngine;

public class DragonBallPrizeManager : BasePrizeManager
{
    protected override int[][] GetBitMap(int payline, int count)
    {
        int[][] bitmap = bitmapData[payline];
        int[][] tmp = new int[bitmap.Length][];
        // Keeps only the first cell of each row, and stops copying once count cells of 1 are
        // copied; e.g. rows 0,1,1,1 with count 2 give 0,1,1,0.
        for (int i = 0; i < bitmap.Length; i++)
        {
            tmp[i] = new int[1];
            if (count > 0)
            {
                tmp[i][0] = bitmap[i][0];
                if (tmp[i][0] == 1)
                    count--;
            }
        }

        return tmp;
    }

    public override bool IsRespin()
    {
        if (DragonBallRespinManager.instance.Respin > 0)
            return true;

        return false;
    }

    public override void PlayPrizeSymbol()
    {
        base.PlayPrizeSymbol();

        for (int i = 0; i < prizeList.Count; i++)
        {
            DBPayLineRenderer.instance.DrawLines(prizeList[i].line);
        }
    }

    public override void StopPrizeSymbol()
    {
        base.StopPrizeSymbol();
        DBPayLineRenderer.instance.AllDisable();
    }
}
