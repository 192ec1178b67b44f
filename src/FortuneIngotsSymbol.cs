/*
 * Shows the symbol's free-spin increase object for 1.5 seconds, in a coroutine running on the
 * symbol.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class FortuneIngotsSymbol : BaseSymbol
{
    public GameObject increaseFreeSpinSymbol;
    public override void PlayIncreaseFreeCount()
    {
         StartCoroutine(OnPlayIncreaseFreeCount());
    }

    private IEnumerator OnPlayIncreaseFreeCount()
    {
        increaseFreeSpinSymbol.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        increaseFreeSpinSymbol.SetActive(false);
    }
}
