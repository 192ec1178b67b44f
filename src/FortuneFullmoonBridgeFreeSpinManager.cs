/*
 * Drives the free-spin entry and exit sequences as coroutines. EnterFreeSpin shows the normal or
 * full-moon popup. After a click from the popup clicker or a timeout, it runs the roulette, then
 * the bonus entry animation, then shows the multiplier UI and sets the slot manager's EndRoulette.
 * EndFreeSpin shows the total free win, plays the multiplier UI out and, once EndBonusAnim is set,
 * sets the slot manager's EndShowResult. Code here waits on EndRoulette and EndBonusAnim but other
 * code sets them true, so each is cleared just before the call that should lead to it.
 */
using System.Collections;
using UnityEngine;

public class FortuneFullmoonBridgeFreeSpinManager : Singleton<FortuneFullmoonBridgeFreeSpinManager>
{
    public GameObject NormalPopup;
    public GameObject FullMoonPopup;
    [HideInInspector]
    public Animator PopupAnim;
    public GameObject ResultPopup;
    public TMPro.TextMeshPro ResultText;
    public GameObject MultiUI;
    public Animator MultiUIAnim;
    public GameObject BKBG;

    /// <summary>
    /// Seconds the popup's Out animation gets before the popups are hidden: 1.5 in full-moon mode,
    /// 0.62 otherwise.
    /// </summary>
    private float OutTimer;

    public bool ClickedFreespin;
    public bool EndRoulette;
    public bool EndBonusAnim;
    /// <summary>
    /// Seconds without a click after which StartClickTimerAuto presses the popup itself.
    /// </summary>
    public float StartClickTimer = 30f;

    public void SetBKBG(bool on)
    {
        BKBG.SetActive(on);
    }

    public void EnterFreeSpin()
    {
        ClickedFreespin = false;
        SetBKBG(true);
        if (((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).isFullmoonMode)
        {
            FullMoonPopup.SetActive(true);
            PopupAnim = FullMoonPopup.GetComponent<Animator>();
            OutTimer = 1.5f;
        }
        else
        {
            NormalPopup.SetActive(true);
            PopupAnim = NormalPopup.GetComponent<Animator>();
            OutTimer = 0.62f;
        }
        StartCoroutine(DoEnterFreeSpin());
    }

    void PopupActiveFalse()
    {
        NormalPopup.SetActive(false);
        FullMoonPopup.SetActive(false);
        SetBKBG(false);
    }

    private IEnumerator StartClickTimerAuto()
    {
        var timer = 0f;
        // Runs once per frame until a click sets the flag; with the default 30, the flag is forced
        // after a little over 30 seconds.
        while (!ClickedFreespin)
        {
            yield return null;
            timer += Time.deltaTime;
            if (timer > StartClickTimer)
            {
                ClickedFreespin = true;
            }
        }
    }

    IEnumerator DoEnterFreeSpin()
    {
        StartCoroutine(StartClickTimerAuto());

        yield return new WaitUntil(()=> ClickedFreespin);
        if(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).isFullmoonMode)
        {
            Sound.Stop(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_FULLMOON_IN_POPUP);
        }
        else
        {
            Sound.Stop(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_IN_POPUP);
        }
        
        GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_POPUP_BUTTON, false);
        GameManager.SoundBg(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_BG, true);

        PopupAnim.Play("Out");

        yield return new WaitForSeconds(OutTimer);

        PopupActiveFalse();
        FortuneFullmoonBridgeBackgroundController.instance.RouletteIn();

        // A true value left from the previous round would pass the wait below at once.
        EndRoulette = false;

        FortuneFullmoonBridgeRouletteManager.instance.Spin();

        yield return new WaitUntil(() => EndRoulette);

        GameManager.SoundBg(BaseSlotMachine.instance.SOUND_BONUSREEL_BG, true);

        EndBonusAnim = false;

        FortuneFullmoonBridgeBackgroundController.instance.EnterBonus();

        yield return new WaitUntil(() => EndBonusAnim);

        MultiUI.SetActive(true);
        MultiUIAnim.Play("Intro");

        ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).EndRoulette = true;
    }

    public void EndFreeSpin()
    {
        // The format "{0:##,##0}" groups thousands, so 1234567 shows as 1,234,567 and zero still
        // shows as 0.
        ResultText.text = string.Format("{0:##,##0}", BaseSlotManager.instance.GetFreeWins());

        StartCoroutine(DoEndFreeSpin());
    }

    IEnumerator DoEndFreeSpin()
    {
        SetBKBG(true);
        ResultPopup.SetActive(true);
        yield return new WaitForSeconds(5);
        ResultPopup.SetActive(false);
        SetBKBG(false);

        EndBonusAnim = false;
        MultiUIAnim.Play("Out");
        FortuneFullmoonBridgeBackgroundController.instance.EndBonus();

        yield return new WaitForSeconds(0.67f);
        MultiUI.SetActive(false);

        yield return new WaitUntil(() => EndBonusAnim);

        ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).EndShowResult = true;
    }

    public void HitMultiUI()
    {
        MultiUIAnim.Play("Hit");
    }
}
