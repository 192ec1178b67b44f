/*
 * Runs a multi-level pick bonus as a chain of coroutines: Show starts ShowPopup, and each state
 * hands off to the next through ChangeState, which stops the coroutine held in Current before
 * starting the new one. InReady waits for a HongBao click reported through HongbaoSelected, then
 * either advances a level with GoNext or, once NowLevel reaches EndLevel, resolves to money with
 * WasMoney. Climbing to MAXLEVEL in GoNext instead ends in EndGame, which switches the scene into
 * free spins. Both ending paths finish by setting BonusGameEnd on the slot manager, and DoEndFree
 * later reverses the free-spin visuals. BonusWin and EndLevel are read during the run, so they are
 * expected to be set before the picks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GreatFortuneFirecrackerFreeSpinManager : Singleton<GreatFortuneFirecrackerFreeSpinManager>
{
    /// <summary>
    /// Current level, counted from 0; -1 makes SetEffectLevel hide every bet box effect.
    /// </summary>
    public int NowLevel;
    /// <summary>
    /// The level whose pick resolves to money; set through SetEndLevel.
    /// </summary>
    private int EndLevel;
    private long BonusWin;

    [SerializeField]
    private GameObject[] m_HongBao;
    [SerializeField]
    private GreatFortuneFirecrackerHongbao[] m_HongBaoS;
    [SerializeField]
    private Animator[] m_HongBaoAnim;
    [SerializeField]
    private GameObject[] m_BonusParticle;
    [SerializeField]
    private GameObject m_Intro;
    [SerializeField]
    private Animator m_IntroAnim;
    [SerializeField]
    private GameObject[] m_BetBoxEffect;
    [SerializeField]
    private Animator m_StepAnim;
    [SerializeField]
    private GameObject m_NextStep;
    [SerializeField]
    private Animator m_NextStepAnim;
    [SerializeField]
    private GameObject m_FreeSpinAlarm;
    [SerializeField]
    private Animator m_FreeSpinAlarmAnim;
    [SerializeField]
    private GameObject[] BackGrounds;
    [SerializeField]
    private GameObject AddFreespin;
    [SerializeField]
    private Animator JackpotUI;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_ResultScore;

    /// <summary>
    /// Coroutine currently owned by the state machine; ChangeState stops it before starting the
    /// next one.
    /// </summary>
    private IEnumerator Current;
    /// <summary>
    /// Latches the first click of a round so later clicks cannot change SelectedHongbao; InReady
    /// clears it.
    /// </summary>
    private bool Selected;
    private bool wasMoney;
    /// <summary>
    /// 0 or 1; indexes m_HongBaoAnim and is mirrored by AnotherHongbao.
    /// </summary>
    private int SelectedHongbao;
    /// <summary>
    /// Set by the next-step button, either on click or after its own delay, to release the wait in
    /// GoNext.
    /// </summary>
    public bool NextButton;
    /// <summary>
    /// Reaching this level in GoNext ends the bonus with free spins instead of money.
    /// </summary>
    private readonly int MAXLEVEL = 3;

    public void SetEndLevel(int level)
    {
        // Moves the 1-based level onto NowLevel's 0-based scale. SetEndLevel(2) gives EndLevel 1,
        // so the pick at level 0 goes to GoNext and the pick at level 1 goes to WasMoney.
        // SetEndLevel(4) gives 3: NowLevel climbs 0, 1, 2, and GoNext then reaches MAXLEVEL, so
        // EndGame runs instead.
        EndLevel = level - 1;
    }

    public void SetBonusWin(long win)
    {
        BonusWin = win;
    }

    public long GetBonusWin()
    {
        return BonusWin;
    }

    /// <summary>
    /// Hides all bet box effects, then lights the one for NowLevel and plays the step animator
    /// state named after it (level 2 plays "2"); at MAXLEVEL only the effect is lit. m_BetBoxEffect
    /// therefore needs an entry for every level up to MAXLEVEL.
    /// </summary>
    void SetEffectLevel()
    {
        for (int i = 0; i < m_BetBoxEffect.Length; i++)
        {
            m_BetBoxEffect[i].SetActive(false);
        }

        if (NowLevel < 0)
            return;

        m_BetBoxEffect[NowLevel].SetActive(true);

        if (NowLevel != MAXLEVEL)
        {
            m_StepAnim.Play(NowLevel.ToString());
        }
    }

    public void Show()
    {
        // Every run starts from level 0.
        NowLevel = 0;
        Current = ShowPopup();
        StartCoroutine(ShowPopup());
    }

    void ChangeState(IEnumerator NextState)
    {
        // Calls ToString on Current, so Current must already be set, which Show does.
        UnityEngine.Debug.Log("ChangeState form : " + Current.ToString() + " ::TO:: " + NextState.ToString());
        StopCoroutine(Current);
        Current = NextState;
        StartCoroutine(Current);
    }

    public void HongbaoSelected(int code)
    {
        // Only the first click of a round is kept.
        if (!Selected)
        {
            Selected = true;
            SelectedHongbao = code;
        }

        UnityEngine.Debug.Log("SelectedHongbao :::::::::::::::::: " + SelectedHongbao);
    }

    /// <summary>
    /// Resets the picked index and the money flag, shows the intro, and after a fixed 5 seconds
    /// enters the first pick round.
    /// </summary>
    IEnumerator ShowPopup()
    {
        SelectedHongbao = 0;
        wasMoney = false;

        m_Intro.SetActive(true);
        m_IntroAnim.Play("Intro");
        m_StepAnim.gameObject.SetActive(true);

        yield return new WaitForSeconds(5.0f);

        ChangeState(InReady());
    }

    /// <summary>
    /// Each round re-arms selection, refreshes the level effects and plays "In" on each HongBao
    /// before waiting for a click.
    /// </summary>
    IEnumerator InReady()
    {
        SetBonusParticle(true);
        SetEffectLevel();
        Selected = false;

        for (int i = 0; i < m_HongBao.Length; i++)
        {
            m_HongBao[i].SetActive(true);
            Extension.Show(m_HongBaoS[i]);
            m_HongBaoAnim[i].Play("In");
        }

        // Selected becomes true only through HongbaoSelected.
        yield return new WaitUntil(() => Selected);

        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_CARD_PICK, false);
        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_CARD_SHAKE, false);

        // Levels below EndLevel advance; a level equal to or above it resolves to money.
        if (NowLevel < EndLevel)
        {
            ChangeState(GoNext());
        }
        else
        {
            ChangeState(WasMoney());
        }
    }

    /// <summary>
    /// Shows BonusWin (1234567 is formatted as "1,234,567"), reveals money on the picked HongBao
    /// and hides the other. It then closes the bonus over about 10 seconds before flagging the slot
    /// manager.
    /// </summary>
    IEnumerator WasMoney()
    {
        m_ResultScore.text = string.Format("{0:##,##0}", BonusWin);
        wasMoney = true;

        m_HongBaoAnim[SelectedHongbao].Play("Money");
        m_HongBaoAnim[AnotherHongbao()].Play("Hide");

        yield return new WaitForSeconds(4.7f);

        NowLevel = -1;
        SetEffectLevel();
        m_IntroAnim.Play("Money");
        m_StepAnim.Play("Close");
        SetBonusParticle(false);
        // Started rather than yielded, so the card sound fades while this coroutine keeps running.
        StartCoroutine(FadeCardSound());

        yield return new WaitForSeconds(0.3f);
        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_CARD_COINRESULT_POPUP, false);

        yield return new WaitForSeconds(5.0f);

        m_StepAnim.gameObject.SetActive(false);
        m_Intro.SetActive(false);

        // Points the payout-end sound at the coin payout sound before BonusGameEnd hands control
        // back.
        BaseSlotManager.a.SOUND_PAYOUT_END = ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_CARD_COINPAYOUT;
        ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).BonusGameEnd = true;
    }

    /// <summary>
    /// Plays "Next" on the picked HongBao, hides both after 4.5 seconds and advances NowLevel.
    /// Below MAXLEVEL it shows the next-step prompt and waits for NextButton before returning to
    /// InReady.
    /// </summary>
    IEnumerator GoNext()
    {
        // Cleared before the prompt appears so an earlier value cannot skip the wait.
        NextButton = false;

        m_HongBaoAnim[SelectedHongbao].Play("Next");
        m_HongBaoAnim[AnotherHongbao()].Play("Default");

        yield return new WaitForSeconds(4.5f);

        for (int i = 0; i < m_HongBaoAnim.Length; i++)
        {
            m_HongBaoAnim[i].Play("Hide");
        }

        NowLevel++;

        // Reaching MAXLEVEL hands control to EndGame through ChangeState, which stops the
        // coroutine held in Current.
        if (NowLevel == MAXLEVEL)
        {
            SetEffectLevel();
            ChangeState(EndGame());
        }

        yield return null;

        m_NextStep.SetActive(true);

        yield return new WaitUntil(() => NextButton);

        m_NextStepAnim.Play("Next");
        yield return new WaitForSeconds(0.5f);
        m_NextStep.SetActive(false);

        ChangeState(InReady());
    }

    /// <summary>
    /// Shows the free-spin alarm, then after 3.75 seconds closes the bonus visuals and switches the
    /// jackpot manager and the background into free-spin mode. A further 1.7 seconds later it hides
    /// the remaining bonus UI.
    /// </summary>
    IEnumerator EndGame()
    {
        m_NextStep.SetActive(false);
        m_FreeSpinAlarm.SetActive(true);
        StartCoroutine(FadeCardSound());
        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_CARD_FREERESULT_POPUP, false);

        yield return new WaitForSeconds(3.75f);

        m_FreeSpinAlarmAnim.SetTrigger("Close");
        NowLevel = -1;
        SetEffectLevel();
        ((GreatFortuneFirecrackerJackpotManager)BaseJackpotManager.a).EnterFreeSpin(true);
        SetBonusParticle(false);
        m_IntroAnim.Play("EndGame");
        m_StepAnim.Play("Close");
        SetFreeBackGround(true);

        yield return new WaitForSeconds(1.7f);

        m_FreeSpinAlarm.SetActive(false);
        JackpotUI.Play("Close");
        m_StepAnim.gameObject.SetActive(false);
        m_Intro.SetActive(false);

        ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).BonusGameEnd = true;
    }

    /// <summary>
    /// Relies on exactly two HongBao indexed 0 and 1: picking 0 gives 1, and picking 1 gives 0.
    /// </summary>
    int AnotherHongbao()
    {
        return 1 - SelectedHongbao;
    }

    public void EndFreeGame()
    {
        StartCoroutine(DoEndFree());
    }

    /// <summary>
    /// Displays the slot manager's free-spin total, then after 3 seconds restores the normal
    /// background, the lion animation and the jackpot UI.
    /// </summary>
    IEnumerator DoEndFree()
    {
        m_ResultScore.text = string.Format("{0:##,##0}", BaseSlotManager.a.GetFreeWins());
        m_Intro.SetActive(true);
        m_IntroAnim.Play("FreeEnd");
        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_FREE_RESULT_POPUP, false);

        yield return new WaitForSeconds(3.0f);

        SetFreeBackGround(false);
        ((GreatFortuneFirecrackerJackpotManager)BaseJackpotManager.a).EnterFreeSpin(false);
        JackpotUI.Play("Normal");

        yield return new WaitForSeconds(3.0f);
    }

    void SetFreeBackGround(bool free)
    {
        // BackGrounds[0] is shown outside free spins and BackGrounds[1] during them; exactly one
        // of the two is active.
        BackGrounds[0].SetActive(!free);
        BackGrounds[1].SetActive(free);
    }

    void SetBonusParticle(bool show)
    {
        for (int i = 0; i < m_BonusParticle.Length; i++)
        {
            m_BonusParticle[i].SetActive(show);
        }
    }

    public void ShowAddFreespin()
    {
        StartCoroutine(DoShowAddFreeSpin());
    }

    IEnumerator DoShowAddFreeSpin()
    {
        AddFreespin.SetActive(true);
        yield return new WaitForSeconds(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).AddFreePopupTime);
        AddFreespin.SetActive(false);
    }

    /// <summary>
    /// Holds the volume for 0.4 seconds, then lowers it linearly to zero over roughly 0.4 seconds.
    /// At 60 frames per second each frame removes about 0.042, so the fade takes about 24 frames.
    /// The last value set can dip slightly below zero.
    /// </summary>
    IEnumerator FadeCardSound()
    {
        float volume = 1.0f;

        yield return new WaitForSeconds(0.4f);

        while (volume > 0.0f)
        {
            volume -= Time.deltaTime / 0.4f;
            Sound.ChangeVolume(volume, ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_BONUS_CARD);
            yield return null;
        }
    }
}
