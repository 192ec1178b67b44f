/*
 * Runs the bonus multiplier roulette. Spin starts SpinMaster, which loads the per-segment
 * multipliers for the current mode and waits for a start click or StartClickTimer seconds. It then
 * calls DoSpin once in normal mode or twice in full-moon mode, each time landing on a segment from
 * StopIndex. After each stop it plays the moon effect, hit and ball-fire animations and a result
 * popup. It finally shows the spin result's BonusMultiplier, closes the roulette and sets the free
 * spin manager's EndRoulette. DoSpin moves the highlight through TransSymbol, which updates
 * m_NowIndex and Count.
 */
using System.Collections;
using UnityEngine;

public class FortuneFullmoonBridgeRouletteManager : Singleton<FortuneFullmoonBridgeRouletteManager>
{
    /// <summary>
    /// Holds one multiplier per roulette segment, in RouletteSymbols order; SetSymbolMulti reads as
    /// many entries as there are symbols, so a shorter array throws.
    /// </summary>
    public int[] BonusRoulette;
    public int[] FullmoonBonusRoulette;

    /// <summary>
    /// Target segments: entry 0 is used in both modes, entry 1 only for the second full-moon spin.
    /// </summary>
    public int[] StopIndex;

    public GameObject RouletteObject;
    public Animator RouletteAnim;

    public GameObject RouletteResultObject;
    public Animator RouletteResultAnim;

    public TMPro.TextMeshPro ResultMulti1;
    public TMPro.TextMeshPro ResultMulti2;

    public Transform ResultMulti1Target;
    public Transform ResultMulti2Target;

    public TMPro.TextMeshPro ResultMultiFinal;
    public TMPro.TextMeshPro BonusMultiText;

    public GameObject MoonEffectObject;
    public Animator MoonEffectAnim;

    public Animator BallFire;

    public GameObject StartPopup;
    public Animator StartPopupAnim;

    public FortuneFullmoonBridgeRouletteSymbols[] RouletteSymbols;

    public int RouletteCount;
    /// <summary>
    /// Counts steps within DoSpin. TransSymbol adds one per move plus one per skipped selected
    /// segment, and the count carries over from the start phase into the cruise phase.
    /// </summary>
    int Count;

    /// <summary>
    /// Index of the highlighted segment; TransSymbol keeps it wrapped through CalcNextIndex.
    /// </summary>
    public int m_NowIndex;

    public bool ClickStarter;
    public float RouletteLaserPostDelay = 1.5f;
    bool isNowStopping;

    /// <summary>
    /// DoSpin takes STARTCOUNT accelerating steps, cruises until Count passes MINIMUMMOVECOUNT,
    /// then takes STOPCOUNT decelerating steps that end on the target.
    /// </summary>
    public int STARTCOUNT = 4;
    public int STOPCOUNT = 4;
    public int MINIMUMMOVECOUNT = 11;

    /// <summary>
    /// Seconds between steps: StartSpinTimer at the first step, MaxSpinTimer at full speed,
    /// StopSpinTimer toward the last stopping step.
    /// </summary>
    public float MaxSpinTimer = 0.1f;
    public float StartSpinTimer = 0.3f;
    public float StopSpinTimer = 0.3f;
    float SpinTimer = 0.1f;

    public float StartClickTimer = 30f;

    /// <summary>
    /// Replaced in Start by the number of roulette symbols and used as the wrap size for every
    /// index.
    /// </summary>
    int MAXSYMBOLNUM = 10;

    /// <summary>
    /// Keeps the caller's array rather than a copy, so later changes to it affect the spin.
    /// </summary>
    public void SetStopIndex(int[] index)
    {
        StopIndex = index;
    }

    private void Start()
    {
        MAXSYMBOLNUM = RouletteSymbols.Length;
    }

    public void SetRouletteInit(int[] fullmoonbonus, int[] bonus)
    {
        FullmoonBonusRoulette = fullmoonbonus;
        BonusRoulette = bonus;
    }

    void SetMultiText(TMPro.TextMeshPro text, int multi)
    {
        text.text = "x"+multi.ToString();
    }

    public void Spin()
    {
        StartCoroutine(SpinMaster());
    }

    void ClearBetweenFullmoon()
    {
        for (int i = 0; i < RouletteSymbols.Length; i++)
        {
            RouletteSymbols[i].SetTextOrigin();
        }
    }

    /// <summary>
    /// Works like the free spin popup's auto-press: after StartClickTimer seconds without a click,
    /// ClickStarter is forced true.
    /// </summary>
    private IEnumerator StartClickTimerAuto()
    {
        var timer = 0f;
        while (!ClickStarter)
        {
            yield return null;
            timer += Time.deltaTime;
            if (timer > StartClickTimer)
            {
                ClickStarter = true;
            }
        }
    }

    IEnumerator SpinMaster()
    {
        RouletteObject.SetActive(true);

        if (((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).isFullmoonMode)
        {
            SetSymbolMulti(FullmoonBonusRoulette);
        }
        else
        {
            SetSymbolMulti(BonusRoulette);
        }


        yield return new WaitForSeconds(3.2f);

        Count = 0;

        if (((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).isFullmoonMode)
        {
            ClickStarter = false;

            yield return new WaitForSeconds(1);

            StartPopup.SetActive(true);
            StartPopupAnim.Play("2_Intro");

            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_FULLMOON_1_POPUP, true);
            ClickStarter = false;

            StartCoroutine(StartClickTimerAuto());
            // Released by the roulette starter's click or by StartClickTimerAuto.
            yield return new WaitUntil(() => ClickStarter);

            Sound.Stop(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_FULLMOON_1_POPUP);
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_POPUP_BUTTON, false);
            StartPopupAnim.Play("2_Out");

            yield return new WaitForSeconds(0.67f);
            StartPopup.SetActive(false);

            yield return DoSpin(StopIndex[0]);
            yield return new WaitForSeconds(RouletteLaserPostDelay);

            MoonEffectObject.SetActive(true);
            // The effect turns 36 degrees per segment: index 0 gives 72, index 2 gives 0 and index
            // 5 gives -108.
            MoonEffectObject.transform.localRotation = Quaternion.Euler(0, 0, 72 - 36 * m_NowIndex);
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL_HIT, false);
            yield return new WaitForSeconds(1.42f);
            MoonEffectObject.SetActive(false);

            yield return new WaitForSeconds(1f);
            RouletteSymbols[m_NowIndex].DoHitSymbol(true);
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL_HITFIRE, false);
            yield return new WaitForSeconds(1.34f);
            // Plays the ball fire state named after the landed segment index, such as "3".
            BallFire.Play(m_NowIndex.ToString());
            yield return new WaitForSeconds(2f);

            BallFire.Play("Default");

            // ResultMultiFinal first shows the landed symbol's own multiplier; after the second
            // spin it is overwritten with BonusMultiplier from the spin result.
            RouletteSymbols[m_NowIndex].MoveText(ResultMultiFinal.transform, 0.483f);
            SetMultiText(ResultMultiFinal, RouletteSymbols[m_NowIndex].GetMulti());

            RouletteResultObject.SetActive(true);
            RouletteResultAnim.Play("1_Intro");
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_FULLMOON_RESULT1_POPUP, false);

            yield return new WaitForSeconds(4.75f);

            // Restores each symbol's text through SetTextOrigin before the second spin.
            ClearBetweenFullmoon();
            StartPopup.SetActive(true);
            StartPopupAnim.Play("3_Intro");

            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_FULLMOON_2_POPUP, true);
            ClickStarter = false;

            StartCoroutine(StartClickTimerAuto());
            yield return new WaitUntil(() => ClickStarter);

            Sound.Stop(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_FULLMOON_2_POPUP);
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_POPUP_BUTTON, false);
            StartPopupAnim.Play("3_Out");

            yield return new WaitForSeconds(0.67f);
            StartPopup.SetActive(false);
            RouletteResultObject.SetActive(false);
            yield return DoSpin(StopIndex[1]);

            yield return new WaitForSeconds(RouletteLaserPostDelay);

            MoonEffectObject.SetActive(true);
            MoonEffectObject.transform.localRotation = Quaternion.Euler(0, 0, 72 - 36 * m_NowIndex);
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL_HIT, false);
            yield return new WaitForSeconds(1.42f);
            MoonEffectObject.SetActive(false);

            yield return new WaitForSeconds(1f);
            RouletteSymbols[m_NowIndex].DoHitSymbol(true);
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL_HITFIRE, false);
            yield return new WaitForSeconds(1.34f);
            BallFire.Play(m_NowIndex.ToString());
            yield return new WaitForSeconds(2f);

            BallFire.Play("Default");

            // The two addend texts take the multipliers of the segments at the first and second
            // stop indexes.
            RouletteSymbols[StopIndex[0]].MoveText(ResultMulti1Target, 0.483f);
            SetMultiText(ResultMulti1, RouletteSymbols[CalcNextIndex(StopIndex[0])].GetMulti());

            RouletteSymbols[m_NowIndex].MoveText(ResultMulti2Target, 0.483f);
            SetMultiText(ResultMulti2, RouletteSymbols[CalcNextIndex(StopIndex[1])].GetMulti());
            SetMultiText(ResultMultiFinal, ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SpinResult.BonusMultiplier);

            RouletteResultObject.SetActive(true);
            RouletteResultAnim.Play("2_Intro");
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_FULLMOONBONUS_ADDRESULTPOPUP, false);
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_FULLMOONBONUS_ADDPOPUP1, false);

            yield return new WaitForSeconds(1.8f);
            
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_FULLMOONBONUS_ADDPOPUP1, false);

            yield return new WaitForSeconds(0.63f);

            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_FULLMOONBONUS_ADDPOPUP2, false);

            yield return new WaitForSeconds(6.7f);
            RouletteResultObject.SetActive(false);
        }
        else
        {
            // Normal mode has one spin, and its popup shows BonusMultiplier rather than the landed
            // symbol's multiplier.
            yield return new WaitForSeconds(1);

            StartPopup.SetActive(true);
            StartPopupAnim.Play("1_Intro");

            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_1_POPUP, true);
            ClickStarter = false;

            StartCoroutine(StartClickTimerAuto());
            yield return new WaitUntil(() => ClickStarter);

            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_POPUP_BUTTON, false);
            Sound.Stop(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_1_POPUP);
            StartPopupAnim.Play("1_Out");

            yield return new WaitForSeconds(0.67f);
            StartPopup.SetActive(false);

            yield return DoSpin(StopIndex[0]);

            yield return new WaitForSeconds(RouletteLaserPostDelay);
            MoonEffectObject.SetActive(true);
            MoonEffectObject.transform.localRotation = Quaternion.Euler(0, 0, 72 - 36 * m_NowIndex);
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL_HIT, false);
            yield return new WaitForSeconds(1.42f);
            MoonEffectObject.SetActive(false);

            yield return new WaitForSeconds(1f);
            RouletteSymbols[m_NowIndex].DoHitSymbol(true);
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL_HITFIRE, false);
            yield return new WaitForSeconds(1.34f);

            BallFire.Play(m_NowIndex.ToString());
            yield return new WaitForSeconds(2f);

            BallFire.Play("Default");

            RouletteSymbols[m_NowIndex].MoveText(ResultMultiFinal.transform, 0.483f);

            SetMultiText(ResultMultiFinal, ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SpinResult.BonusMultiplier);

            RouletteResultObject.SetActive(true);
            RouletteResultAnim.Play("1_Intro");
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_RESULT_POPUP, false);

            yield return new WaitForSeconds(4.75f);

            RouletteResultObject.SetActive(false);
        }

        RouletteAnim.Play("Out");
        // Writes the final multiplier to BonusMultiText, e.g. BonusMultiplier 5 as "x5".
        BonusMultiText.text = "x" + ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SpinResult.BonusMultiplier.ToString();
        FortuneFullmoonBridgeBackgroundController.instance.RouletteOut();
        yield return new WaitForSeconds(1f);

        RouletteObject.SetActive(false);

        // Releases DoEnterFreeSpin's wait on EndRoulette.
        FortuneFullmoonBridgeFreeSpinManager.instance.EndRoulette = true;
    }

    public void SetSymbolMulti(int[] multi)
    {
        for (int i = 0; i < RouletteSymbols.Length; i++)
        {
            RouletteSymbols[i].SetSymbolMulti(multi[i]);
        }
    }

    IEnumerator DoSpin(int StopReelIndex)
    {
        isNowStopping = false;

        StartCoroutine(FadeBGM());

        GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL, true);
        GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL_INTRO, true);

        // Acceleration uses the interval Lerp(StartSpinTimer, MaxSpinTimer, Count/STARTCOUNT);
        // with defaults that is 0.3, 0.25, 0.2 and 0.15 seconds for Count 0 to 3.
        while (Count < STARTCOUNT)
        {
            SpinTimer = Mathf.Lerp(StartSpinTimer,MaxSpinTimer,(float)Count/ (float)STARTCOUNT);
            // Waits out the interval frame by frame. The loop after it then steps once per elapsed
            // interval, so a long frame can advance several segments at once.
            while (SpinTimer > 0)
            {
                SpinTimer -= Time.deltaTime;
                yield return null;
            }

            while (SpinTimer < 0)
            {
                TransSymbol();
                SpinTimer += Mathf.Lerp(StartSpinTimer, MaxSpinTimer, (float)Count / (float)STARTCOUNT);
            }
        }

        while (true)
        {
            SpinTimer = MaxSpinTimer;
            // Cruises at full speed; with MINIMUMMOVECOUNT 11 the loop leaves once at least 12
            // steps have been counted.
            if (Count > MINIMUMMOVECOUNT)
            {
                break;
            }
            while (SpinTimer > 0)
            {
                SpinTimer -= Time.deltaTime;
                yield return null;
            }

            while (SpinTimer < 0)
            {
                TransSymbol();
                SpinTimer += MaxSpinTimer;
            }
        }

        bool isStopable = true;
        while (isStopable)
        {
            SpinTimer = MaxSpinTimer;
            while (SpinTimer > 0)
            {
                SpinTimer -= Time.deltaTime;
                yield return null;
            }

            while (SpinTimer < 0)
            {
                TransSymbol();
                // Stops STOPCOUNT segments before the target: with target 2, STOPCOUNT 4 and 10
                // symbols, that is index 8, and the four stopping steps go 9, 0, 1, 2. It also
                // stops one early when the next segment is that index but is selected, because
                // TransSymbol would skip it.
                if (m_NowIndex == CalcNextIndex(StopReelIndex - STOPCOUNT) || (RouletteSymbols[CalcNextIndex(m_NowIndex + 1)].isSelected && CalcNextIndex(m_NowIndex + 1) == CalcNextIndex(StopReelIndex - STOPCOUNT)))
                {
                    isStopable = false;
                    break;
                }
                SpinTimer += MaxSpinTimer;
            }
        }

        Sound.Stop(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL_INTRO);

        Count = 0;

        if (RouletteSymbols[CalcNextIndex(m_NowIndex + 1)].isSelected && CalcNextIndex(m_NowIndex + 1) == CalcNextIndex(StopReelIndex - STOPCOUNT))
        {
            // In that early case the first stopping TransSymbol skips the selected segment and
            // counts it, so starting at -1 keeps the total right. From 7, passing selected 8 to 9
            // brings Count to 1, and 0, 1, 2 follow, landing on 2.
            Count--;
        }
        isNowStopping = true;

        int symbolsoundcount = 0;
        int randomsoundstart = UnityEngine.Random.Range(0, 4);
        while (Count < STOPCOUNT)
        {
            // Deceleration uses Lerp(MaxSpinTimer, StopSpinTimer, Count/STOPCOUNT), giving 0.1,
            // 0.15, 0.2 and 0.25 seconds with defaults; Mathf.Lerp clamps a negative Count to the
            // first value.
            SpinTimer = Mathf.Lerp(MaxSpinTimer, StopSpinTimer, (float)Count / (float)STOPCOUNT);
            yield return new WaitForSeconds(SpinTimer);
            // The sound suffix cycles through 1 to 7 from a random start between 1 and 4; a start
            // of 3 gives 3, 4, 5, 6.
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL_SYMBOL + ((randomsoundstart + (symbolsoundcount++)) % 7 + 1), false);
            TransSymbol();
        }

        yield return new WaitForSeconds(0.2f);
        Sound.Stop(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_ROULETTE_REEL);
    }
    /// <summary>
    /// Deselects the current segment and advances to the next segment whose isSelected is false;
    /// each skipped selected segment and the final move each add one to Count.
    /// </summary>
    void TransSymbol()
    {
        RouletteSymbols[m_NowIndex].DoSelectSymbol(false);
        while (true)
        {
            m_NowIndex = CalcNextIndex(m_NowIndex + 1);

            if (!RouletteSymbols[m_NowIndex].isSelected)
            {
                break;
            }
            else
            {
                Count++;
            }
        }
        RouletteSymbols[m_NowIndex].DoSelectSymbol(true);
        Count++;
    }

    /// <summary>
    /// Mathf.Repeat wraps negatives too: with 10 symbols, -2 gives 8 and 12 gives 2.
    /// </summary>
    int CalcNextIndex(int num)
    {
        return (int)Mathf.Repeat(num, MAXSYMBOLNUM);
    }

    /// <summary>
    /// After 0.2 seconds, lowers the volume linearly from 1 over FadeBGMdelaytime seconds. It stops
    /// early if the reels run, a jackpot starts or the game leaves the slot state, and the
    /// background music is paused either way.
    /// </summary>
    IEnumerator FadeBGM()
    {
        float volume = 1;

        yield return new WaitForSeconds(0.2f);

        while ( !BaseSlotMachine.instance.IsRun && volume > 0 && !BaseJackpotManager.instance.IsJackpot && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
        {
            volume -= Time.deltaTime / BaseSlotManager.instance.FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }

        Sound.PauseBg();
    }
}
