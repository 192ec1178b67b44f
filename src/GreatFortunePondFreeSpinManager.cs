/*
 * Runs the free-spin popups and the flower effect. Show displays the entry popup for PopupShowTime
 * seconds and then sets FreeModeEnterEnd on the slot manager, which marks the end of the entry
 * sequence. Flower(true) turns on the effect and plays each flower's Show state. Flower(false)
 * writes the free-win total, shows the exit popup for ExitPopupShowTime seconds, plays each Out
 * state and hides the effect 1.33 s after that.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class GreatFortunePondFreeSpinManager : Singleton<GreatFortunePondFreeSpinManager>
{
    [SerializeField]
    private GameObject EnterPopup;
    [SerializeField]
    private GameObject FlowerEffect;

    [SerializeField]
    private GameObject ExitPopup;
    [SerializeField]
    private TextMeshProUGUI m_ResultScore;

    public float PopupShowTime = 5;
    public float ExitPopupShowTime = 5;
    [SerializeField]
    private Animator[] FlowersAnim;

    public void Show()
    {
        StartCoroutine(ShowPopup());
    }

    private IEnumerator ShowPopup()
    {
        EnterPopup.SetActive(true);
        yield return new WaitForSeconds(PopupShowTime);
        EnterPopup.SetActive(false);
        ((GreatFortunePondSlotManager)BaseSlotManager.a).FreeModeEnterEnd = true;
    }

    public void Flower(bool show)
    {
        if (!show)
        {
            // The total is written before the exit popup appears, so it is already on screen when
            // the popup opens.
            SetResult();
            StartCoroutine(OutAnim());
        }
        else
        {
            FlowerEffect.SetActive(true);
            for (var i = 0; i < FlowersAnim.Length; i++)
            {
                FlowersAnim[i].Play("Show");
            }
        }
    }

    private IEnumerator OutAnim()
    {
        GameManager.SoundPlay(((GreatFortunePondSlotManager)BaseSlotManager.a).SOUND_BONUS_POPUP_OUT, false);
        ExitPopup.SetActive(true);
        yield return new WaitForSeconds(ExitPopupShowTime);
        ExitPopup.SetActive(false);
        for (var i = 0; i < FlowersAnim.Length; i++)
        {
            FlowersAnim[i].Play("Out");
        }
        yield return new WaitForSeconds(1.33f);
        FlowerEffect.SetActive(false);
    }

    private void SetResult()
    {
        // Uses group separators with at least one digit, so 1234567 shows as 1,234,567 and 0 as 0,
        // with separators from the current culture.
        m_ResultScore.text = $"{BaseSlotManager.a.GetFreeWins():##,##0}";
    }
}
