/*
 * Cycles the win highlights. First it plays every prize line's symbols at once and waits: the
 * free-spin prize time, or the win time plus the auto-spin time when auto spin is on. It then
 * loops, showing one prize line at a time every RealPrizeTime seconds until stopped.
 * PlayPrizeSymbol and StopPrizeSymbol share the stopPrize and NowPrizing flags and the
 * prizeRoutine handle, so that only one loop runs at a time.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using LitJson;


public class PandaPrizeManager : BasePrizeManager
{
    bool stopPrize;

    bool NowPrizing = false;

    Coroutine prizeRoutine;

    [SerializeField]
    float RealPrizeTime = 1.5f;

    public override bool IsPrizeScatter()
    {
        return base.IsPrizeScatter();
    }

    public override void PlayPrizeSymbol()
    {
        // The flag is reset even when a loop is already running, which lets that loop continue
        // instead of exiting.
        stopPrize = false;

        // This guard keeps repeated calls from starting a second coroutine while one is still
        // active.
        if (NowPrizing == false)
        {
            prizeRoutine = StartCoroutine(PandaPrize());
        }
    }

    /// <summary>
    /// Clearing NowPrizing here lets the next PlayPrizeSymbol start a fresh cycle; the running one
    /// is stopped here.
    /// </summary>
    public override void StopPrizeSymbol()
    {
        if (prizeRoutine != null)
        {
            StopCoroutine(prizeRoutine);
            prizeRoutine = null;
        }
        BaseSlotMachine.instance.StopSymbols();
        stopPrize = true;
        NowPrizing = false;
    }
    
    IEnumerator PandaPrize()
    {
        NowPrizing = true;

        for (int i = 0; i < prizeList.Count; i++)
        {
            BaseSlotMachine.instance.PlaySymbols(prizeList[i].bitmap);
        }

        if (BaseSlotManager.instance.IsFreeSpinMode)
        {
            yield return new WaitForSeconds(BaseSlotManager.instance.freeWinPrizeTime);
        }        
        else
        {            
            float delay = 0.0f;

            if (BaseSlotUI.instance.autoSpin)
            {
                delay = BaseSlotManager.instance.autoSpinTime;
            }

            yield return new WaitForSeconds(BaseSlotManager.instance.winPrizeTime + delay);
        }
        
        int prizeCount = 0;

        while (true)
        {
            // Wraps the index, so with three prize lines the order is 0, 1, 2, 0, 1, …
            if(prizeCount >= prizeList.Count)
            {
                prizeCount = 0;
            }

            if (stopPrize == false && NowPrizing == true)
            {
                // Clears the previous line's symbols before the next line is played.
                BaseSlotMachine.instance.StopSymbols();
            }

            if (stopPrize == true)
            {
                // The loop also exits here on its own, separately from StopPrizeSymbol stopping
                // the coroutine directly.
                yield break;
            }

            BaseSlotMachine.instance.PlaySymbols(prizeList[prizeCount].bitmap);
            ++prizeCount;
            yield return new WaitForSeconds(RealPrizeTime);
        }
    }
}
