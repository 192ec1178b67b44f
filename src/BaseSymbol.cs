using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cell of a reel. symbolInfo holds the art of each symbol index (normal, notable, prize and
/// unuse objects); the cell shows the art of currentIndex in the look of the last action.
/// </summary>
public class BaseSymbol : MonoBehaviour
{
    public enum Symbol_Action
    {
        Idle,
        Prize,
        Notable,
        Unuse,
        Blur,
        End
    }

    /// <summary>
    /// Symbol indexes with a fixed meaning on every machine's strips.
    /// </summary>
    public enum Name
    {
        WILD = 100
    }

    [System.Serializable]
    public struct SymbolInfo
    {
        public int symbolIndex;
        public GameObject normalSymbol;
        public GameObject notableSymbol;
        public GameObject prizeSymbol;
        public GameObject unuseSymbol;
    }

    public SymbolInfo[] symbolInfo;

    /// <summary>
    /// Symbol index to its entry in symbolInfo, built by InitSymbol.
    /// </summary>
    protected Dictionary<int, int> getArrayIndex = new Dictionary<int, int>();

    protected int currentIndex;

    [HideInInspector]
    public int m_MyReelNum;

    /// <summary>
    /// With AnimType set, PlayAni plays playaniName on SymbolAnim.
    /// </summary>
    public Animator SymbolAnim;
    public bool AnimType;
    protected string playaniName;
    protected bool isPlaying;

    public virtual void InitSymbol()
    {
        getArrayIndex = new Dictionary<int, int>();
        for (int i = 0; i < symbolInfo.Length; i++)
        {
            getArrayIndex.Add(symbolInfo[i].symbolIndex, i);
            TargetSetActive(symbolInfo[i].normalSymbol, false);
            TargetSetActive(symbolInfo[i].notableSymbol, false);
            TargetSetActive(symbolInfo[i].prizeSymbol, false);
            TargetSetActive(symbolInfo[i].unuseSymbol, false);
        }
    }

    public void SetReelNum(int reelNum)
    {
        m_MyReelNum = reelNum;
    }

    public int GetCurrentIndex()
    {
        return currentIndex;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    protected void TargetSetActive(GameObject target, bool active)
    {
        if (target != null && target.activeSelf != active)
        {
            target.SetActive(active);
        }
    }

    /// <summary>
    /// Hides the art of the old index and shows the normal art of the new one; an index with no
    /// entry in symbolInfo leaves the cell blank. bAppear is true for a symbol entering from the
    /// strip.
    /// </summary>
    public virtual void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
    {
        if (getArrayIndex.ContainsKey(currentIndex))
        {
            SymbolInfo old = symbolInfo[getArrayIndex[currentIndex]];
            TargetSetActive(old.normalSymbol, false);
            TargetSetActive(old.notableSymbol, false);
            TargetSetActive(old.prizeSymbol, false);
            TargetSetActive(old.unuseSymbol, false);
        }

        currentIndex = symbolIndex;

        if (!getArrayIndex.ContainsKey(currentIndex))
        {
            return;
        }

        TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].normalSymbol, true);
    }

    /// <summary>
    /// Idle shows the normal art, Notable, Prize and Unuse their own; the other three are hidden.
    /// Other actions leave the art as it is.
    /// </summary>
    public virtual void ChangeSymbolAction(Symbol_Action action)
    {
        if (!getArrayIndex.ContainsKey(currentIndex))
        {
            return;
        }

        switch (action)
        {
            case Symbol_Action.Idle:
            case Symbol_Action.Notable:
            case Symbol_Action.Prize:
            case Symbol_Action.Unuse:
                SymbolInfo info = symbolInfo[getArrayIndex[currentIndex]];
                TargetSetActive(info.normalSymbol, action == Symbol_Action.Idle);
                TargetSetActive(info.notableSymbol, action == Symbol_Action.Notable);
                TargetSetActive(info.prizeSymbol, action == Symbol_Action.Prize);
                TargetSetActive(info.unuseSymbol, action == Symbol_Action.Unuse);
                break;
        }
    }

    /// <summary>
    /// Plays playaniName from its start; isPlaying stays set for the frame so a second request in
    /// the same frame does not restart it.
    /// </summary>
    protected virtual IEnumerator PlayAni()
    {
        isPlaying = true;
        if (AnimType && SymbolAnim != null)
        {
            SymbolAnim.Play(playaniName, 0, 0f);
        }
        yield return null;
        isPlaying = false;
    }

    /// <summary>
    /// Scatter symbols of machines that add free spins show it here; the base shows nothing.
    /// </summary>
    public virtual void PlayIncreaseFreeCount()
    {
    }

    /// <summary>
    /// Machines with trigger symbols turn this cell into one; index is the strip position of the
    /// symbol it covers and reelNum its reel.
    /// </summary>
    public virtual void SetOnTrigger(int index, int reelNum)
    {
    }
}
