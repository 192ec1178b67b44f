/*
 * A goddess-game symbol that adds a notable animation which restarts its "Loop" state after 0.66
 * s, an overlay multiplier shown by adding 100 to the index, and a free-spin rule that shows index
 * 200 as 201.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeautifulGoddessSymbol : BaseSymbol
{
    public override void ChangeSymbolAction(Symbol_Action action)
    {
        base.ChangeSymbolAction(action);
    }

    public void PlayResetNotable()
    {
        this.ChangeSymbolAction(Symbol_Action.Notable);
        StopResetNotable();
        StartCoroutine(ResetNotable());
    }

    IEnumerator ResetNotable()
    {
        yield return new WaitForSeconds(0.66f);
        symbolInfo[getArrayIndex[this.currentIndex]].notableSymbol.GetComponent<Animator>().Play("Loop", 0, 0);
    }

    public void StopResetNotable()
    {
        StopCoroutine(ResetNotable());
    }

    public void ActiveMulti(int index)
    {
        // An overlay value of 2 becomes symbol 102, shown as notable.
        this.ChangeSymbolIndex(index + 100, true);
        this.ChangeSymbolAction(Symbol_Action.Notable);
    }

     
    public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
    {
        // In free spins index 200 is shown as 201, and bAppear is forced to true.
        if (BaseSlotManager.a.IsFreeSpinMode 
            && symbolIndex == 200)
        {
            ChangeSymbolIndex(201, true);
            return;
        }
        base.ChangeSymbolIndex(symbolIndex, bAppear);
    }
}
