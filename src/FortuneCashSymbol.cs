/*
 * A reel symbol that maps raw symbol codes to a displayed chip and overlays a number prefab chosen
 * from the per-symbol bet and the machine's ratio table. Nonzero codes become code / 10 + 1, and
 * that chip value selects the sprite set, while code / 10 indexes SymbolBet. The number object is
 * recreated whenever the symbol changes or returns to idle. In the prize state its animation plays
 * with "_1" appended.
 */
using System.Collections.Generic;
using UnityEngine;

public class FortuneCashSymbol : BaseSymbol
{
    [SerializeField]
    GameObject ReelBG;
    [SerializeField]
    GameObject PrizeEffect;
    [System.Serializable]
    public struct NumberInfo
    {
        public int symbolIndex;
        public GameObject SymbolNumber;
    }

    [SerializeField]
    FortuneCashDeactivator SymbolnumberAnimParent;
    [SerializeField]
    Animator SymbolnumberAnim;
    [SerializeField]
    NumberInfo[] Numbers;
    /// <summary>
    /// Maps a ratio value from SymbolRatio to its prefab's position in Numbers; filled in
    /// InitSymbol, where a repeated symbolIndex, or a second InitSymbol call, throws.
    /// </summary>
    protected Dictionary<int, int> NumberArrayIndex = new Dictionary<int, int>();

    /// <summary>
    /// InitSymbol uses ReelBG, so it must not run after this.
    /// </summary>
    public void PopupInitSymbol()
    {
        Destroy(ReelBG);
    }

    public override void InitSymbol()
    {
        base.InitSymbol();
        // Reparenting ReelBG to the symbol's parent stops it from following this symbol's
        // transform.
        ReelBG.transform.parent = this.transform.parent;
        ReelBG.SetActive(true);
        for (int i = 0; i < Numbers.Length; i++) {
            NumberArrayIndex.Add(Numbers[i].symbolIndex, i);
        }
        SymbolnumberAnimParent.gameObject.SetActive(true);
    }

    GameObject m_MyCurrentNumber;
    int m_CurrentNumberIndex = 0;

    /// <summary>
    /// Examples: 0 gives 0, 5 gives 1, 10 to 19 give 2, and 23 gives 3.
    /// </summary>
    int MyChipNumber(int realIndex)
    {
        int myChipNumber = realIndex;
        if(realIndex!=0)
        {
            myChipNumber = realIndex / 10;
            myChipNumber += 1;
        }
        return myChipNumber;
    }

    public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
    {
        // Despite its name, prevNumber holds the chip of the new code; the old chip's sprite is
        // hidden first, and an unknown new chip leaves nothing shown and no number overlay.
        int prevNumber = MyChipNumber(symbolIndex);
        if (getArrayIndex.ContainsKey(MyChipNumber(currentIndex)))
            TargetSetActive(symbolInfo[getArrayIndex[MyChipNumber(currentIndex)]].normalSymbol, false);

        currentIndex = symbolIndex;

        if (!getArrayIndex.ContainsKey(prevNumber)) return;

        TargetSetActive(symbolInfo[getArrayIndex[prevNumber]].normalSymbol, true);
        SymbolNumberGen();
    }

    public override void ChangeSymbolAction(Symbol_Action action)
    {
        int symbolIndex = GetCurrentIndex();
        // Same mapping as MyChipNumber, written inline.
        if (GetCurrentIndex() != 0)
        {
            symbolIndex = GetCurrentIndex() / 10;
            symbolIndex += 1;
        }
        if (!getArrayIndex.ContainsKey(symbolIndex)) return;

        switch (action)
        {
            case Symbol_Action.Idle:
                TargetSetActive(symbolInfo[getArrayIndex[symbolIndex]].normalSymbol, true);
                SymbolNumberGen();
                PrizeEffect.SetActive(false);
                break;
            case Symbol_Action.Notable:
                TargetSetActive(symbolInfo[getArrayIndex[symbolIndex]].notableSymbol, true);
                break;
            case Symbol_Action.Prize:
                TargetSetActive(symbolInfo[getArrayIndex[symbolIndex]].prizeSymbol, true);
                // The prize state plays the number animation with "_1" appended, while Idle passes
                // null, which concatenates as empty.
                SymbolNumberGen("_1");
                PrizeEffect.SetActive(true);
                break;
            case Symbol_Action.Unuse:
                TargetSetActive(symbolInfo[getArrayIndex[symbolIndex]].unuseSymbol, true);
                break;
        }
    }
    /// <summary>
    /// Plays "0" when the code's bet group is zero or less, otherwise the ratio value plus the
    /// suffix; code 0 plays DefaultAnim if an animator exists.
    /// </summary>
    public void HitAnimPlay(string prize="")
    {
        if(GetCurrentIndex()!=0)
        {
            if (((FortuneCashSlotManager)FortuneCashSlotManager.Instance).SymbolBet[GetCurrentIndex()/10] <= 0)
             {
                SymbolnumberAnim.Play("0");
                return;
            }
            SymbolnumberAnim.Play(((FortuneCashSlotMachine)BaseSlotMachine.Instance).SymbolRatio[GetCurrentIndex()][((FortuneCashSlotManager)FortuneCashSlotManager.Instance).SymbolBet[GetCurrentIndex() / 10]] + prize);
        }
        else
        {
            if (SymbolnumberAnim != null) SymbolnumberAnim.Play("DefaultAnim");
        }
    }
    /// <summary>
    /// SymbolRatio[code][SymbolBet[code / 10]] gives both the prefab, through NumberArrayIndex, and
    /// the animation state; e.g. code 12 with SymbolBet[1] = 3 uses SymbolRatio[12][3]. A bet of
    /// zero or less uses Numbers[0] and state "0", and code 0 creates nothing.
    /// </summary>
    public void SymbolNumberGen(string prize = null)
    {
        if(m_MyCurrentNumber != null) Destroy(m_MyCurrentNumber);
        if (GetCurrentIndex() != 0)
        {
            if (((FortuneCashSlotManager)FortuneCashSlotManager.Instance).SymbolBet[GetCurrentIndex() / 10] > 0)
            {
                m_MyCurrentNumber = Instantiate(Numbers[NumberArrayIndex[((FortuneCashSlotMachine)BaseSlotMachine.Instance).SymbolRatio[GetCurrentIndex()][((FortuneCashSlotManager)FortuneCashSlotManager.Instance).SymbolBet[GetCurrentIndex() / 10]]]].SymbolNumber, SymbolnumberAnimParent.transform, false);
                SymbolnumberAnim = m_MyCurrentNumber.GetComponent<Animator>();
                SymbolnumberAnim.Play(((FortuneCashSlotMachine)BaseSlotMachine.Instance).SymbolRatio[GetCurrentIndex()][((FortuneCashSlotManager)FortuneCashSlotManager.Instance).SymbolBet[GetCurrentIndex() / 10]] + prize);
            }
            else
            {
                m_MyCurrentNumber = Instantiate(Numbers[0].SymbolNumber, SymbolnumberAnimParent.transform, false);
                SymbolnumberAnim = m_MyCurrentNumber.GetComponent<Animator>();
                SymbolnumberAnim.Play("0");
            }
        }
        m_CurrentNumberIndex = GetCurrentIndex();
    }

}
