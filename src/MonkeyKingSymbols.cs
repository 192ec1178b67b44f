/*
 * Extends BaseSymbol with multiplier overlays and an expanding-wild animation. Two reserved
 * indices, 255 for an expanded wild and 254 for a hidden cell, are stored in currentIndex by DoExp
 * and shown or hidden by ChangeSymbolIndex. The multiplier overlay index comes from the player's
 * chosen multiply on the slot manager. PrizeExp switches the expanded wild between its prize and
 * normal looks.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MonkeyKingSymbols : BaseSymbol
{
    /// <summary>
    /// Copies of the last action and index passed to the base class, readable from outside;
    /// MKMultiHitManager checks nowAction.
    /// </summary>
    public Symbol_Action nowAction;
    public int nowIndex;
    private int ExPIndex = 255;
    private int HideIndex = 254;

    public GameObject[] MultiPlier;
    public GameObject[] MultiPlierStay;
    public GameObject[] WildExpAni;
    public GameObject WildExpNormal;
    public GameObject WildExpPrize;
    public GameObject WildExpNonPrize;

    bool nowPrize = false;

    public override void ChangeSymbolAction(Symbol_Action action)
    {
        // 기본 심볼의 액션을 변경하는 함수.
        base.ChangeSymbolAction(action);
        nowAction = action;
    }
    public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
    {
        // 기본 심볼의 인덱스를 변경하는 함수.
        base.ChangeSymbolIndex(symbolIndex, false);
        nowIndex = GetCurrentIndex();

        if (GetCurrentIndex() == ExPIndex)
        {
            WildExpNormal.SetActive(true);
        }
        else if (GetCurrentIndex() == HideIndex)
        {
            HideAll();
        }
        else
        {
            WildExpNormal.SetActive(false);
        }
    }

    public int NowMulti()
    {
        int mul = 0;
        // Maps the selected multiply 3, 5 or 8 to overlay slot 0, 1 or 2; any other value uses
        // slot 0.
        switch (((MonkeyKingSlotManager)BaseSlotManager.Instance).UserSelectMultiply)
        {
            case 3: mul = 0; break;
            case 5: mul = 1; break;
            case 8: mul = 2; break;
        };

        return mul;
    }
    public void ShowMultiplier()
    {
        StartCoroutine(StartShowMulti());
    }
    IEnumerator StartShowMulti()
    {
        int nowMul = NowMulti();
        ChangeSymbolAction(Symbol_Action.Prize);
        MultiPlier[nowMul].SetActive(true);
        yield return new WaitForSeconds(1.34f);
    }
    public void HideMulti()
    {
        MultiPlier[NowMulti()].SetActive(false);
        MultiPlierStay[NowMulti()].SetActive(false);
        ChangeSymbolAction(Symbol_Action.Idle);
    }

    public void DoExp(bool hide, int WildIndex)
    {
        if (!hide)
        {
            StartCoroutine(DelayesHideAll(0.58f));
            // currentIndex is set directly, so nothing visual changes until a later
            // ChangeSymbolIndex call or the delayed hide.
            currentIndex = HideIndex;
        }
        else
        {
            currentIndex = ExPIndex;
            StartCoroutine(ExPWild(WildIndex));
        }
    }

    IEnumerator DelayesHideAll(float delay)
    {

        yield return new WaitForSeconds(delay);
        HideAll();
    }

    void HideAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

    }
    void HideAllBut(GameObject target)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject != target)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    void HideAllExp()
    {
        for (int i = 0; i < WildExpAni.Length; i++)
        {
            WildExpAni[i].SetActive(false);
        }
        WildExpNormal.SetActive(false);
        WildExpPrize.SetActive(false);
        WildExpNonPrize.SetActive(false);
    }
    IEnumerator ExPWild(int WildIndex)
    {
        nowPrize = false;
        WildExpAni[WildIndex].SetActive(true);
        yield return new WaitForSeconds(0.58f);
        // Uses the same 0.58s delay as DelayesHideAll.
        HideAllBut(WildExpAni[WildIndex]);
        yield return new WaitForSeconds(0.52f);
        WildExpAni[WildIndex].SetActive(false);
        // nowPrize is true only if PrizeExp(true) ran during the 1.1s above; in that case the
        // non-prize look is skipped.
        if (!nowPrize)
        {
            WildExpNonPrize.SetActive(true);
        }
        yield return new WaitForSeconds(1.5f);
        // After 2.6s in all, a wild not left in its prize look returns to WildExpNormal.
        if (!WildExpPrize.activeSelf)
        {
            HideAllExp();
            WildExpNormal.SetActive(true);
        }
    }

    public void PrizeExp(bool play)
    {
        // Only the reserved indices above 250 react, such as 254 and 255.
        if (GetCurrentIndex() > 250)
        {
            nowPrize = play;
            WildExpNonPrize.SetActive(false);
            WildExpPrize.SetActive(play);
            WildExpNormal.SetActive(!play);
        }
    }
}
