/*
 * Builds two reel sets, a normal grid and a respin grid laid out five columns wide, and SwapReels
 * points the shared reels array at one of them. ReelEnd stops reels in order: respin mode stops a
 * column of three reels at a time and pauses before columns whose cells were not all locked, while
 * normal mode stops reels one by one with speed-reel delays and wild ratio updates. Wild ratios
 * are kept as [reel, row] in WildRatio and pushed into the inner symbols of every reel.
 * InitSlotMachine must run first, and SetRespinTargetIndxes must expand the five targets to
 * fifteen before a respin stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortunePhoenixSlotMachine : BaseSlotMachine
{
    [Header("RESPINS")]
    public BaseReel[] NormalReels;
    public BaseReel[] RespinReels;

    /// <summary>
    /// Number of respin reels, placed five per row.
    /// </summary>
    public int RespinrowNum;
    /// <summary>
    /// Symbols per respin reel.
    /// </summary>
    public int RespincolsNum;

    /// <summary>
    /// Per-row count of respin-symbol stop sounds this spin, updated by each reel's
    /// SymbolSoundCheck and cleared in SpinStart.
    /// </summary>
    public int[] respincount;
    public bool isRespinMode;
    int[,] isSkipReel;
    /// <summary>
    /// One pause flag per column for respin stops, filled by CheckRespinSkipReel.
    /// </summary>
    bool[] isRespinSkipReel = new bool[5];

    /// <summary>
    /// Rightmost column that still had an open cell at the last check.
    /// </summary>
    public int TheLastSkipReel = 4;

    [Header("RespinReelStopTimeTerm")]
    public float RespinReelStopTimeTerm;

    /// <summary>
    /// Fixed start symbols for the first five reels, three per reel, used by
    /// ReelInitDisplaySymbols.
    /// </summary>
    public int[] [] initSymbolIndexesFPs = new int[5][]
    {
        new int[]{201,11,14 },
        new int[]{100,201,4 },
        new int[]{3,15,201 },
        new int[]{100,201,11 },
        new int[]{201,12,13 },
    };

    /// <summary>
    /// Indexed [reel, visible row]; SetWildRatioOnce maps row 0 to symbol 1.
    /// </summary>
    public int[,] WildRatio =
    {
        {500,0,0},
        {0,400,0},
        {0,0,300},
        {0,200,0},
        {100,0,0}
    };

    /// <summary>
    /// True from the start of a normal stop sequence until the next SpinStart, so ResetWildRatio
    /// cannot clear ratios applied while reels stop.
    /// </summary>
    bool NowDoEnd;
    /// <summary>
    /// Lock map [row, column] from the previous respin result; a positive cell is treated as
    /// locked.
    /// </summary>
    int[,] oldrespinlock = new int[3, 5]; 

    public override void SpinStart()
    {
        for(int i = 0; i < 3; i++)
        {
            respincount[i] = 0;
        }

        NowDoEnd = false;
        base.SpinStart();
    }

    public override void InitSlotMachine()
    {
        respincount = new int[3];
        //Base Reel

        NormalReels = new BaseReel[rowNum];
        for (int i = 0; i < rowNum; i++)
        {
            BaseReel reel = Instantiate(reelObject, transform);
            NormalReels[i] = reel;
            // Reels are centred on x: rowNum 5 and width 2 give -4, -2, 0, 2, 4 (integer division
            // of rowNum).
            NormalReels[i].transform.localPosition = new Vector3(i * widthInterval - widthInterval * (rowNum / 2), 0, 0);
            NormalReels[i].gameObject.SetActive(true);

            NormalReels[i].symbols = new BaseSymbol[colsNum];
            for (int j = 0; j < colsNum; j++)
            {
                NormalReels[i].symbols[j] = Instantiate(symbolObject, NormalReels[i].transform);
                // Symbol 0 sits on top: colsNum 5 and height 2 give y 4, 2, 0, -2, -4.
                NormalReels[i].symbols[j].transform.localPosition = new Vector3(0, heightInterval * (colsNum / 2) - j * heightInterval, 0);
                NormalReels[i].symbols[j].gameObject.SetActive(true);
                NormalReels[i].symbols[j].SetReelNum(i);
            }
        }
        reels = NormalReels;

        ChangeReelStrips(true, 1);
        for (int i = 0; i < NormalReels.Length; i++)
        {
            NormalReels[i].reelIndex = i;
            NormalReels[i].originalPos = NormalReels[i].transform.localPosition;
            NormalReels[i].loopSpeed = loopSpeed;
            NormalReels[i].heightInterval = heightInterval;
            NormalReels[i].startCurve = startCurve;
            NormalReels[i].endCurve = endCurve;
            NormalReels[i].InitReel();
            // Set after InitReel; normal reels are forced to Down further on.
            NormalReels[i].ReelDirection = reelDirection;
        }


        // Earlier reels are pushed further along local z: reel 0 moves +2, reel 1 +1, reel 2 not
        // at all, and so on; symbols inside each reel get the same 2, 1, 0 pattern.
        float reelOrder = 2;

        for(int i = 0; i < NormalReels.Length; i++)
        {
            NormalReels[i].transform.Translate(new Vector3(0, 0, reelOrder));
            reelOrder--;

            float symbolOrder = 2;
            for (int j = 0; j < NormalReels[i].symbols.Length; j++)
            {
                NormalReels[i].symbols[j].transform.Translate(new Vector3(0, 0, symbolOrder));
                symbolOrder--;
            }

            NormalReels[i].SetSpeedReelFree();
            // originalPos is captured again after the z shift, since reels compare against it when
            // stopping.
            NormalReels[i].originalPos = NormalReels[i].transform.localPosition;
            NormalReels[i].ReelDirection = BaseSlotMachine.ReelDirection.Down;
        }

        RespinReels = new BaseReel[RespinrowNum];
        for (int i = 0; i < RespinrowNum; i++)
        {
            BaseReel reel = Instantiate(reelObject, transform);
            RespinReels[i] = reel;
            // Column is i % 5 and row is i / 5; with width 2, height 2, rowNum 5 and RespincolsNum
            // 3, reel 7 lands at (0, 0).
            RespinReels[i].transform.localPosition = new Vector3(i % 5 * widthInterval - widthInterval * (rowNum / 2), heightInterval * (RespincolsNum / 2) - (i / 5) * heightInterval, 0);
            RespinReels[i].gameObject.SetActive(true);

            RespinReels[i].symbols = new BaseSymbol[RespincolsNum];
            for (int j = 0; j < RespincolsNum; j++)
            {
                RespinReels[i].symbols[j] = Instantiate(symbolObject, RespinReels[i].transform);
                RespinReels[i].symbols[j].transform.localPosition = new Vector3(0, heightInterval * (RespincolsNum / 2) - j * heightInterval, 0);
                RespinReels[i].symbols[j].gameObject.SetActive(true);
                RespinReels[i].symbols[j].SetReelNum(i);
                ((FortunePhoenixSymbols)RespinReels[i].symbols[j]).SetMaskLayer(true,i);
            }
            // Strips repeat when there are fewer strips than respin reels.
            RespinReels[i].reelStips = bonusReel2Strips[i % bonusReel2Strips.Length];
        }
        for (int i = 0; i < RespinReels.Length; i++)
        {
            RespinReels[i].reelIndex = i;
            RespinReels[i].originalPos = RespinReels[i].transform.localPosition;
            RespinReels[i].loopSpeed = loopSpeed;
            RespinReels[i].heightInterval = heightInterval;
            RespinReels[i].startCurve = startCurve;
            RespinReels[i].endCurve = endCurve;
            RespinReels[i].InitReel();
            RespinReels[i].ReelDirection = reelDirection;

            ((FortunePhoenixReels)RespinReels[i]).SetRespinReel();
        }
    }

    public void SetRespinMode(bool respin)
    {
        isRespinMode = respin;
    }
    public void SetSkipReel(int[,] skipreel)
    {
        isSkipReel = skipreel;
    }
    /// <summary>
    /// All flags start true, then columns are checked from 4 down to 0 against the previous lock
    /// map; the first column with an open cell becomes TheLastSkipReel and ends the scan, so
    /// columns right of it are false and columns left of it stay true. The map is refreshed from
    /// the current result only after the check.
    /// </summary>
    public void CheckRespinSkipReel()
    {
        for(int i = 0; i < isRespinSkipReel.Length; i++)
        {
            isRespinSkipReel[i] = true;
        }

        for (int i = isRespinSkipReel.Length-1;  i >= 0; i--)
        {
            isRespinSkipReel[i] = CheckRespinSkipReelReel(i);
            if (isRespinSkipReel[i] == true)
            {
                TheLastSkipReel = i;
                oldrespinlock = ((FortunePhoenixSlotManager)BaseSlotManager.a).SpinResult.Respin_IsRespinSymbol;
                return;
            }
        }
        oldrespinlock = ((FortunePhoenixSlotManager)BaseSlotManager.a).SpinResult.Respin_IsRespinSymbol;
    }

    bool CheckRespinSkipReelReel(int index)
    {
        int[,] checklock = oldrespinlock;
        for (int i = 0; i < checklock.GetLength(0); i++)
        {
            // Any cell of zero or less means the column still has an open slot.
            if (checklock[i, index] <= 0)
            {
                return true;
            }
        }
        return false;
    }

    protected override IEnumerator ReelEnd()
    {
        if (isRespinMode)
        {
            // Each column i stops reels i, i+5 and i+10, waiting RespinReelStopTimeTerm first when
            // that column is flagged.
            CheckRespinSkipReel();
            for (int i = 0; i < 5; i++)
            {
                if (isRespinSkipReel[i] == true)
                {
                    yield return new WaitForSeconds(RespinReelStopTimeTerm);
                }

                    reels[i].ReelStop(targetIndexs[i]);
                    reels[i+5].ReelStop(targetIndexs[i+5]);
                    reels[i+10].ReelStop(targetIndexs[i+10]);
            }
        }
        else
        {
        NowDoEnd = true;
        for (int i = 0; i < reels.Length; i++)
            {
                // A speed reel flag from either the normal or the respin result adds the extra
                // wait and shows the speed background.
                if (BaseSlotManager.a.SpinResult.SpeedReel[i] != 0 || ((FortunePhoenixSlotManager)BaseSlotManager.a).SpinResult.RespinSpeedReel[i]!=0)
                {
                    yield return new WaitForSeconds(reelStopTimeTerm);
                    reels[i].ShowSpeedReelBG();
                    yield return new WaitForSeconds(addStopTime);
                }
                else if (i == 0)
                {

                }
                else
                {
                    // Reel 0 gets no wait; the others wait reelStopTimeTerm with a condition on
                    // bSpinSkip.
                    yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => !bSpinSkip);
                }


                //라인 표시를 해야 하면 표시하고
                if(((FortunePhoenixSlotManager)BaseSlotManager.a).HasNormalRatio(i) == true)
                {
                    FindRatioLine(i);
                }
                // ReelStop is retried every frame until it returns true.
                while (!reels[i].ReelStop(targetIndexs[i]))
                {
                    yield return null;
                }
                // The jackpot row is read only after the stop has been accepted.
                reels[i].MySpecialNumber();
            }
        }
    }

    /// <summary>
    /// The values passed in are ignored; each reel takes its fixed entry from initSymbolIndexesFPs,
    /// then the start ratios are applied.
    /// </summary>
    public override void ReelInitDisplaySymbols(int[][] values)
    {
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].ReelInitDisplaySymbols(initSymbolIndexesFPs[i]);
        }

        int[,] test = new int[,] { { 500, 0, 0 }, { 0, 400, 0 }, { 0, 0, 300 }, { 0, 200, 0 }, { 100, 0, 0 } };
        SetWildRatioOnce(test);
    }



    /// <summary>
    /// The result's ratios are stored [row, reel]; the first positive row of this reel's column is
    /// copied over the whole column, e.g. [0, 400, 300] becomes [400, 400, 400], and this edits the
    /// result array itself.
    /// </summary>
    public void FindRatioLine(int line)
    {
        int[,] ratiolist = ((FortunePhoenixSlotManager)BaseSlotManager.a).SpinResult.Normal_ratio;
        for (int i = 0; i < ratiolist.GetLength(0); i++)
        {
            if (ratiolist[i, line] > 0)
            {
                ratiolist = SetRatioLine(line, ratiolist, ratiolist[i, line]);
            }
        }
        for (int i = 0; i < ratiolist.GetLength(0); i++)
        {
            // Copied across as [reel, row] before all reels are refreshed.
            WildRatio[line, i] = ratiolist[i, line];
        }
        SetWildRatioOnce(WildRatio);
    }

    public int[,] SetRatioLine(int line, int[,] ratiomap, int ratio)
    {
        for (int i = 0; i < ratiomap.GetLength(0); i++)
        {
            ratiomap[i, line] = ratio;
        }
        return ratiomap;
    }

    /// <summary>
    /// Each respin symbol j shows strip entry j.
    /// </summary>
    public void ReelInitRespin()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            for (int j = 0; j < reels[i].symbols.Length; j++)
            {
                reels[i].symbols[j].ChangeSymbolIndex(reels[i].reelStips[j]);
            }
        }
    }
    public void SetWildRatioOnce(int[,] ratio)
    {
        for (int i = 0; i < reels.Length; i++)
        {
            // Inner symbols only; symbol j reads ratio column j - 1, and ratio needs a row for
            // every reel.
            for (int j = 1; j < reels[i].symbols.Length - 1; j++)
            {
                ((FortunePhoenixSymbols)reels[i].symbols[j]).SetWildRatio(ratio[i, j - 1]);
            }
        }
    }
    public void ResetWildRatio()
    {
        if(NowDoEnd == true)
        {
            return;
        }
        for (int i = 0; i < reels.Length; i++)
        {
            for (int j = 1; j < reels[i].symbols.Length - 1; j++)
            {
                ((FortunePhoenixSymbols)reels[i].symbols[j]).SetWildRatio(0);
            }
        }
    }
    //여기 배열 길이 바꿔주고
    //행이랑 렬을 바꿔준다
    public int[,] RotateWildRatio(int[,] old)
    {
        // Turns the grid a quarter counterclockwise: new[cols-1-i, j] = old[j, i], so a 5x3
        // WildRatio gives a 3x5 grid whose first row is old column 2, {0, 0, 300, 0, 0}.
        int[,] newOne = new int[old.GetLength(1), old.GetLength(0)];
        int n;
        int nTempSwap = 0;
        for (int i = (old.GetLength(1) - 1); i >= 0; i--)
        {
            n = 0;
            for (int j = 0; j < (old.GetLength(0)); j++)
            {
                newOne[nTempSwap, n] = old[j, i];
                n++;
            }
            nTempSwap++;
        }
        return newOne;
    }

    public void SetWildRatioArray(int[,] ratio)
    {
        WildRatio = ratio;
    }

    public void ShowExpWIld(int reel)
    {
        ((FortunePhoenixReels)reels[reel]).ExpSymbols();
    }

    public override void PlaySymbols(int[][] targets)
    {
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].PlaySymbols(targets[i]);
        }

        // In free spins, each reel with a positive extension-wild value plays its wild prize.
        if (BaseSlotManager.a.IsFreeSpinMode)
        {
            int[] ExtWild = ((FortunePhoenixSlotManager)BaseSlotManager.a).SpinResult.Bonus_ExtensionWild;
            for (int i = 0; i < reels.Length; i++)
            {
                if (ExtWild[i] > 0)
                {
                    Singleton<FortunePhoenixWildManager>.a.PrizeWild(i);
                }
            }
        }

    }

    /// <summary>
    /// Respin reel i takes its column's target plus its row: a target of 30 for column 2 gives
    /// reels 2, 7 and 12 the targets 30, 31 and 32.
    /// </summary>
    public void SetRespinTargetIndxes()
    {
        int[] temp = new int[15];
        for (int i=0;i<15;i++)
        {
            temp[i] = targetIndexs[i % 5] + (i / 5);
        }

        targetIndexs = temp;
    }
    public void SwapReels(bool normal)
    {
        if (normal)
        {
            for (int i = 0; i < RespinReels.Length; i++)
            {
                RespinReels[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < NormalReels.Length; i++)
            {
                NormalReels[i].gameObject.SetActive(true);
            }
            reels = NormalReels;
            Singleton<FortunePhoenixRespinManager>.a.ShowReelMask(false);
        }
        else
        {
            // Clearing the lock map makes the first respin check see every column open, so all
            // columns pause and TheLastSkipReel becomes 4.
            oldrespinlock = new int[3, 5];
            for (int i = 0; i < NormalReels.Length; i++)
            {
                NormalReels[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < RespinReels.Length; i++)
            {
                RespinReels[i].gameObject.SetActive(true);
            }
            reels = RespinReels;
            Singleton<FortunePhoenixRespinManager>.a.ShowReelMask(true);
            ReelInitRespin();
        }
    }
    public void PlayRespinSymbols(int line)
    {
        // The prize wall is switched on before each reel plays the given row.
        Singleton<BasePrizeManager>.a.WallSwitch(true);
        for (int i = 0; i < reels.Length; i++)
        {
            ((FortunePhoenixReels)reels[i]).PlayRespinSymbols(line);
        }
    }
    public void StopRespinSymbols(int line)
    {
        Singleton<BasePrizeManager>.a.WallSwitch(false);
        for (int i = 0; i < reels.Length; i++)
        {
            ((FortunePhoenixReels)reels[i]).StopRespinSymbols(line);
        }
    }

    public override Vector3 GetSymbolPosition(int col, int row)
    {
        // Positions always come from the normal reels, even while the respin set is active.
        return NormalReels[col].symbols[row].transform.position;
    }
}
