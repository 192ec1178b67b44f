/*
 * Controls one reel symbol's look by switching its child GameObjects between normal, respin-locked
 * and scatter-locked forms. InitSymbol maps each RespinSymbols RelatedIndex to its array position,
 * and Lock and ChangeSymbolAction look up currentIndex in that map. Lock/UnLock and
 * ScatterLock/ScatterUnLock are guarded by their flags so repeat calls do nothing, and each hides
 * every child before showing the new object.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragonBallSymbols : BaseSymbol
{

    [System.Serializable]
    public struct RespinSymbolInfo
    {
        public int RelatedIndex;
        public int RealIndex;

        public GameObject RespinLock;
        public GameObject RespinIdle;
        public GameObject RespinHit;
    }

    [SerializeField]
    GameObject m_PrizeBG = null;                // 리스핀 클래스에서 사용하는 prizeBG [Notable의 prizeBG를 사용하지 않음]

    public RespinSymbolInfo[] RespinSymbols;

    /// <summary>
    /// Filled with Add in InitSymbol, so a repeated RelatedIndex or a second InitSymbol call
    /// throws.
    /// </summary>
    Dictionary<int, int> getRespinArrayIndex = new Dictionary<int, int>();

    public bool isLocked;

    public bool isScatter;

    [SerializeField] GameObject ScatterOne;
    [SerializeField] GameObject ScatterTwo;

    /// <summary>
    /// 스캐터 당첨시 위치(z) 조정
    /// </summary>
    /// <param name="target"></param>
    public void SetScatterPos(Transform target)
    {
        // Only z is taken from the target; x and y stay as they were.
        ScatterOne.transform.position = new Vector3(ScatterOne.transform.position.x, ScatterOne.transform.position.y, target.position.z);
        ScatterTwo.transform.position = new Vector3(ScatterTwo.transform.position.x, ScatterTwo.transform.position.y, target.position.z);
    }

    public override void InitSymbol()
    {
        base.InitSymbol();

        for (int i = 0; i < RespinSymbols.Length; i++)
        {
            getRespinArrayIndex.Add(RespinSymbols[i].RelatedIndex, i);
        }
    }

    public void DeactiveAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ReSpinBuff Jackpot Symbol Changed Red
    /// </summary>
    public void ChangeJackpotRed()
    {
        DeactiveAll();
        // With every child hidden, a symbol appears only if index -2 has an entry in
        // getArrayIndex.
        ChangeSymbolIndex(-2, false);
    }

    public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
    {
        // Hides the previous index's normal symbol; for an unknown new index currentIndex is still
        // updated but nothing is shown.
        if (getArrayIndex.ContainsKey(currentIndex))
        {
            TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].normalSymbol, false);
        }

        currentIndex = symbolIndex;

        if (!getArrayIndex.ContainsKey(currentIndex))
        {
            return;
        }

        TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].normalSymbol, true);
    }

    public void Lock()
    {
        if (isLocked)
        {
            return;
        }

        isLocked = true;

        DeactiveAll();

        // currentIndex must be a RelatedIndex in RespinSymbols, or the dictionary lookup throws.
        TargetSetActive(RespinSymbols[getRespinArrayIndex[currentIndex]].RespinLock, true);
    }

    public void UnLock()
    {
        if (!isLocked)
        {
            return;
        }

        isLocked = false;

        DeactiveAll();

        // Shows the normal symbol for the same index that was locked.
        ChangeSymbolIndex(currentIndex);
    }

    public void ScatterLock()
    {
        if (isScatter)
        {
            return;
        }

        isScatter = true;

        DeactiveAll();

        ChangeSymbolIndex(256, false);
        // Switches to index 256 and plays the Notable action; isLocked is not checked here.
        ChangeSymbolAction(Symbol_Action.Notable);
    }

    public void ScatterUnLock()
    {
        if (!isScatter)
        {
            return;
        }

        isScatter = false;

        DeactiveAll();
        // Index 200 is shown, not the index held before ScatterLock.
        ChangeSymbolIndex(200);
    }

    public override void ChangeSymbolAction(Symbol_Action action)
    {
        // While locked, only Idle and Prize show a respin object; any other action leaves all
        // children hidden.
        if (isLocked)
        {
            DeactiveAll();

            switch (action)
            {
                case Symbol_Action.Idle:
                    TargetSetActive(RespinSymbols[getRespinArrayIndex[currentIndex]].RespinIdle, true);
                    break;

                case Symbol_Action.Prize:
                    TargetSetActive(RespinSymbols[getRespinArrayIndex[currentIndex]].RespinHit, true);
                    break;
            }
        }
        else
        {
            base.ChangeSymbolAction(action);
        }

        // The prize background is toggled in both the locked and unlocked paths.
        switch (action)
        {
            case Symbol_Action.Idle:
                if (m_PrizeBG != null)
                {
                    m_PrizeBG.SetActive(false);
                }
                break;

            case Symbol_Action.Prize:
                if (m_PrizeBG != null)
                {
                    m_PrizeBG.SetActive(true);
                }
                break;
        }
    }
}
