/*
 * Extends the base symbol with Panda overlays for expanding wilds, green and red bonus, extra
 * reels and big bamboo, each shown by switching child objects on and off in timed coroutines.
 * DoExp is the entry point for expansions and swaps the symbol index after a delay, and
 * HideScatter is used around the free-spin intro.
 */
using UnityEngine;
using System.Collections;

public class PandaSymbols : BaseSymbol
{
    int ExPIndex = 255;
    int BonusIndex = 256;
    int ExtraIndex = 257;
    int HideIndex = 254;

    public GameObject[] ExtraAni;
    public GameObject[] ExtraNormal;
    public GameObject[] ExtraPrize;
    public GameObject[] ExtraNonPrize;

    public GameObject[] WildExpAni;
    public GameObject WildExpNormal;
    public GameObject WildExpPrize;
    public GameObject WildExpNonPrize;

    public GameObject[] BonusAni;
    public GameObject GBonusNormal;
    public GameObject GBonusPrize;
    public GameObject[] GBonusNonPrize;
    public GameObject RBonusNormal;
    public GameObject RBonusPrize;
    public GameObject[] RBonusNonPrize;

    public GameObject[] BigBambooAni;

    public int nowReelIndex;
    public int nowIndex;

    public override void ChangeSymbolAction(Symbol_Action action)
    {
        base.ChangeSymbolAction(action);
    }
    GameObject scattertarget;
    float DealyTimer;
    /// <summary>
    /// false turns off every child object; true turns on only the normal object of symbolInfo entry
    /// 10 and leaves the other children off.
    /// </summary>
    public void HideScatter(bool active)
    {
        if (active == false)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                scattertarget = transform.GetChild(i).gameObject;
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            TargetSetActive(symbolInfo[10].normalSymbol, true);
        }
    }

    bool nowPrize;
    /// <summary>
    /// The final index is WildIndex plus SymbolType. ExpType 1 swaps to it at once. ExpType 0 and 2
    /// start the wild or bonus animation when the index ends in 1, then swap after 1.5 s. Any other
    /// ExpType reuses the delay left by the previous call.
    /// </summary>
    public void DoExp(int WildIndex, int SymbolType, int ExpType, int aniCol = 0, bool big = false)
    {
        WildIndex += SymbolType;
        if (ExpType == 1)
        {
            ChangeSymbolIndex(WildIndex, false);
            return;
        }
        if(ExpType == 0)
        {
            if (WildIndex % 10 == 1)
            {
                StartCoroutine(ExPWild());
            }
            DealyTimer = 1.5f;
        }
        if(ExpType == 2)
        {
            if(WildIndex % 10 == 1)
            {
                StartCoroutine(Bonus(WildIndex, aniCol));
            }
            DealyTimer = 1.5f;
        }
        StartCoroutine(DelayesHideAll(DealyTimer, WildIndex, big));
        
    }

    /// <summary>
    /// When big is set and the index ends in 1, the current children stay visible through the swap.
    /// </summary>
    IEnumerator DelayesHideAll(float delay, int index, bool big)
    {
        yield return new WaitForSeconds(delay);
        
        if (big && index % 10 == 1)
        {
        }
        else
        {
            HideAll();
        }
        ChangeSymbolIndex(index, false);
        

    }
    void HideAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
    IEnumerator ExPWild()
    {
        WildExpAni[0].SetActive(true);
        
        yield return new WaitForSeconds(0.5f);
        WildExpAni[0].SetActive(false);
        WildExpNonPrize.SetActive(true);
    }
    /// <summary>
    /// Turns the tens digit into a colour slot: 21 gives 2, minus 2 is 0, so the slot is 1; 31
    /// gives slot 0. Slot 1 uses the green set and slot 0 the red set. BonusAni holds four entries
    /// per colour, so index 21 with column 2 shows BonusAni[5]. aniSymbolCol must be 1 to 4.
    /// </summary>
    IEnumerator Bonus(int BonusIndex, int aniSymbolCol)
    {
        int myBonusIndex = BonusIndex;
        myBonusIndex /= 10;
        myBonusIndex -= 2;
        myBonusIndex = 1 - myBonusIndex;
        BonusAni[(myBonusIndex * 4) + aniSymbolCol - 1].SetActive(true);

        

        yield return new WaitForSeconds(0.5f);
        BonusAni[(myBonusIndex * 4) + aniSymbolCol - 1].SetActive(false);

        if(myBonusIndex == 1)
        {
            GBonusNonPrize[aniSymbolCol - 1].SetActive(true);
        }
        else
        {
            RBonusNonPrize[aniSymbolCol - 1].SetActive(true);
        }

        yield return new WaitForSeconds(1f);
        if (myBonusIndex == 1)
        {
            GBonusNonPrize[aniSymbolCol - 1].SetActive(false);
        }
        else
        {
            RBonusNonPrize[aniSymbolCol - 1].SetActive(false);
        }
    }

    public void DoBigBamboo(int BonusModeIndex, int extraCount)
    {
        StartCoroutine(BigBamboo(BonusModeIndex, extraCount));
    }
    /// <summary>
    /// Uses the same colour slot with three animations per colour for counts 3 to 5, so index 21
    /// with count 4 lights BigBambooAni[4] for 5 s; counts below 3 show nothing.
    /// </summary>
    IEnumerator BigBamboo(int BonusModeIndex, int extraCount)
    {
        int myBonusIndex = BonusModeIndex;
        myBonusIndex /= 10;
        myBonusIndex -= 2;
        myBonusIndex = 1 - myBonusIndex;
        if (extraCount >= 3)
        {
            BigBambooAni[(myBonusIndex * 3) + extraCount - 3].SetActive(true);
        }

        yield return new WaitForSeconds(5f);
        if (extraCount >= 3)
        {
            BigBambooAni[(myBonusIndex * 3) + extraCount - 3].SetActive(false);
        }
    }
}
