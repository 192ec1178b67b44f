/*
 * Shows a counting number for hits: each hit tweens the text from start to target, formatted by
 * ToNumber. A multiplied hit also scales the text up to MultiSize and turns on the effect. StopHit
 * undoes all of this, resetting the scale to NormalSize and clearing the text.
 */
using DG.Tweening;
using UnityEngine;

public class FortuneFullmoonBridgeMultiTextManager : Singleton<FortuneFullmoonBridgeMultiTextManager>
{
    [SerializeField]
    private TMPro.TextMeshProUGUI m_Text;
    [SerializeField]
    private GameObject m_MultiEffect;

    public float NormalSize = 1f;
    public float MultiSize = 1.3f;

    public void ShowNormalHit(long start, long target, float Duration = 0.1f)
    {
        m_Text.gameObject.AddTween(new TweenTextMeshProUGUI(start, target, Duration, (long n) => { return n.ToNumber(); }));
    }

    public void ShowMultiHit(long start, long target, float Duration)
    {
        m_Text.gameObject.AddTween(new TweenTextMeshProUGUI(start, target, Duration, (long n) => { return n.ToNumber(); }));
        m_Text.transform.DOScale(MultiSize, Duration);
        m_MultiEffect.SetActive(true);
    }

    public void StopHit()
    {
        m_Text.gameObject.KillTween();
        m_Text.transform.localScale = new Vector3(NormalSize, NormalSize, NormalSize);
        m_Text.text = string.Empty;
        m_MultiEffect.SetActive(false);
    }
}
