/*
 * Slides the reel frame in world space between a raised y of 6.255 and a lowered y of 3.9615 over
 * 0.4 s, playing the slot manager's frame sound on each move; LDRedLight and LDRedLightStage call
 * it when pick mode opens and closes.
 */
using DG.Tweening;
using UnityEngine;

public class LDJackpotFrame : Singleton<LDJackpotFrame>
{
    [SerializeField] private GameObject jackpotFrame;


    /// <summary>
    /// 트리거 관련 프레임 숨김
    /// </summary>
    public void Hide()
    {
        GameManager.SoundPlay(((LionDancingSlotManager)BaseSlotManager.instance).SOUND_FRAME, false);
        jackpotFrame.transform.DOMoveY(6.255f, 0.4f).SetEase(Ease.InBack);
    }

    /// <summary>
    /// 트리거 관련 프레임 표시
    /// </summary>
    public void Show()
    {
        GameManager.SoundPlay(((LionDancingSlotManager)BaseSlotManager.instance).SOUND_FRAME, false);
        jackpotFrame.transform.DOMoveY(3.9615f, 0.4f).SetEase(Ease.OutBack);
    }
}
