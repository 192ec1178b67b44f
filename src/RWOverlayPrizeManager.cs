/*
 * Turns spin-response payline wins into PRIZELINE records, each holding a 15-cell hit bitmap,
 * while keeping a running total of their wins. ClearOverlayPrizeAll empties both the list and the
 * total, while ClearOverlayPrizeList keeps the total. Because of that, and because
 * AddOverlayPrizeTotalAmount can add to it directly, the total can outlast the list. Play and Stop
 * walk each bitmap against RWDisplaySymbolManager's displaySymbols, matching cells by index.
 */
using System.Collections.Generic;
using UnityEngine;
using SlotCommon;

public class RWOverlayPrizeManager : MonoBehaviour
{
    public static RWOverlayPrizeManager instance;

    [SerializeField]
    private long overlayPrizeTotalAmount;

    public List<PRIZELINE> prizeList = new List<PRIZELINE>();
    public const int MAX_PRIZE_SYMBOLS = 15; // 3x5

    /// <summary>
    /// A value type, so prizeList holds copies. The Bitmap reference is shared by a copy and its
    /// original, since copying the struct does not copy the array.
    /// </summary>
    public struct PRIZELINE
    {
        public int Line;
        public int[] Bitmap;
        public long WinAmount;
        public int SymbolIndex;
        public int SymbolCount;
    }

    private void Awake()
    {
        instance = this;
    }

    public void ClearOverlayPrizeAll()
    {
        prizeList.Clear();
        overlayPrizeTotalAmount = 0;
    }

    public void ClearOverlayPrizeList()
    {
        prizeList.Clear();
    }

    public void AddOverlayPrize(SpinResponse.PaylineWin[] PayLines)
    {
        SpinResponse.PaylineWin payLine;
        // One struct is reused across iterations. That is sound only because Bitmap gets a new
        // array each pass before the copy is added.
        PRIZELINE prize;

        for (int i = 0; i < PayLines.Length; i++)
        {
            payLine = PayLines[i];
            int index = 0;
            prize.Line = payLine.Line;
            Debug.Log("OverlayPrizeManager::AddOverlayPrize() - paylines:line : " + prize.Line);
            prize.Bitmap = new int[MAX_PRIZE_SYMBOLS];
            // Copies all 15 cells through GetIndexValue. Here index always equals y, so cell y
            // lands at Bitmap[y].
            for (int y = 0; y < MAX_PRIZE_SYMBOLS; y++)
            {
                prize.Bitmap[index] = payLine.Bitmap.GetIndexValue(y);
                index++;
            }
            prize.WinAmount = payLine.Win;
            Debug.Log("OverlayPrizeManager::AddPrize() - paylines:win : " + prize.WinAmount);
            // Adds each line's win to the total, so two calls with lines worth 50 and 30 leave 80
            // until a full clear.
            overlayPrizeTotalAmount += prize.WinAmount;
            prize.SymbolIndex = payLine.Symbol;
            Debug.Log("OverlayPrizeManager::AddPrize() - paylines:symbol : " + prize.SymbolIndex);
            prize.SymbolCount = payLine.Count;
            Debug.Log("OverlayPrizeManager::AddPrize() - paylines:count : " + prize.SymbolCount);

            prizeList.Add(prize);
        }
    }

    public void Play()
    {
        for (int i = 0; i < prizeList.Count; i++)
        {
            for (int j = 0; j < prizeList[i].Bitmap.Length; j++)
            {
                // j indexes displaySymbols directly, so bitmap order must match the row-major
                // 15-cell order that SortDisplaySymbols produces.
                if (prizeList[i].Bitmap[j] == (int)BitValue.HitSymbol && RWDisplaySymbolManager.instance.displaySymbols[j]!=null)
                {
                }
            }
        }
    }

    public void Stop()
    {
        for (int i = 0; i < prizeList.Count; i++)
        {
            for (int j = 0; j < prizeList[i].Bitmap.Length; j++)
            {
                if (prizeList[i].Bitmap[j] == (int)BitValue.HitSymbol && RWDisplaySymbolManager.instance.displaySymbols[j] !=null)
                {
                }
            }
        }
    }

    public bool isEmptyPrize()
    {
        // Count is never negative, so this is true exactly when the list is empty.
        if (prizeList.Count <= 0)
        {
            return true;
        }
        return false;
    }

    public long GetOverlayPrizeTotalAmount()
    {
        return overlayPrizeTotalAmount;
    }

    public void AddOverlayPrizeTotalAmount(int Amount)
    {
        // The int argument widens to long before being added.
        overlayPrizeTotalAmount += Amount;
    }
}
