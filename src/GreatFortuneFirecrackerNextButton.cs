/*
 * Releases the free spin manager's next-step wait either on click or when a delay tween of 3,
 * started on each enable, finishes; a click kills the tween first.
 */
using UnityEngine;

public class GreatFortuneFirecrackerNextButton : MonoBehaviour
{
    private void OnEnable()
    {
        gameObject.AddTween(new TweenDelay(3).EndEvent(() =>
        {
            GreatFortuneFirecrackerFreeSpinManager.a.NextButton = true;
        }));
    }

    private void OnMouseDown()
    {
        gameObject.KillTween();
        GreatFortuneFirecrackerFreeSpinManager.a.NextButton = true;
    }
}
