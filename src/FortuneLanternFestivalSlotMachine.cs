/*
 * Slot machine setup and reel-stop sequence for this game. InitSlotMachine layers the reels and
 * their symbols in depth and records each reel's shifted position as its original. Both display
 * methods show fixed symbol tables in place of any incoming values. ReelEnd stops the reels in
 * order and has each reel compute its trigger row once it has stopped. PrizeJackpotTrigger and
 * ShowScatterDragon forward effects to individual symbols.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortuneLanternFestivalSlotMachine : BaseSlotMachine
{
    public int[][] initSymbolIndexesLFs = new int[][]
    {
        new int[] {11, 200, 13, 14 }, //1
        new int[] {1, 4, 3, 5 },      //2
        new int[] {100, 100, 100, 100 },      //3
        new int[] {2, 3, 4, 6 },      //4
        new int[] {12, 200, 14, 13 } //5                                       
    };    

    public int[][] initSymbolIndexesLFsBonus = new int[][]
    {
        new int[] {11, 13, 12, 14 }, //1
        new int[] {1, 4, 6, 5 },      //2
        new int[] {14, 11, 13, 12 },      //3
        new int[] {2, 3, 5, 6 },      //4
        new int[] {12, 14, 11, 13 } //5  
    };

    public int[] m_SymbolOriginalIndex = new int[5];

    /// <summary>
    /// Extra wait, in seconds, added before any reel stops during free spins.
    /// </summary>
    public float LanternStopTime = 5;

    public override void InitSlotMachine()
    {        
        base.InitSlotMachine();

        float zFacor = 2;
        for (int i = 0; i < reels.Length; i++)
        {
            // Reels step from +2 down to -2 along z across five reels, and symbols within a reel
            // from 1 down by 0.5 each, so no two overlap at the same depth.
            reels[i].transform.Translate(new Vector3(0, 0, zFacor));
            zFacor -= 1;
            float zReel = 1;
            for (int j = 0; j < reels[i].symbols.Length; j++)
            {
                reels[i].symbols[j].transform.Translate(new Vector3(0, 0, zReel));
                zReel -= 0.5f;
            }
            reels[i].SetSpeedReelFree();
            // Recorded after the translate, so anything that resets to originalPos keeps the depth
            // offset.
            reels[i].originalPos = reels[i].transform.localPosition;
            reels[i].ReelDirection = ReelDirection.Down;
        }        
    }    

    /// <summary>
    /// The values argument is ignored; the table initSymbolIndexesLFs is always shown.
    /// </summary>
    public override void ReelInitDisplaySymbols(int[][] values)
    {
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].ReelInitDisplaySymbols(initSymbolIndexesLFs[i]);
        }
    }

    public void ReelInitDisplaySymbolsBonus(bool open)
    {
        if (open)
        {
            for (int i = 0; i < reels.Length; i++)
            {
                ((FortuneLanternFestivalReels)reels[i]).ReelInitDisplaySymbolsBonus(initSymbolIndexesLFsBonus[i]);
            }
        }
        else
        {
            for (int i = 0; i < reels.Length; i++)
            {
                ((FortuneLanternFestivalReels)reels[i]).ReelInitDisplaySymbolsBonus(initSymbolIndexesLFs[i]);
            }
        }
    }

    protected override IEnumerator ReelEnd()
    {
        if (BaseSlotManager.instance.IsFreeSpinMode)
        {
            yield return new WaitForSeconds(LanternStopTime);
        }
        for (int i = 0; i < reels.Length; i++)
        {
            // A reel with a non-zero SpeedReel entry waits the normal term, shows its speed
            // background, then waits addStopTime on top. Other reels wait the term, except reel 0,
            // which stops without it.
            if (BaseSlotManager.instance.SpinResult.SpeedReel[i] != 0)
            {
                yield return new WaitForSeconds(reelStopTimeTerm);
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime);
            }
            else
            {
                if (i != 0)
                {
                    yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => !bSpinSkip);
                }
            }
            // Polls each frame until the reel reports it has stopped on its target index.
            // MySpecialNumber runs only after that, so it reads the final spin result.
            while (!reels[i].ReelStop(targetIndexs[i]))
            {
                yield return null;
            }
            reels[i].MySpecialNumber();
        }
    }

    public void PrizeJackpotTrigger(int col, int row)
    {        
        // row + 1 skips the non-visible symbols[0]; only a symbol with index 15 fires.
        if (reels[col].symbols[row + 1].GetCurrentIndex() == 15)
        {
            ((FortuneLanternFestivalSymbols)reels[col].symbols[row + 1]).FireTrigger();
        }        
    }

    public void ShowScatterDragon()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            ((FortuneLanternFestivalReels)reels[i]).PlayScatterDragon();
        }
    }
}
