/*
 * Builds a grid of one-symbol reels, seeds their displayed symbols from built-in tables, and locks
 * or unlocks cells for respins and scatters. DragonBallReels.ReelSpin reads the lock state set
 * here to skip reels. SpinStart starts every reel, and ReelEnd then stops them one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragonBallSlotMachine : BaseSlotMachine
{
    [SerializeField]
    private Transform m_ScatterPos;

    /// <summary>
    /// One entry per reel; both tables have nine, so a reel index past 8 would throw when seeded.
    /// </summary>
    public int[][] initSymbolIndexesDragonball = new int[][]
    {
        new int[]{200},new int[]{11},new int[]{1},new int[]{13},new int[]{2},new int[]{14},new int[]{3},new int[]{12},new int[]{200}
    };

    public int[][] initSymbolIndexesDragonballBonus = new int[][]
    {
        new int[]{200},new int[]{11},new int[]{12},new int[]{1},new int[]{200},new int[]{3},new int[]{13},new int[]{-1},new int[]{200}
    };


    public override void InitSlotMachine()
    {
        reels = new BaseReel[rowNum];
        hideColNum = 0;
        startspin = false;

        for (int i = 0; i < rowNum; i++)
        {
            BaseReel reel = Instantiate(reelObject);
            reels[i] = reel;
            reels[i].transform.parent = transform;
            // Lays out the reels three per row, left to right and top to bottom. With rowNum 9,
            // reel 0 sits at (-w, h, 10) and reel 8 at (w, -h, 18), and each row is 4 units
            // further in z.
            reels[i].transform.localPosition = new Vector3((i % 3) * widthInterval - widthInterval * (rowNum % 3 / 2 + 1), ((rowNum - i - 1) / 3) * heightInterval - heightInterval * (rowNum / 3 / 2), (i / 3) * 4 + 10);
            reels[i].gameObject.SetActive(true);

            reels[i].symbols = new BaseSymbol[colsNum];
            for (int j = 0; j < colsNum; j++)
            {
                reels[i].symbols[j] = Instantiate(symbolObject);
                reels[i].symbols[j].transform.parent = reels[i].transform;
                // With colsNum 1, the single symbol sits 0.07 above the reel center.
                reels[i].symbols[j].transform.localPosition = new Vector3(0, heightInterval * (colsNum / 2) - j * heightInterval + 0.07f, 0);
                reels[i].symbols[j].gameObject.SetActive(true);

                reels[i].symbols[j].SetReelNum(i);

                ((DragonBallSymbols)reels[i].symbols[j]).SetScatterPos(m_ScatterPos);
            }
        }
        // The strips are set before InitReel runs on each reel.
        ChangeReelStrips(true, 1);
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].reelIndex = i;
            reels[i].originalPos = reels[i].transform.localPosition;
            reels[i].loopSpeed = loopSpeed;
            reels[i].heightInterval = heightInterval;
            reels[i].startCurve = startCurve;
            reels[i].endCurve = endCurve;

            reels[i].InitReel();
            reels[i].ReelDirection = reelDirection;
        }

    }

    public override void ReelInitDisplaySymbols(int[][] values)
    {
        // Each reel is seeded from its row of initSymbolIndexesDragonball, not from values.
        for (int i = 0; i < reels.Length; i++)
        {
            ((DragonBallReels)reels[i]).ReelInitDisplaySymbolsDragonBall(initSymbolIndexesDragonball[i]);
        }
    }

    public void ReelInitDisplaySymbolsBonus(bool end = false)
    {
        // Passing end as true restores the normal table; otherwise the bonus table is shown.
        if (end == true)
        {
            for (int i = 0; i < reels.Length; i++)
            {
                ((DragonBallReels)reels[i]).ReelInitDisplaySymbolsDragonBall(initSymbolIndexesDragonball[i]);
            }
        }
        else
        {
            for (int i = 0; i < reels.Length; i++)
            {
                ((DragonBallReels)reels[i]).ReelInitDisplaySymbolsDragonBall(initSymbolIndexesDragonballBonus[i]);
            }
        }
    }

    public void RespinLock()
    {
        // A non-zero overlay entry locks that reel's symbol, so ReelSpin skips that reel.
        for (int i = 0; i < ((DragonBallRespinManager)DragonBallRespinManager.instance).Overlay.Length; i++)
        {
            if (((DragonBallRespinManager)DragonBallRespinManager.instance).Overlay[i] != 0)
            {
                ((DragonBallSymbols)reels[i].symbols[0]).Lock();
            }
        }
    }

    public void RespinUnLock()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            ((DragonBallSymbols)reels[i].symbols[0]).UnLock();
        }
    }

    /// <summary>
    /// Reels 0, 4 and 8 are the same reels that ReelSpin skips in free spin mode.
    /// </summary>
    public void ScatterLock()
    {
        ((DragonBallSymbols)reels[0].symbols[0]).ScatterLock();
        ((DragonBallSymbols)reels[4].symbols[0]).ScatterLock();
        ((DragonBallSymbols)reels[8].symbols[0]).ScatterLock();
    }

    public void ScatterUnLock()
    {
        ((DragonBallSymbols)reels[0].symbols[0]).ScatterUnLock();
        ((DragonBallSymbols)reels[4].symbols[0]).ScatterUnLock();
        ((DragonBallSymbols)reels[8].symbols[0]).ScatterUnLock();
    }

    public override void SpinStart()
    {
        IsRun = true;
        bSpinSkip = false;

        // Clears symbol actions and the jackpot and scatter counts before the reels start.
        StopSymbols();
        jackpotcount = 0;
        scattercount = 0;
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].ReelStart();
        }
    }

    protected override IEnumerator ReelEnd()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            // A wait comes before each stop, the first one included, which spaces the stops by
            // reelStopTimeTerm; the wait also takes a condition on bSpinSkip.
            yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => bSpinSkip == false);

            reels[i].ReelStop(targetIndexs[i]);
        }
    }

}
