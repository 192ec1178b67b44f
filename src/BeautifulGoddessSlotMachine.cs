/*
 * Sets up and animates the slot board for this game. InitSlotMachine staggers the reels and their
 * symbols in depth and makes every reel spin downward. ReelInitDisplaySymbols always shows the
 * fixed initSymbolIndexesBGs layout and ignores its argument. The win display passes per-reel
 * target masks to the reels and plays the voice sound when a winning symbol has index 15 and
 * bonuswildsound is set. ActiveMultiple shows the wild multipliers of an overlay grid, reveals
 * them one by one and then sets ChangedOverlay. ReelEnd stops the reels strictly in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class BeautifulGoddessSlotMachine : BaseSlotMachine
{

    /// <summary>
    /// One row of four symbol indexes per reel; row j is read for reel j, so there must be a row
    /// for every reel.
    /// </summary>
    public int[][] initSymbolIndexesBGs = {
    new int[] { 15, 13, 11, 15 },
    new int[] { 1,  2,  200,5 },
    new int[] { 100,100,100,100 },
    new int[] { 2,  4,  200,6 },
    new int[] { 15, 12,  14,   15 }
    };

    public override void InitSlotMachine()
    {
        base.InitSlotMachine();
        // Offset of z position
        float val = -0.4f;

        // Each reel moves 0.2 further in z than the one before, starting at -0.4, so five reels
        // end at -0.4, -0.2, 0, 0.2 and 0.4.
        for (int j = 0; j < reels.Length; j++)
        {
            reels[j].transform.Translate(new Vector3(0, 0, val));
            val += 0.2f;

            float reelsymboloffset = 0.2f;

            // Inside a reel each symbol moves 0.1 less than the one before, starting at 0.2, so
            // symbols 0 to 3 get 0.2, 0.1, 0 and -0.1.
            for (int k = 0; k < reels[j].symbols.Length; k++)
            {
                reels[j].symbols[k].transform.Translate(new Vector3(0, 0, reelsymboloffset));
                reelsymboloffset -= 0.1f;
            }

            reels[j].SetSpeedReelFree();
            reels[j].originalPos = reels[j].transform.localPosition;
            reels[j].ReelDirection = BaseSlotMachine.ReelDirection.Down;
        }  
    }

    public override void PlaySymbols(int[][] targets)
    {
        if (((BeautifulGoddessSlotMachine)Singleton<BaseSlotMachine>.instance).ExistVoice(targets))
        {
            // Clearing bonuswildsound means the voice plays only once, until something sets the
            // flag again.
            if (((BeautifulGoddessSlotManager)(BaseSlotManager.instance)).bonuswildsound == true)
            {
                ((BeautifulGoddessSlotManager)(BaseSlotManager.instance)).bonuswildsound = false;
                GameManager.SoundPlay(((BeautifulGoddessSlotManager)BaseSlotManager.instance).SOUND_VOICE_HIT, false);
            }
        }

        for (int j = 0; j < reels.Length; j++)
        {
            reels[j].PlaySymbols(targets[j]);
        }     
    }

    public override void PlayScatterSymbols()
    {
        if ((BaseSlotManager.instance.IsFreeSpinMode))
        {
            GameManager.SoundPlay(((BeautifulGoddessSlotManager)BaseSlotManager.instance).SOUND_BONUS_SCATTER_HIT, false);
        }
        else
        {
            GameManager.SoundPlay(hitscattersound, false);
        }

        for (int j = 0; j < reels.Length; j++)
        {
            reels[j].PlayScatterSymbols();
        }
    }

    public bool ExistVoice(int[][] targets)
    {
        for (int j = 0; j < reels.Length; j++)
        {
            // targets[j][k] pairs with symbols[k + 1], so the first and last symbols of each reel
            // are not checked.
            for (int k = 0; k < reels[j].symbols.Length - 2; k++)
            {
                if (targets[j][k] > 0)
                {
                    if( reels[j].symbols[k + 1].GetCurrentIndex() == 15 )
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public override void ReelInitDisplaySymbols(int[][] values)
    {
        for (int j = 0; j < reels.Length; j++)
        {
            reels[j].ReelInitDisplaySymbols(initSymbolIndexesBGs[j]);
        }
    }

    public void PlayNotableSymbol(int index)
    {
        for (int reelSymbolIndex = 0; reelSymbolIndex <= index; reelSymbolIndex++)
        {
            ((BeautifulGoddessReelsFast)reels[reelSymbolIndex]).PlayResetNotableSymbol();
        }
    }

    

    public void StopResetNotable()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            ((BeautifulGoddessReelsFast)reels[i]).StopResetNotableSymbol();
        }
    }

    public void PlayGoddessSymbols(int[][] targets)
    {
        for (int j = 0; j < reels.Length; j++)
        {
            ((BeautifulGoddessReelsFast)reels[j]).PlayGoddessSymbols(targets[j]);
        }
    }

    public void ActiveMultiple(int[,] overlay)
    {

        Singleton<BasePrizeManager>.instance.WallSwitch(true);

        // Overlay row i maps to symbol 4 - i: row 0 is symbols[4] and row 3 is symbols[1].
        for (int i = overlay.GetLength(0) - 1; i >= 0; i--)
        {
            for (int j = 0; j < overlay.GetLength(1); j++)
            {
                if (overlay[i, j] > 0)
                {
                    ((BeautifulGoddessSymbol)reels[j].symbols[4 - i]).ActiveMulti(overlay[i, j]);
                }
            }
        }

        StartCoroutine(MultipleActive(overlay));
    }

    IEnumerator MultipleActive(int[,] overlay)
    {
        // Reveals column by column, and within each column from row 3 down to row 0, waiting 1.5
        // seconds after each positive cell; three cells take about 4.5 seconds before
        // ChangedOverlay is set.
        for (int i = 0; i < overlay.GetLength(1); i++)
        {
            for (int j = overlay.GetLength(0) - 1; j >= 0; j--)
            {
                if (overlay[j, i] > 0)
                {
                    GameManager.SoundPlay(((BeautifulGoddessSlotManager)BaseSlotManager.instance).SOUND_WILD_HIT, false);
                    reels[i].symbols[4 - j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
                    yield return new WaitForSeconds(1.5f);
                }
            }
        }
        ((BeautifulGoddessSlotManager)BaseSlotManager.instance).ChangedOverlay = true;
    }

    protected override IEnumerator ReelEnd()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            // Outside free spins, a speed reel shows its background after a term delay and then
            // waits an extra addStopTime.
            if ( (BaseSlotManager.instance.SpinResult.SpeedReel[i] != 0) && BaseSlotManager.instance.IsFreeSpinMode == false)
            {
                yield return new WaitForSeconds(reelStopTimeTerm);
                reels[i].ShowSpeedReelBG();

                yield return new WaitForSeconds(addStopTime);
            }
            else if(i != 0)
            {
                // The first reel begins stopping without a wait; each later reel waits
                // reelStopTimeTerm, with a condition tied to bSpinSkip passed along.
                yield return new WaitForSecondsOrWhile( reelStopTimeTerm, () => { return !bSpinSkip; } );
            }
            // ReelStop is polled once per frame until it reports true, so each reel finishes
            // stopping before the next one is handled.
            while (!reels[i].ReelStop(targetIndexs[i]))
            {
                yield return null;
            }
        }
    }
}
