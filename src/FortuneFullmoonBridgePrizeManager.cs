/*
 * Builds the prize list for a spin: each payline win becomes a PrizeInfo, and every win is added
 * to TotalWinAmount. The per-reel bitmap comes from the response when no local bitmap table is
 * loaded, or from that table otherwise. Outside free spins both bitmap paths add one leading zero
 * entry per reel.
 */
using System;

public class FortuneFullmoonBridgePrizeManager : BasePrizeManager
{
    /// <summary>
    /// Outside free spins each reel's column gets one extra empty leading entry (start = 1), as
    /// the server's bitmap does. Only the first count reels keep their payline marks; the rest
    /// stay all zeros.
    /// </summary>
    protected override int[][] GetBitMap(int payline, int count)
    {
        int start = 0;
        if (!BaseSlotManager.instance.IsFreeSpinMode)
        {
            start = 1;
        }

        int[][] bitmap = bitmapData[payline];

        int[][] newbitmap = new int[bitmap.Length][];

        for (int i = 0; i < bitmap.Length; i++)
        {
            newbitmap[i] = new int[bitmap[i].Length + start];
            if (i < count)
            {
                Array.Copy(bitmap[i], 0, newbitmap[i], start, bitmap[i].Length);
            }
        }

        return newbitmap;
    }

    public override void CreatPrizeList(SlotCommon.SpinResponse sp)
    {
        prizeList.Clear();

        TotalWinAmount = 0;

        scatterCount = 0;

        for (int i = 0; i < sp.Paylines.Length; i++)
        {
            var paylineWin = sp.Paylines[i];

            PrizeInfo prizeinfo;

            // Without bitmapData the response's own bitmap is converted; with it, only the line
            // and count are used to build the marks locally.
            if (bitmapData == null)
            {
                prizeinfo = new PrizeInfo(paylineWin.Line, GetBitMapFromJsonFullmoon(paylineWin.Bitmap), paylineWin.Win, paylineWin.Symbol, paylineWin.Count);
            }
            else
            {
                prizeinfo = new PrizeInfo(paylineWin.Line, null, paylineWin.Win, paylineWin.Symbol, paylineWin.Count);

                prizeinfo.bitmap = GetBitMap(prizeinfo.line, prizeinfo.count);
            }

            prizeList.Add(prizeinfo);
            TotalWinAmount += prizeinfo.win;
        }
        scatterCount = sp.ScatterCount;
    }

    /// <summary>
    /// bm is indexed [row, reel], and each reel's column is written in reverse row order after the
    /// optional empty entry. With 3 rows and start 1, result[i] is {0, bm[2,i], bm[1,i], bm[0,i]};
    /// with start 0 it is {bm[2,i], bm[1,i], bm[0,i]}.
    /// </summary>
    private int[][] GetBitMapFromJsonFullmoon(int[,] bm)
    {
        int start = 0;
        if (!BaseSlotManager.instance.IsFreeSpinMode)
        {
            start = 1;
        }

        int[][] result = new int[bm.GetLength(1)][];
        for (int i = 0; i < bm.GetLength(1); i++)
        {
            result[i] = new int[bm.GetLength(0) + start];
            for (int j = start; j < bm.GetLength(0) + start; j++)
            {
                result[i][j] = bm[result[i].Length - 1 - j, i];
            }
        }

        return result;
    }
}
