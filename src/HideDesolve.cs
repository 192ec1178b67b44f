/*
 * Scales and fades an object in or out with DOTween over HideDuration, while subclasses supply
 * SetAlpha. Show tweens to scale 1 and alpha 1 from HideOpacity. Hide tweens to HideScale and
 * HideOpacity, then snaps alpha to 0.
 */
using UnityEngine;
using DG.Tweening;

public abstract class HideDesolve : MonoBehaviour {

    [SerializeField] float HideScale;
    [SerializeField] float HideOpacity;
    [SerializeField] float HideDuration=3;


    // Use this for initialization  
    protected void Start () {
		
	}

	protected abstract void SetAlpha(float alpha);

    public void Show() {
        transform.DOScale(1, HideDuration );
        DOTween.To(x => SetAlpha(x), HideOpacity, 1, HideDuration);
    }

    public void Hide() {
        transform.DOScale(HideScale, HideDuration );
        DOTween.To(x => SetAlpha(x), 1 , HideOpacity, HideDuration).OnComplete(()=>SetAlpha(0));
    }

    public void HideImediately() {
        SetAlpha(0);
    }
}
