/*
 * Drives one reel symbol's visuals. ChangeSymbolIndex swaps which configured symbol object is
 * shown. ChangeSymbolAction toggles that symbol's normal, prize, notable and unuse objects and
 * picks an Animator state, which PlayAni plays from its start. The current index is shared state
 * read by every method: DoExp replaces it with one of two marker values after the symbol bursts,
 * and SetOnTrigger maps a jackpot type onto an index. SetWildRatio and SetMaskLayer adjust the
 * number text and the sprites' masking independently of the index.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class FortunePhoenixSymbols : BaseSymbol {

    public GameObject SymbolObject;
    public TextMeshPro WildText;
    public TextMeshPro WildTextNormal;

    public Transform SpritesParent;

    /// <summary>
    /// Filled in Awake with one renderer per child of SpritesParent, in hierarchy order;
    /// m_MyBlursprites is not filled here.
    /// </summary>
    public SpriteRenderer[] m_Mysprites;
    public SpriteRenderer[] m_MyBlursprites;
    public int WIldRatio;

    private readonly int HideIndex = 254;
    private readonly int ExpIndex = 255;
    
    public void Awake() {
        m_Mysprites = new SpriteRenderer[SpritesParent.childCount];
        for (int i = 0; i < SpritesParent.childCount; i++) {
            m_Mysprites[i] = SpritesParent.GetChild(i).GetComponent<SpriteRenderer>();
        }
    }

    public override void InitSymbol() {
        base.InitSymbol();

        SymbolAnim = SymbolObject.GetComponent<Animator>();
        AnimType = true;

        // Reactivates every direct child, so a symbol reused after being hidden starts with all
        // its child objects active.
        for (int i = 0; i < this.transform.childCount; i++) {
            this.transform.GetChild(i).SetActive(true);
        }
    }

    public void SetWildRatio(int ratio) {
        WIldRatio = ratio;
        string WildValue = ratio.ToString();
        // A ratio of 0 clears both texts instead of showing "0"; a ratio of 3 shows "3".
        if (ratio == 0) WildValue = string.Empty;
        WildText.text = WildValue;
        WildTextNormal.text = WildValue;
    }

    public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false) {
        // The outgoing index's normal object is hidden only when the old index has an entry in
        // getArrayIndex.
        if (getArrayIndex.ContainsKey(currentIndex)) {
            TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].normalSymbol, false);
        }
        currentIndex = symbolIndex;
        if (getArrayIndex.ContainsKey(currentIndex)) {
            ChangeSymbolAction(Symbol_Action.Idle);
        }
    }

    public override void ChangeSymbolAction(Symbol_Action action) {
        // The Animator state name is the index plus a suffix, so index 5 with Notable gives
        // "5_02". Idle ignores this name and plays "Default".
        string name = GetCurrentIndex().ToString();
        switch (action) {
            case Symbol_Action.Idle:
                break;
            case Symbol_Action.Prize:
                name += "_01";
                break;
            case Symbol_Action.Notable:
                name += "_02";
                break;
            case Symbol_Action.Unuse:
                name += "_03";
                break;
        }
        if (getArrayIndex.ContainsKey(currentIndex)) {
            if (action == Symbol_Action.Idle) {
                TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].normalSymbol, true);
                TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].notableSymbol, false);
                TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].prizeSymbol, false);
                TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].unuseSymbol, false);
                playaniName = "Default";
                if (!isPlaying) {
                    StartCoroutine(PlayAni());
                }
            } else {
                playaniName = name;
                if (!isPlaying) {
                    StartCoroutine(PlayAni());
                }
                // Only the normal object is hidden here; the prize, notable and unuse objects are
                // left as they are.
                TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].normalSymbol, false);
            }
        }
    }

    protected override IEnumerator PlayAni() {
        isPlaying = true;
        SymbolAnim.Play(playaniName, 0, 0f);
        isPlaying = false;
        yield return new WaitForEndOfFrame();
    }

    public void DoExp(bool exp) {
        // Index 101 plays state "100_02" and returns to "Default" 1.2 seconds later through
        // WIldSymbolBurn. Any other index just hides its normal object. There is no ContainsKey
        // check here, so that index must be a key of getArrayIndex.
        if (GetCurrentIndex() == 101) {
            playaniName = "100_02";
            StartCoroutine(PlayAni());
            StartCoroutine(WIldSymbolBurn());
        } else {
            TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].normalSymbol, false);
        }
        // After this, the next ChangeSymbolIndex looks up this marker value rather than the burst
        // symbol's index.
        if (exp)
            currentIndex = ExpIndex;
        else
            currentIndex = HideIndex;
    }

    IEnumerator WIldSymbolBurn() {
        yield return new WaitForSeconds(1.2f);
        playaniName = "Default";
        if (!isPlaying) {
            StartCoroutine(PlayAni());
        }
        // Entry 101 is looked up directly because DoExp has already replaced currentIndex by the
        // time this runs.
        TargetSetActive(symbolInfo[getArrayIndex[101]].normalSymbol, false);
    }

    public void SetMaskLayer(bool insert, int index) {
        for (int i = 0; i < m_Mysprites.Length; i++) {
            if (insert == true) {
                m_Mysprites[i].maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                // The sorting order is the negated index minus one, so index 2 gives -3. When
                // insert is false, the order is left unchanged and only masking is turned off.
                m_Mysprites[i].sortingOrder = -index - 1;
            } else {
                m_Mysprites[i].maskInteraction = SpriteMaskInteraction.None;
            }

        }
        for (int i = 0; i < m_MyBlursprites.Length; i++) {
            if (insert == true) {
                m_MyBlursprites[i].maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                m_MyBlursprites[i].sortingOrder = -index - 1;
            } else {
                m_MyBlursprites[i].maskInteraction = SpriteMaskInteraction.None;
            }

        }
    }

    public void SetOnTrigger(int index, int reelNum, int jackpottype) {
        // The jackpot type is offset from 201, so type 2 selects index 203.
        ChangeSymbolIndex(201 + jackpottype, true);
    }

}
