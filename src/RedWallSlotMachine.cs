/*
 * Specialises BaseSlotMachine for this game. It seeds each reel's starting faces from a fixed
 * table and flattens the visible symbols of five reels into one 15-entry array. It also plays
 * scatter effects with a repeated sound and stops the reels one by one. The flattened array is a
 * single reused buffer, so every caller of SortDisplaySymbols shares the same instance.
 */
using System.Collections;
using UnityEngine;

public class RedWallSlotMachine : BaseSlotMachine
{
    private int SetDisplaySymbolCounter;
    private RedWallSymbols[] mySymbols=new RedWallSymbols[15];

    /// <summary>
    /// Three symbol indexes per reel, in reel order. ReelInitDisplaySymbols uses these instead of
    /// its argument.
    /// </summary>
    public int[][] initSymbolIndexesRedWall = {
    //sliderreel 1 of RedWall 
    new int[]{ -1,200, 1 },
    //sliderreel 2 of RedWall
    new int[]{ 11,2, 12 },
    //sliderreel 3 of RedWall 
    new int[]{ 100,100, 100 },
    //sliderreel 4 of RedWall
    new int[]{ 13,3, 14},
    //sliderreel 5 of RedWall
    new int[]{ -1, 200, 4}};

    public override void InitSlotMachine()
    {
        base.InitSlotMachine();
        foreach (var reel in this.reels)
        {
            reel.SetSpeedReelFree();
        }
        RWWildLayerManager.instance.GenWild(0, true);
    }

    public RedWallSymbols[] SortDisplaySymbols()
    {
        SetDisplaySymbolCounter = 0;
        // Rows come from symbol slots 4, 3 and 2, with reels as columns, so reel i in slot j lands
        // at (4 − j) × 5 + i. For example, slot 3 on reel 2 gives index 7. Each reel needs at
        // least five symbols.
        for (int j = 4; j > 1; j--)
        {
            for (int i = 0; i < 5; i++)
            {
                mySymbols[SetDisplaySymbolCounter] = (RedWallSymbols)reels[i].symbols[j];
                SetDisplaySymbolCounter++;
            }
        }
        return mySymbols;
    }

    public bool HasNotableSymbol(int index)
    {
        // Only slots 1 and 2 are tested for index 200.
        for (int j = 1; j < 3; j++)     //가장상단, 가장하단인덱스의심볼 scatter, wild 체크하는 역할
        {
            if (reels[index].symbols[j].GetCurrentIndex() == 200)
                return true;
        }

        return false;
    }

    public override void ReelInitDisplaySymbols(int[][] values)
    {
        for (int i = 0; i < reels.Length; i++)
        {
            // The values parameter is not read. Each reel is indexed into the five-entry table, so
            // more than five reels would run past it.
            reels[i].ReelInitDisplaySymbols(initSymbolIndexesRedWall[i]);
        }
    }

    public override void PlayScatterSymbols()
    {
        StartCoroutine(ScatterSound());

        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].PlayScatterSymbols();
        }
    }

    IEnumerator ScatterSound()
    {
        GameManager.SoundPlay(hitscattersound,false);
        // The scatter sound plays twice, 1.5 seconds apart, while the reel effects start at once.
        yield return new WaitForSeconds(1.5f);
        GameManager.SoundPlay(hitscattersound, false);
    }

    protected override IEnumerator ReelEnd()  //reel stop
    {
        for (int i = 0; i < reels.Length; i++)
        {
            // Only the last reel gets the speed-reel background and the extra addStopTime, and
            // only when its SpeedReel entry is nonzero.
            if (i == reels.Length - 1 && BaseSlotManager.a.SpinResult.SpeedReel[i] != 0)
            {
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime);
            }
            else
            {
                // The first reel stops with no lead-in wait. Each later reel waits
                // reelStopTimeTerm, with the wait depending on bSpinSkip.
                if (i != 0)
                {
                    yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => (!this.bSpinSkip));
                }
            }

            // ReelStop is polled once per frame until it reports true, so reel i+1 never starts
            // stopping before reel i has finished.
            while (!this.reels[i].ReelStop(this.targetIndexs[i]))
            {
                yield return null;
            }

        }
    }

}
