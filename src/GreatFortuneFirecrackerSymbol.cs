/*
 * A reel symbol with a trigger state at index 15, which shows a separate trigger object and
 * animator in place of the normal art. SetOnTrigger stores the original index plus one for this
 * reel in the slot machine's per-reel array and then switches to 15. FireTrigger plays the fire
 * animation and then asks the reel for an index, based on that stored value, to switch back to.
 * While this switch runs, the Firing flag stops ChangeSymbolIndex from hiding the trigger object,
 * so the coroutine hides it itself afterwards.
 */
using System.Collections;
using UnityEngine;

public class GreatFortuneFirecrackerSymbol : BaseSymbol
{
    [SerializeField]
    private Animator TriggerAnim;
    [SerializeField]
    private GameObject Trigger;
    private bool Firing;

    private void DeactiveTrigger()
    {
        Trigger.SetActive(false);
    }

    public void ActiveMulti(int index)
    {
        // Shows the index shifted by 100, so 3 displays as 103.
        ChangeSymbolIndex(index + 100, true);
    }

    /// <summary>
    /// The stored slot is picked by m_MyReelNum, not the reelNum argument, and holds index + 1,
    /// which TriggerFire reads back later.
    /// </summary>
    public override void SetOnTrigger(int index, int reelNum)
    {
        ((GreatFortuneFirecrackerSlotMachine)Singleton<BaseSlotMachine>.a).m_SymbolOriginalIndex[m_MyReelNum] = index + 1;
        ChangeSymbolIndex(15, true);
    }

    public override void ChangeSymbolAction(Symbol_Action action)
    {
        // In trigger state, idle plays state "15" on the trigger animator; any other action or
        // index goes to the base animation.
        if (GetCurrentIndex() == 15 && action == Symbol_Action.Idle)
        {
            TriggerAnim.Play("15");
        }
        else
        {
            base.ChangeSymbolAction(action);
        }
    }

    /// <summary>
    /// Index 15 shows the trigger object in place of the art shown, with the symbol animation on its
    /// default pose.
    /// </summary>
    public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
    {
        if (symbolIndex == 15)
        {
            SymbolAnim.Play("Default");
            Trigger.SetActive(true);
            base.ChangeSymbolIndex(symbolIndex, bAppear);
        }
        else
        {
            // Leaving index 15 hides the trigger, except inside TriggerFire, where Firing is set
            // and the coroutine hides it 0.25 s later.
            if (GetCurrentIndex() == 15 && !Firing)
            {
                DeactiveTrigger();
            }
            base.ChangeSymbolIndex(symbolIndex, bAppear);
        }
    }

    public void TriggerAction()
    {
        // Has an effect only while the symbol is in trigger state.
        if (GetCurrentIndex() == 15)
        {
            TriggerAnim.Play("Action");
        }
    }

    public void FireTrigger()
    {
        StartCoroutine(TriggerFire());
    }

    private IEnumerator TriggerFire()
    {
        TriggerAnim.Play("Fire");
        // After 3.25 s the symbol switches back while Firing is true, so the trigger stays visible
        // over the new symbol for another 0.25 s.
        yield return new WaitForSeconds(3.25f);
        Firing = true;

        GreatFortuneFirecrackerSlotMachine machine = (GreatFortuneFirecrackerSlotMachine)Singleton<BaseSlotMachine>.a;
        int tmpIndex = ((GreatFortuneFirecrackerReel)machine.reels[m_MyReelNum]).GetCurrentSymbolIndex(machine.m_SymbolOriginalIndex[m_MyReelNum]);
        ChangeSymbolIndex(tmpIndex, true);

        yield return new WaitForSeconds(0.25f);
        Firing = false;
        DeactiveTrigger();
    }

    public Vector3 MyPos()
    {
        // Moves 4 units along negative z, so a symbol at z 0 returns z -4.
        return transform.position + Vector3.back * 4;
    }
}
