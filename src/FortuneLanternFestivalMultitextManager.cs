/*
 * Drives the win-amount text: both hit methods tween the number from start to target. A multiplier
 * hit also scales the text up to MultiSize and shows an effect object. StopHit kills the tween and
 * returns the text to its idle state.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class FortuneLanternFestivalMultitextManager : Singleton<FortuneLanternFestivalMultitextManager>
{
    [SerializeField]
    private TextMeshProUGUI m_Text;
    
    [SerializeField]
    private GameObject m_MultiEffect;

    public float NormalSize = 1.0f;
    public float MultiSize = 1.3f;

    public void ShowNormalHit(long start, long target, float Duration = 0.1f)
    {
        m_Text.gameObject.AddTween(new TweenTextMeshProUGUI(start, target, Duration, n => Util.ToNumber(n, -1) ));
    }

    public void ShowMultiHit(long start, long target, float Duration)
    {
        m_Text.gameObject.AddTween(new TweenTextMeshProUGUI(start, target, Duration, n => Util.ToNumber(n, -1)));
        m_Text.transform.DOScale(MultiSize, Duration);
        m_MultiEffect.SetActive(true);
    }

    public void StopHit()
    {
        m_Text.gameObject.KillTween();
        // The scale is reset here because ShowMultiHit leaves the text at MultiSize.
        m_Text.transform.localScale = new Vector3(NormalSize, NormalSize, NormalSize);
        m_Text.text = string.Empty;
        m_MultiEffect.SetActive(false);
    }
}
