using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One winning line of a spin: the line number, the cells it marks (one array per reel, 1 on a
/// winning symbol), the amount, the symbol and how many of it.
/// </summary>
public class PrizeInfo
{
    public int line;
    public int[][] bitmap;
    public long win;
    public int symbol;
    public int count;

    public PrizeInfo(int line, int[][] bitmap, long win, int symbol, int count)
    {
        this.line = line;
        this.bitmap = bitmap;
        this.win = win;
        this.symbol = symbol;
        this.count = count;
    }
}

/// <summary>
/// The wins of the last spin, built from its paylines, and the tests the win flow asks of them.
/// bitmapData holds the machine's payline table from entering the slot: per line, one array per
/// reel with 1 on the line's cell.
/// </summary>
public class BasePrizeManager : Singleton<BasePrizeManager>
{
    /// <summary>
    /// Shown behind the reels while wins play, so the winning symbols stand out.
    /// </summary>
    public GameObject wall;

    public List<PrizeInfo> prizeList = new List<PrizeInfo>();
    protected int[][][] bitmapData;
    protected int scatterCount;
    protected long TotalWinAmount;

    /// <summary>
    /// Spin wins at this many times the total bet or more are big wins.
    /// </summary>
    public const float BIG_WIN_RATIO = 8f;

    public virtual void SetBitmap(int[][][] paylines)
    {
        bitmapData = paylines;
    }

    /// <summary>
    /// One prize per payline of the spin. With the machine's payline table, the cells are the
    /// line's first count reels; without it, the bitmap the server sent with the line.
    /// </summary>
    public virtual void CreatPrizeList(SlotCommon.SpinResponse sp)
    {
        prizeList.Clear();

        TotalWinAmount = 0;

        scatterCount = 0;

        for (int i = 0; i < sp.Paylines.Length; i++)
        {
            var paylineWin = sp.Paylines[i];

            int[][] bitmap;
            if (bitmapData == null)
            {
                bitmap = GetBitMapFromJson(paylineWin.Bitmap);
            }
            else
            {
                bitmap = GetBitMap(paylineWin.Line, paylineWin.Count);
            }

            PrizeInfo prizeinfo = new PrizeInfo(paylineWin.Line, bitmap, paylineWin.Win, paylineWin.Symbol, paylineWin.Count);
            prizeList.Add(prizeinfo);
            TotalWinAmount += prizeinfo.win;
        }
        scatterCount = sp.ScatterCount;
    }

    /// <summary>
    /// The payline's cells on its first count reels, counted from the left; the later reels stay 0.
    /// </summary>
    protected virtual int[][] GetBitMap(int payline, int count)
    {
        int[][] bitmap = bitmapData[payline];
        int[][] result = new int[bitmap.Length][];
        for (int i = 0; i < bitmap.Length; i++)
        {
            result[i] = new int[bitmap[i].Length];
            if (i < count)
            {
                System.Array.Copy(bitmap[i], result[i], bitmap[i].Length);
            }
        }
        return result;
    }

    /// <summary>
    /// The server's [row, reel] array as one array per reel, rows from the top.
    /// </summary>
    protected int[][] GetBitMapFromJson(int[,] bm)
    {
        int[][] result = new int[bm.GetLength(1)][];
        for (int reel = 0; reel < bm.GetLength(1); reel++)
        {
            result[reel] = new int[bm.GetLength(0)];
            for (int row = 0; row < bm.GetLength(0); row++)
            {
                result[reel][row] = bm[row, reel];
            }
        }
        return result;
    }

    public int GetScatterCount()
    {
        return scatterCount;
    }

    public virtual bool IsPrize()
    {
        return TotalWinAmount > 0;
    }

    /// <summary>
    /// Three scatters or more.
    /// </summary>
    public virtual bool IsPrizeScatter()
    {
        return scatterCount >= 3;
    }

    public virtual bool IsBigWin()
    {
        return (float)BaseSlotManager.instance.SpinResult.TotalWin / (float)SlotBet.instance.TotalBet >= BIG_WIN_RATIO;
    }

    public bool IsJackpot()
    {
        return BaseJackpotManager.instance.IsJackpot;
    }

    public virtual bool IsMultiplier()
    {
        return false;
    }

    public virtual bool IsRespin()
    {
        return false;
    }

    public void WallSwitch(bool b = false)
    {
        if (wall != null)
        {
            wall.SetActive(b);
        }
    }

    /// <summary>
    /// Lights the symbols of every winning line at once.
    /// </summary>
    public virtual void PlayPrizeSymbol()
    {
        WallSwitch(true);
        for (int i = 0; i < prizeList.Count; i++)
        {
            BaseSlotMachine.instance.PlaySymbols(prizeList[i].bitmap);
        }
    }

    public virtual void StopPrizeSymbol()
    {
        WallSwitch(false);
        BaseSlotMachine.instance.StopSymbols();
    }
}
