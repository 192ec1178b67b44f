/*
 * Adds a trigger overlay to a reel symbol. SetOnTrigger records the symbol's underlying index in
 * the slot machine and shows index 15 with the overlay. FireTrigger later plays the fire
 * animation, swaps back to the recorded symbol and hides the overlay.
 */
using System.Collections;
using UnityEngine;
public class GoldenTreeSymbol : BaseSymbol
{
    [SerializeField]
    private Animator TriggerAnim;

    [SerializeField]
    private GameObject Trigger;

    private bool Firing;

    private void DeactiveTrigger()
    {
        Trigger.SetActive(value: false);
    }

    /// <summary>
    /// Stores index + 1 per reel in m_SymbolOriginalIndex; TriggerFire passes that stored value to
    /// the reel's GetCurrentSymbolIndex.
    /// </summary>
    public override void SetOnTrigger(int index, int reelNum)
    {
        ((GoldenTreeSlotMachine)(object)Singleton<BaseSlotMachine>.a).m_SymbolOriginalIndex[m_MyReelNum] = index + 1;
        ChangeSymbolIndex(15, bAppear: true);
    }

    public override void ChangeSymbolAction(Symbol_Action action)
    {
        if (GetCurrentIndex() == 15 && action == Symbol_Action.Idle)
        {
            TriggerAnim.Play("15");
        }
        base.ChangeSymbolAction(action);
    }

    public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
    {
        if (symbolIndex == 15)
        {
            SymbolAnim.Play("Default");
            Trigger.SetActive(value: true);
            base.ChangeSymbolIndex(symbolIndex, bAppear);
        }
        else
        {
            // Leaving index 15 normally hides the overlay, but not while Firing is set, so the
            // fire animation keeps playing through the swap.
            if (GetCurrentIndex() == 15 && !Firing)
            {
                DeactiveTrigger();
            }
            base.ChangeSymbolIndex(symbolIndex, bAppear);
        }
    }

    public void TriggerAction()
    {
        if (GetCurrentIndex() == 15)
        {
            TriggerAnim.Play("Action");
        }
    }

    public void FireTrigger()
    {
        StartCoroutine(TriggerFire());
    }

    /// <summary>
    /// Fire plays for 1.18 s, Firing protects the overlay during the swap, and 0.32 s later the
    /// overlay is hidden, 1.5 s in all.
    /// </summary>
    private IEnumerator TriggerFire()
    {
        TriggerAnim.Play("Fire");
        yield return new WaitForSeconds(1.18f);
        Firing = true;
        int i = ((GoldenTreeReel)(object)Singleton<BaseSlotMachine>.a.reels[m_MyReelNum]).GetCurrentSymbolIndex(((GoldenTreeSlotMachine)(object)Singleton<BaseSlotMachine>.a).m_SymbolOriginalIndex[m_MyReelNum]);
        ChangeSymbolIndex(i, bAppear: true);
        yield return new WaitForSeconds(0.32f);
        Firing = false;
        DeactiveTrigger();
    }
}
