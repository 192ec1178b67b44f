/*
 * Shows the counting win text. Both hit methods tween the number from start to target and format
 * it with Util.ToNumber. The multi version also scales the text to MultiSize over the same
 * duration and turns on the effect. StopHit kills the tween and resets scale, text and effect, so
 * it undoes either kind of hit.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class GreatFortunePondMultitextManager : Singleton<GreatFortunePondMultitextManager>
{
    [SerializeField]
    private TextMeshProUGUI m_Text;
    [SerializeField]
    private GameObject m_MultiEffect;
    public float NormalSize = 1;
    public float MultiSize = 1.3f;

    public void ShowNormalHit(long start, long target, float Duration = .1f)
    {
        m_Text.gameObject.AddTween(new TweenTextMeshProUGUI(start, target, Duration, n => Util.ToNumber(n)));
    }
    public void ShowMultiHit(long start, long target, float Duration)
    {
        m_Text.gameObject.AddTween(new TweenTextMeshProUGUI(start, target, Duration, n => Util.ToNumber(n)));
        m_Text.transform.DOScale(MultiSize, Duration);
        m_MultiEffect.SetActive(true);
    }

    public void StopHit()
    {
        m_Text.gameObject.KillTween();
        // The scale has to be reset here because the DOScale from ShowMultiHit leaves the text
        // enlarged.
        m_Text.transform.localScale = new Vector3(NormalSize, NormalSize, NormalSize);
        m_Text.text = string.Empty;
        m_MultiEffect.SetActive(false);
    }
}
