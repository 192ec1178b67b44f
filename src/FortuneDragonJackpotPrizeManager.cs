/*
 * Cycles prize highlights: after an optional jackpot display, plays each prize bitmap in turn,
 * RealPrizeTime apart, looping until stopped. Also converts bitmap data into per-cell row indices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortuneDragonJackpotPrizeManager : BasePrizeManager
{

    [SerializeField]float RealPrizeTime = 1.5f;

    /// <summary>
    /// stopPrize ends the loop at its next check, while NowPrizing keeps a second loop from
    /// starting; StopPrizeSymbol clears both flags so the next PlayPrizeSymbol starts fresh.
    /// </summary>
    bool stopPrize = false;
    bool NowPrizing = false;
    Coroutine prizeRoutine;
    public override void PlayPrizeSymbol()
    {
        stopPrize = false;

        if (NowPrizing == false)
        {
            prizeRoutine = StartCoroutine(PandaPrize());
        }
    }

    public override void StopPrizeSymbol()
    {
        BaseSlotMachine.Instance.StopSymbols();
        stopPrize = true;
        NowPrizing = false;
        if (prizeRoutine != null)
        {
            StopCoroutine(prizeRoutine);
            prizeRoutine = null;
        }
    }

    IEnumerator PandaPrize()
    {
        NowPrizing = true;
        if (IsJackpot())
        {
            BaseJackpotManager.Instance.PlayJackpotSymbols();
            yield return new WaitForSeconds(RealPrizeTime);
        }

        int prizeCount = 0;
        // prizeList must be non-empty, since index 0 is read on the first pass.
        while (true)
        {
            if (prizeCount >= prizeList.Count)
            {
                prizeCount = 0;
            }
            if (stopPrize == false && NowPrizing == true)
            {
                BaseSlotMachine.Instance.StopSymbols();
            }

            if (stopPrize == true)
            {
                yield break;
            }
            BaseSlotMachine.Instance.PlaySymbols(prizeList[prizeCount].bitmap);
            prizeCount++;
            yield return new WaitForSeconds(RealPrizeTime);
        }
    }

    /// <summary>
    /// For each [i][j], stores k - 1 for the last k whose value is 1; e.g. {0,0,1} yields 1, and a
    /// row with no 1 yields 0, the same as a 1 at k = 1.
    /// </summary>
    public int[][] GetBitMapIndexValue()
    {
        int[][] arr = new int[bitmapData.Length][];
        for (int i = 0; i < bitmapData.Length; i++)
        {
            arr[i] = new int[bitmapData[i].Length];
            for (int j = 0; j < bitmapData[i].Length; j++)
            {
                for (int k = 0; k < bitmapData[i][j].Length; k++)
                {
                    if (bitmapData[i][j][k] == 1)
                    {
                        arr[i][j] = k - 1;
                    }
                }
            }

        }
        return arr;
    }



}
