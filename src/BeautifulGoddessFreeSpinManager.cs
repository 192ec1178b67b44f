/*
 * Drives the three free-spin popups of the slot: the start popup, the extra-spins popup and the
 * end-of-bonus result popup. Each public method only starts a coroutine, so the caller returns at
 * once while the popup shows, waits for its public timer and then hides itself. The start and plus
 * popups read the new free-spin count from the current spin result, and the end popup reads the
 * total free-spin winnings, so those values must be set before the calls.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class BeautifulGoddessFreeSpinManager : Singleton<BeautifulGoddessFreeSpinManager> {

    [SerializeField]
    GameObject m_FreeStartPopup;
    [SerializeField]
    Animator m_FreeStartPopupAnim;
    [SerializeField]
    GameObject m_FreeEndPopup;
    [SerializeField]
    Animator m_FreeEndPopupAnim;
    [SerializeField]
    TextMeshProUGUI m_ScoreText;
    [SerializeField]
    GameObject m_PlusPopup;
    [SerializeField]
    Sprite[] m_Numbers;
    [SerializeField]
    SpriteRenderer m_PlusNumber;

    /// <summary>
    /// Durations in seconds for the popup coroutines; the end popup runs EndPopupShowTimer, then
    /// EndPopupMidTimer, then EndPopupCloseTimer, about 5 seconds in all with these defaults.
    /// </summary>
    public float StartPopupTimer = 3.5f;
    public float PlusPopupTimer = 2.0f;
    public float EndPopupShowTimer = 1.0f;
    public float EndPopupMidTimer = 3.4f;
    public float EndPopupCloseTimer = 0.6f;

    public void BonusPopupShow()
    {
        StartCoroutine(DoPopupShow());
    }

    IEnumerator DoPopupShow()
    {
        m_FreeStartPopup.SetActive(true);
        // The animator state played is the new free-spin count written as text, so a count of 10
        // plays the state named "10" and a state is needed for every possible count.
        m_FreeStartPopupAnim.Play(BaseSlotManager.instance.SpinResult.NewFreeSpin.ToString());
        yield return new WaitForSeconds(StartPopupTimer);
        m_FreeStartPopup.SetActive(false);
    }

    public void BonusPlusShow()
    {
        StartCoroutine(DoBonusPlusShow());
    }

    IEnumerator DoBonusPlusShow()
    {
        m_PlusPopup.SetActive(true);
        GameManager.SoundPlay(((BeautifulGoddessSlotManager)BaseSlotManager.instance).SOUND_FREESPIN_PLUS, false);
        // Sprites are indexed from two extra spins up: NewFreeSpin 2 picks m_Numbers[0] and 5
        // picks m_Numbers[3], so the count must be at least 2 and within the array.
        m_PlusNumber.sprite = m_Numbers[BaseSlotManager.instance.SpinResult.NewFreeSpin - 2];
        yield return new WaitForSeconds(PlusPopupTimer);
        m_PlusPopup.SetActive(false);
    }

    public void ShowResult()
    {
        StartCoroutine(DoBonusEndShow());
    }

    IEnumerator DoBonusEndShow()
    {
        // The format adds group separators and keeps a single zero, so 1234567 shows as 1,234,567
        // and 0 shows as 0.
        m_ScoreText.text = string.Format("{0:##,##0}", BaseSlotManager.instance.GetFreeWins());
        m_FreeEndPopup.SetActive(true);
        yield return new WaitForSeconds(EndPopupShowTimer);
        m_ScoreText.gameObject.SetActive(true);
        yield return new WaitForSeconds(EndPopupMidTimer);
        m_ScoreText.gameObject.SetActive(false);
        m_FreeEndPopupAnim.Play("Close");
        yield return new WaitForSeconds(EndPopupCloseTimer);
        m_FreeEndPopup.SetActive(false);
    }
}
