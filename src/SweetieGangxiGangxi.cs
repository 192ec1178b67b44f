/*
 * Plays the character's animator states, named after the GangXiAnim members, together with a
 * matching sound, and shows the jackpot background only while the Jackpot animation plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SweetieGangxiGangxi : Singleton<SweetieGangxiGangxi>
{
    /// <summary>
    /// Member names must match the animator state names, because Play is called with ToString. The
    /// member order also sets the sound number.
    /// </summary>
    public enum GangXiAnim
    {
        Intro,Idle,Spin,Extra1,Extra2,
        Win,Jackpot, JackpotReady
    }

    [SerializeField]
    private Animator m_GangXiAnimator = null;
    [SerializeField]
    private GameObject m_JackpotBG = null;

    private void Start()
    {
        Debug.Log(GangXiAnim.Idle.ToString());
    }

    public void PlayGangXiAnim(GangXiAnim anim)
    {
        if (anim == GangXiAnim.Jackpot)
            SetJackpotBG(true);
        else
            SetJackpotBG(false);

        m_GangXiAnimator.Play(anim.ToString());
        StartCoroutine(GangXiAnimSound(anim));
    }

    /// <summary>
    /// Starts on layer 0 from the given normalized time and leaves the jackpot background as it
    /// was.
    /// </summary>
    public void PlayGangXiAnim(GangXiAnim anim,float time)
    {
        m_GangXiAnimator.Play(anim.ToString(),0 , time);
        StartCoroutine(GangXiAnimSound(anim));
    }

    private IEnumerator GangXiAnimSound(GangXiAnim anim)
    {
        var delay = 0f;
        // Only the Win sound is held back, by one second.
        if (anim == GangXiAnim.Win)
            delay = 1f;
        yield return new WaitForSeconds(delay);

        // Idle and JackpotReady (value 7) get no sound. Any other member plays SOUND_GANGXI
        // followed by its value plus one, so Spin (2) plays the name ending in "3".
        if (anim != GangXiAnim.Idle && (int)anim < 7)
        {
            GameManager.SoundPlay((BaseSlotManager.a as SweetieGangxiSlotManager).SOUND_GANGXI + ((int)anim + 1).ToString(), false);
        }

        yield break;
    }

    private void SetJackpotBG(bool show)
    {
        m_JackpotBG.SetActive(show);
    }
}
