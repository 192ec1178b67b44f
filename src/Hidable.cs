/*
 * Slides the object with DOTween between the position it had at Awake and that position offset by
 * HideDirection, taking HideDuration seconds, or jumps to the hidden spot at once.
 */
using DG.Tweening;
using UnityEngine;

public class Hidable : MonoBehaviour {
    [SerializeField]
    private Vector3 HideDirection;
    private Vector3 ShowPosition;

    [SerializeField]
    private float HideDuration = 3f;

    /// <summary>
    /// The shown position is captured here, so an override must call base.Awake.
    /// </summary>
    protected virtual void Awake () {
        ShowPosition = transform.position;
    }

    public void  Show ()
    {
         transform.DOMove(ShowPosition, HideDuration);
    }

    public void Hide()
    {
        transform.DOMove(ShowPosition + HideDirection, HideDuration);
    }

    public void HideImediately()
    {
        transform.position =  ShowPosition + HideDirection;
    }
}
