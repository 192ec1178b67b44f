/*
 * Runs one slot game's round flow: it starts and fades the background music around spins, reads
 * the goddess-win fields from each spin response, builds the ordered win queues played after the
 * reels stop, and picks a payout sound level from the win-to-bet ratio. OnSpinRequestCallback
 * caches the goddess flag and the overlay grid that the queued events read later. OnReelDown keeps
 * a running count, starting at reel 0, of reels that showed a symbol index of 200 or more, and
 * uses it to choose which notable animation each later reel plays. Free spins begin in
 * OnFreeEnterEnter and end in OnEndFreeSpin, which swap the reel strips and the background track.
 */
using System.Collections;
using UnityEngine;

public class BeautifulGoddessSlotManager : BaseSlotManager<Slot11.SpinResponse>
{
    /// <summary>
    /// Shown while HitGoddessWin runs and hidden again when it ends.
    /// </summary>
    [SerializeField]
    GameObject GoddessWin;
    /// <summary>
    /// Copied from SpinResult.GoddessBigwin on every spin response; the goddess events in both win
    /// queues test it.
    /// </summary>
    bool HasGoddess_Win;
    /// <summary>
    /// Stored from SpinResult.GoddessWin on every spin response.
    /// </summary>
    long Goddess_Win;


    public string SOUND_REEL_BG = "011_BGM_11_1";
    public string SOUND_BONUS_SCATTER_HIT = "011_FX_11_bonus_hit";
    public string SOUND_FREESPIN_PLUS = "011_FX_11_popup_2";
    public string SOUND_WILD_HIT = "011_FX_11_wild";
    public string SOUND_VOICE_HIT = "011_FX_11_voice";

    
    /// <summary>
    /// Set back to true on every spin response.
    /// </summary>
    public bool bonuswildsound = true;

    /// <summary>
    /// Divisor in HitGoddessFadeBGM: with 0.2 the volume goes from 1 to 0 in about 0.2 seconds.
    /// </summary>
    public float HitGoddessFadeBGMdelaytime = 0.2f;

    #region BeautifulGoddess Sound Effect

    private const string SOUND_BONUS_POPUP_IN = "011_FX_11_popup";

    [Header("BeautifulGoddess Sound Effect")]
    public float scattersounddelay;
    private const string SOUND_BONUS_POPUP_OUT = "011_FX_11_bonus_outro";
    private const string SOUND_WILD_INTRO = "011_FX_11_bonus_intro";

    /// <summary>
    /// PayoutSound appends the level plus one, giving suffixes 1 to 4.
    /// </summary>
    private const string payoutsounds = "011_FX_11_Payout_";
    /// <summary>
    /// Indexed by PayLevel (0 to 3) for the coin count-up time in ApplyCoinNormalBG; StateInit
    /// replaces any inspector values.
    /// </summary>
    public float[] PayoutLevelSoundSeconds;

    #endregion

    /// <summary>
    /// Number of reels stopped so far in this spin that showed a symbol index of 200 or more;
    /// cleared when reel 0 stops.
    /// </summary>
    private int ScatterCounter = 0;

    protected override void StateInit()
    {
        base.StateInit();

        Singleton<BaseSlotMachine>.a.reelSoundDelay = ReelStopSoundDelaySeconds;
        // FadeBGM uses this as its divisor, so its fade takes about one second.
        this.FadeBGMdelaytime = 1;
        IsScatterSound = false;
        PayoutLevelSoundSeconds = new float[4] { 1, 1, 2, 2 };
        this.IsCoinLoopPlay = false;

        // The base track is loaded and paused at once, so nothing plays until OnSpinStart resumes
        // it.
        GameManager.SoundBg(SOUND_REEL_BG);
        Sound.PauseBg();
    }

    public override void OnSpinStart()
    {
        base.OnSpinStart();

        // Outside free spins FadeBGM may have paused the track at zero volume, so it is resumed at
        // full volume; the bonus track keeps playing untouched during free spins.
        if (!IsFreeSpinMode)
        {
            Sound.PauseBg();
            Sound.ResumeBg();
            Sound.ChangeVolume(1);
        }
    }

    /// <summary>
    /// Music fades only after normal spins; the bonus track keeps playing through free-spin
    /// results.
    /// </summary>
    public override void OnReelStopAll()
    {
        if (!this.IsFreeSpinMode)
        {
            StartCoroutine(this.FadeBGM());
        }

        OnChangeState(IsFreeSpinMode? GameState.FREE_WIN : GameState.WIN);
    }

    /// <summary>
    /// Waits 0.4 s, then lowers the volume each frame by deltaTime / FadeBGMdelaytime. It stops
    /// early if the reels spin again, a jackpot starts or the game leaves the SLOT state.
    /// </summary>
    IEnumerator FadeBGM()
    {
        var volume = 1f;
        yield return new WaitForSeconds(0.4f);

        while (!Singleton<BaseSlotMachine>.a.IsRun
            && volume > 0
            && !Singleton<BaseJackpotManager>.a.IsJackpot
            && GameManager.instance.CurrentState == GameManager.GameState.SLOT
            )
        {
            volume -= Time.deltaTime / this.FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }

        // Pauses only if no new spin or jackpot has taken over, so music started for those is not
        // cut off.
        if (!Singleton<BaseSlotMachine>.a.IsRun
            && !Singleton<BaseJackpotManager>.a.IsJackpot)
        {
            Sound.PauseBg();
        }
    }


    /// <summary>
    /// Runs when the spin result arrives, before any win event, so the queues and the payout sound
    /// see this spin's data.
    /// </summary>
    public override void OnSpinRequestCallback()
    {
        this.bonuswildsound = true;
        this.Goddess_Win = this.SpinResult.GoddessWin;
        this.HasGoddess_Win = this.SpinResult.GoddessBigwin;


        ((BeautifulGoddessPrizeManager)Singleton<BasePrizeManager>.a).WildOverlay = SpinResult.Overlay;
        // Must come after the response is stored, because PayLevel reads SpinResult.TotalWin and
        // IsBigWin.
        this.PayoutSound();
    }

    public override void OnReelDown(int index)
    {
        // True if any of symbols 1 to 4 on the stopped reel has an index of 200 or more; symbol 0
        // is not checked.
        bool HasNSymbol = false;
        for (int i = 1; i < 5; i++)
        {
            if (Singleton<BaseSlotMachine>.a.reels[index].symbols[i].GetCurrentIndex() >= 200)
            {
                HasNSymbol = true;
            }
        }

        // Resets the count on each new spin; this relies on reel 0 being reported before the other
        // reels.
        if (index == 0)
        {
            ScatterCounter = 0;
        }

        if (index == 0)
        {
            if (HasNSymbol)
            {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                ScatterCounter += 1;
            }
        }
        // Reels 1 and 2 use the machine's PlayNotableSymbol once an earlier reel has counted, and
        // otherwise the reel's own animation. Example: hits on reels 0 and 1 give the reel
        // animation on reel 0, the machine version on reel 1, and a count of 2.
        if (index == 1)
        {
            if (HasNSymbol)
            {
                if (ScatterCounter > 0)
                {
                    ((BeautifulGoddessSlotMachine)Singleton<BaseSlotMachine>.a).PlayNotableSymbol(index);
                }
                else
                {
                    Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                }
                ScatterCounter += 1;
            }
        
        }
        if (index == 2)
        {
            if (HasNSymbol)
            {
                if (ScatterCounter > 0)
                {
                    ((BeautifulGoddessSlotMachine)Singleton<BaseSlotMachine>.a).PlayNotableSymbol(index);
                }
                else
                {
                    Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                }
                ScatterCounter += 1;
            }
        }
        // Reel 3 plays only after an earlier hit or during free spins.
        if (index == 3)
        {
            if (ScatterCounter > 0 || IsFreeSpinMode)
            {
                if (HasNSymbol)
                {
                    ((BeautifulGoddessSlotMachine)Singleton<BaseSlotMachine>.a).PlayNotableSymbol(index);
                    ScatterCounter += 1;
                }
            }
        }
        // Reel 4 needs at least two earlier hits and does not add to the count.
        if (index == 4)
        {
            if (ScatterCounter > 1)
            {
                if (HasNSymbol)
                {
                    ((BeautifulGoddessSlotMachine)Singleton<BaseSlotMachine>.a).PlayNotableSymbol(index);
                }
            }
        }


     
    }

    /// <summary>
    /// Events run in the order they are added. Each one pairs a condition with a coroutine and can
    /// take a coin callback. In free spins the overlay activation runs before all the others.
    /// </summary>
    public override void SetHitEvent()
    {

        // The lambda reads the field when the queue checks it, not at registration.
        NormalWinQueue.Add(new QueueEvent(() => this.HasGoddess_Win, HitGoddessWin));
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, HitEventWin, ApplyCoinNormalBG));
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, HitEventScatter));

        FreeWinQueue.Add(new QueueEvent(((BeautifulGoddessPrizeManager)Singleton<BasePrizeManager>.a).HasOverlay, ChangeOverlay ));
        FreeWinQueue.Add(new QueueEvent(() => this.HasGoddess_Win, HitGoddessWin));
        FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormalBG));
        FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, OnFreeScatterHitEnter));  
    }

    /// <summary>
    /// Other code must set this to true, or ChangeOverlay waits forever.
    /// </summary>
    [HideInInspector]
    public bool ChangedOverlay;
    IEnumerator ChangeOverlay()
    {
        // Cleared before activation so that a true left from an earlier spin cannot end the wait
        // at once.
        ChangedOverlay = false;
        ((BeautifulGoddessPrizeManager)Singleton<BasePrizeManager>.a).ActiveMulti();
        yield return new WaitUntil(() => ChangedOverlay);
    }

    /// <summary>
    /// Plays the goddess prize, shows GoddessWin and fades the music while the intro sound plays,
    /// then after 5.5 s restores full volume and hides the object.
    /// </summary>
    IEnumerator HitGoddessWin()
    {
        ((BeautifulGoddessPrizeManager)Singleton<BasePrizeManager>.a).PlayPrizeGoddess();
        GoddessWin.SetActive(true);

        StartCoroutine(this.HitGoddessFadeBGM());
        GameManager.SoundPlay(SOUND_WILD_INTRO);
        yield return new WaitForSeconds(5.5f);
        // Needed in free spins, where HitGoddessFadeBGM leaves the volume at 0.
        Sound.ChangeVolume(1f);
        GoddessWin.SetActive(false);
    }

    /// <summary>
    /// With auto spin on, the prize display waits twice winPrizeTime.
    /// </summary>
    protected override IEnumerator HitEventWin()
    {
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();
        yield return WaitOrSkip(winPrizeTime);
        if (BaseSlotUI.a.autoSpin)
        {
            yield return WaitOrSkip(winPrizeTime);
        }
    }

    /// <summary>
    /// Fades from 1 to 0 in steps of deltaTime / HitGoddessFadeBGMdelaytime. Outside free spins the
    /// volume comes back to full right away, so the fade is only a short dip.
    /// </summary>
    IEnumerator HitGoddessFadeBGM()
    {
        var volume = 1f;

        while (volume > 0)
        {
            volume -= Time.deltaTime / this.HitGoddessFadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }

        if (!IsFreeSpinMode)
            Sound.ChangeVolume(1f);
    }
    /// <summary>
    /// Only for positive wins that are not big wins. The coin call gets 0.5 × (PayLevel + 1), which
    /// is 0.5, 1, 1.5 or 2, and the amount added leaves out the jackpot part. Example: bet 100, win
    /// 250 gives level 1, so 1.0 and a count-up of PayoutLevelSoundSeconds[1] = 1 s.
    /// </summary>
    private void ApplyCoinNormalBG()
    {
        if (this.SpinResult.TotalWin > 0 && !Singleton<BasePrizeManager>.a.IsBigWin())
        {

            UserInfoManager.Point.ApplyNewCoin(0.5f * (PayLevel() + 1));
            AddCoin(SpinResult.TotalWin - Singleton<BaseJackpotManager>.a.GetJackpotWin(), PayoutLevelSoundSeconds[PayLevel()], false);
        }
    }

    /// <summary>
    /// Halves the display time when a goddess win or a big win with an overlay follows in the free
    /// queue.
    /// </summary>
    protected override IEnumerator OnFreeWinPrizeEnter()
    {
        
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();
        if (this.HasGoddess_Win || (Singleton<BasePrizeManager>.a.IsBigWin() && ((BeautifulGoddessPrizeManager)Singleton<BasePrizeManager>.a).HasOverlay()) )
        {
            yield return new WaitForSeconds(this.freeWinPrizeTime / 2f);
        }
        else
        {
            yield return new WaitForSeconds(this.freeWinPrizeTime);
        }

    }

    /// <summary>
    /// Shows the scatter symbols with the wall for freeScatterHitTime, then the extra-spins popup
    /// for its PlusPopupTimer, and only then ends the scatter hit.
    /// </summary>
    protected override IEnumerator OnFreeScatterHitEnter()
    {
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Singleton<BaseSlotMachine>.a.PlayScatterSymbols();
        Singleton<BasePrizeManager>.a.WallSwitch(true);
        yield return new WaitForSeconds(this.freeScatterHitTime);

        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Singleton<BeautifulGoddessFreeSpinManager>.a.BonusPlusShow();
        yield return new WaitForSeconds(Singleton<BeautifulGoddessFreeSpinManager>.a.PlusPopupTimer);


        this.OnEndScatterHit();

        yield break;
    }

    protected override IEnumerator OnFreeEnterEnter()
    {
        this.m_FreespinWins = 0;
        // Set before anything else so that the rest of the round runs in free-spin mode.
        this.IsFreeSpinMode = true;

        StartCoroutine(this.FadeBGM());
        GameManager.SoundPlay(SOUND_BONUS_POPUP_IN);

        Singleton<BeautifulGoddessFreeSpinManager>.a.BonusPopupShow();
        yield return new WaitForSeconds(Singleton<BeautifulGoddessFreeSpinManager>.a.StartPopupTimer);

        // Reel strips, button mode and bonus music change only after the start popup timer has
        // run.
        SpinButton.instance.SetMode(SpinButtonMode.FREE_SPIN);
        WinCoin.instance.Clear();
        Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Singleton<BaseSlotMachine>.a.ChangeReelStrips(false, 1);
        this.OnEnterFreeSpin();
        SpinButton.instance.UpdateInSlotInfo(a.SpinResult.FreeSpin);
        GameManager.SoundBg(Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG);

        yield return new WaitForSeconds(this.freeEnterTime);
        // After freeEnterTime, moves on to the first free spin.
        this.OnChangeState(BaseSlotManager.GameState.SPIN_START);

    }

    public override void OnEndFreeSpin()
    {
        base.OnEndFreeSpin();
        StartCoroutine(StartFreeEnd());
    }

    /// <summary>
    /// Pauses the bonus music during the result popup. It then loads the base track and pauses it,
    /// as StateInit does, so that the next spin resumes it.
    /// </summary>
    IEnumerator StartFreeEnd()
    {
        Sound.PauseBg();
        Singleton<BeautifulGoddessFreeSpinManager>.a.ShowResult();
        GameManager.SoundPlay(SOUND_BONUS_POPUP_OUT);
        yield return new WaitForSeconds(this.freeExitTime);
        GameManager.SoundBg(SOUND_REEL_BG);
        Sound.PauseBg();        
        yield break;
    }


    /// <summary>
    /// Builds the name from the prefix plus PayLevel + 1; big wins get null instead.
    /// </summary>
    public void PayoutSound()
    {
        SOUND_PAYOUT_END = payoutsounds + (PayLevel() + 1).ToString();
        if (Singleton<BasePrizeManager>.a.IsBigWin())
        {
            SOUND_PAYOUT_END = null;
        }
        else if (SOUND_PAYOUT_END == payoutsounds + 0)
        {
            SOUND_PAYOUT_END = null;
        }
    }

    /// <summary>
    /// Returns 0 for big wins. Otherwise it returns the first i in 0..2 where the win is below
    /// TotalBet × (2i + 1), so the thresholds are 1×, 3× and 5× the bet, and 3 at 5× or more.
    /// Example: bet 100 and win 250 fail 250 &lt; 100 and pass 250 &lt; 300, giving 1. A zero win
    /// gives 0.
    /// </summary>
    int PayLevel()
    {

        if (Singleton<BasePrizeManager>.a.IsBigWin())
            return 0;

        int i = 0;
        for (i = 0; i < 3; i++)
        {
            if ((float)a.SpinResult.TotalWin < (float)(SlotBet.instance.TotalBet * (i * 2 + 1)))
                break;
        }
        return i;
    }
}
