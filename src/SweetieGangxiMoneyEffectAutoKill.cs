/*
 * Destroys its own GameObject Timer seconds after each enable, 1.2 by default. Disabling the
 * object first stops the coroutine, and the countdown restarts on the next enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SweetieGangxiMoneyEffectAutoKill : MonoBehaviour
{
    [SerializeField]
    private float Timer = 1.2f;

    void OnEnable()
    {
        StartCoroutine(AutoKill());
    }

    IEnumerator AutoKill()
    {
        yield return new WaitForSeconds(Timer);
        Destroy(this.gameObject);
    }
}
