/*
 * Extends the base reel symbol with multiplier overlays. Each MultipleInfo holds a normal object
 * and a big-win object for one multiplier key. PlayMulti or ActiveMulti hides all overlays, then
 * shows the one for the given key in the variant that matches whether the current spin is a big
 * win.
 */
using System.Collections.Generic;
using UnityEngine;

public class CutieCatSymbol : BaseSymbol
{
    public MultipleInfo[] multiInfo;
    /// <summary>
    /// Maps each MultiIndex key to its position in multiInfo; it is filled once in InitSymbol, and
    /// a repeated key makes Dictionary.Add throw.
    /// </summary>
    protected Dictionary<int, int> MultipleArrayIndex = new Dictionary<int, int>();

    public override void InitSymbol()
    {
        base.InitSymbol();
        for (int i = 0; i < multiInfo.Length; i++)
        {
            MultipleArrayIndex.Add(multiInfo[i].MultiIndex, i);
        }
    }
    public void DeactiveAllMulti()
    {
        for (int i = 0; i < multiInfo.Length; i++)
        {
            multiInfo[i].normalPrize.SetActive(false);
            multiInfo[i].BigPrize.SetActive(false);
        }
    }
    /// <summary>
    /// Symbols whose currentIndex has no entry in getArrayIndex ignore state changes. Symbol index
    /// 100 asked to show a prize during a big win shows its notable look instead. Every other case
    /// uses the base behaviour, and returning to Idle also hides all multiplier overlays.
    /// </summary>
    public override void ChangeSymbolAction(Symbol_Action action)
    {
        // 스캐터 메인게임
        if (!getArrayIndex.ContainsKey(currentIndex)) return;
        if (GetCurrentIndex() == 100 && Singleton<BasePrizeManager>.a.IsBigWin() && action == Symbol_Action.Prize)
        {
            TargetSetActive(this.symbolInfo[this.getArrayIndex[currentIndex]].normalSymbol, false);
            TargetSetActive(this.symbolInfo[this.getArrayIndex[currentIndex]].notableSymbol, true);
            TargetSetActive(this.symbolInfo[this.getArrayIndex[currentIndex]].prizeSymbol, false);
            TargetSetActive(this.symbolInfo[this.getArrayIndex[currentIndex]].unuseSymbol, false);
        }
        else
        {
            base.ChangeSymbolAction(action);
            if (action == Symbol_Action.Idle)
            {
                DeactiveAllMulti();
            }
        }

    }
    /// <summary>
    /// Hides every overlay first so only one shows; an index with no MultiIndex entry throws
    /// KeyNotFoundException.
    /// </summary>
    public void PlayMulti(int index)
    {
        DeactiveAllMulti();
        if (Singleton<BasePrizeManager>.a.IsBigWin())
        {
            TargetSetActive(multiInfo[MultipleArrayIndex[index]].BigPrize, true);
        }
        else
        {
            TargetSetActive(multiInfo[MultipleArrayIndex[index]].normalPrize, true);
        }
    }
    /// <summary>
    /// Same steps as PlayMulti, kept as a separate entry point.
    /// </summary>
    public void ActiveMulti(int index)
    {
        DeactiveAllMulti();
        if (Singleton<BasePrizeManager>.a.IsBigWin())
        {
            TargetSetActive(multiInfo[MultipleArrayIndex[index]].BigPrize, true);
        }
        else
        {
            TargetSetActive(multiInfo[MultipleArrayIndex[index]].normalPrize, true);
        }
    }
    [System.Serializable]
    public struct MultipleInfo
    {
        public int MultiIndex;
        public GameObject normalPrize;
        public GameObject BigPrize;
    }
}
