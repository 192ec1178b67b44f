/*
 * Cat-game slot machine: provides fixed start-up layouts for the base and bonus reels, maps the
 * prize manager's overlay grid onto reel symbols, and staggers the reel stops with a speed-reel
 * pause before the second-to-last reel. After a speed reel is shown, ReelEnd waits for each
 * previous reel to stop before stopping the next. InitSlotMachine offsets each reel in depth and
 * sets every reel to spin down.
 */
using System.Collections;
using UnityEngine;

public class CutieCatSlotMachine : BaseSlotMachine
{
    #region Initialization
    /// <summary>
    /// One row of three start-up symbols per reel, in reel order.
    /// </summary>
    public int[][] initSymbolIndexesCats = new int[][] {
        new int[] {3,   12,   1, },
        new int[] {200, 100, 16, },
        new int[] {13, 14, 15 ,},
        new int[] {200, 100, 16,},
        new int[] {4, 11, 2,},
    };

    public int[][] initSymbolIndexesCatsBonus = new int[][] {
         new int[] {11,   13,   1, },
         new int[] {100,   2, 2, },
         new int[] {100,  16, 15, },
         new int[] {100,   1, 3,},
         new int[] {12, 14, 4,},
     };
    #endregion Initialization

    /// <summary>
    /// Ignores values and always uses the base start-up layout.
    /// </summary>
    public override void ReelInitDisplaySymbols(int[][] values)
    {
        for (int i = 0; i < reels.Length; i++)
        {
            ((CutieCatReel)reels[i]).ReelInitDisplaySymbols(initSymbolIndexesCats[i]);
        }
    }

    public void ReelInitDisplaySymbolsBonus(bool bonus)
    {
        if (bonus)
        {
            for (int i = 0; i < reels.Length; i++)
            {
                ((CutieCatReel)reels[i]).ReelInitDisplaySymbolsBonus(initSymbolIndexesCatsBonus[i]);
            }
        }
        else
        {
            for (int i = 0; i < reels.Length; i++)
            {
                ((CutieCatReel)reels[i]).ReelInitDisplaySymbolsBonus(initSymbolIndexesCats[i]);
            }
        }
    }

    /// <summary>
    /// Overlay row i maps to symbols[3 − i] on reel j, so row 0 is symbol 3 and row 2 is symbol 1;
    /// marked cells play their multiplier and the prize action.
    /// </summary>
    public void PlayMultiple(int[,] overlay)
    {
        for(int i = 0; i < overlay.GetLength(0); i++)
        {
            for(int j = 0; j < overlay.GetLength(1); j++)
            {
                if(overlay[i,j] > 0)
                {
                    ((CutieCatSymbol)reels[j].symbols[3 - i]).PlayMulti(overlay[i, j]);
                    reels[j].symbols[3 - i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
                }
            }
        }
    }

    /// <summary>
    /// Same mapping as PlayMultiple, but only switches the symbols to their multiplier view.
    /// </summary>
    public void ActiveMultiple(int[,] overlay)
    {
        for (int i = 0; i < overlay.GetLength(0); i++)
        {
            for (int j = 0; j < overlay.GetLength(1); j++)
            {
                if (overlay[i, j] > 0)
                {
                    ((CutieCatSymbol)reels[j].symbols[3 - i]).ActiveMulti(overlay[i, j]);
                }
            }
        }
    }

    protected override IEnumerator ReelEnd()
    {
        int speedreel = 0;
        for (int i = 0; i < reels.Length; i++)
        {
            // With 5 reels this is reel 3. It waits reelStopTimeTerm, shows the speed background,
            // then waits addStopTime − reelStopTimeTerm, so the whole gap is addStopTime.
            if(i == reels.Length - 2 && BaseSlotManager.a.SpinResult.SpeedReel[i] != 0)
            {
                speedreel = 1;
                yield return new WaitForSeconds(reelStopTimeTerm);
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime - reelStopTimeTerm);
            }
            else if (i != 0)
            {
                // After a speed reel, each reel waits for the previous one to stop.
                if(speedreel == 1)
                {
                    yield return new WaitWhile(() => !reels[i - 1].IsStopped);
                }

                yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => !bSpinSkip);
            }
            // ReelStop is called every frame until it reports the reel stopped.
            while (!this.reels[i].ReelStop(this.targetIndexs[i]))
            {
                yield return null;
            }
        }
    }

    public override void InitSlotMachine()
    {
        base.InitSlotMachine();

        // Depth offsets of −0.2, −0.1, 0, 0.1 and 0.2 for five reels; originalPos is saved after
        // the shift.
        var dist = -0.2f;
        for (int i = 0; i < reels.Length; ++i)
        {
            this.reels[i].transform.Translate(new Vector3(0, 0, dist));
            dist = dist + 0.1f;
            this.reels[i].SetSpeedReelFree();
            this.reels[i].originalPos = this.reels[i].transform.localPosition;

            this.reels[i].ReelDirection = BaseSlotMachine.ReelDirection.Down;
        }
    }


}
