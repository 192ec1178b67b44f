/*
 * Drives the Panda slot's spin cycle on top of the shared slot manager. After each spin response
 * it copies the speed-reel mode, the extra mode and the wild, bonus and extra bitmaps into the
 * helper singletons, and it tracks the notable symbol on reels 0 and 2 as they stop. The win
 * queues run HitEventInit first, which plays wild, bonus and extra expansions before prize,
 * big-win and scatter events. The scatter event picks the green or red free-spin mode from the
 * last bonus symbol and swaps the background objects, and StartFreeEnd swaps them back when free
 * spins end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class PandaSlotManager : BaseSlotManager<Slot5.SpinResponse>
{
    #region Sound
    const string SOUND_REEL_BG = "005_SFX_Reel_spin_1";
    const string SOUND_WILD_EXPAND = "005_SFX_wild_1";
    const string SOUND_BONUS_EXPAND = "005_SFX_Bonus_5";
    const string SOUND_BIGBAMBOO_EXPAND = "005_SFX_Bonus_3";
    public string SOUND_BONUS_PAYOUTENTER = "005_SFX_Bonus_2";
    public string SOUND_BONUS_PAYOUTEND = "005_SFX_Bonus_4";
    public string SOUND_EXTRA_EXPAND = "005_SFX_Bonus_panda_";
    public float m_BigBambooDelay;
    #endregion

    public GameObject[] freeSpinBG;
    /// <summary>
    /// Row, 1 to 4, where the notable symbol landed on reel 2; HitEventScatter reads it to pick the
    /// symbol to hide and the intro animation.
    /// </summary>
    int scatterPos;
    public float PandaFreeExitTime;
    /// <summary>
    /// Last bonus symbol value of 11 or 12, kept across spins until another of those values
    /// arrives.
    /// </summary>
    int NowGameMode = 0;
    /// <summary>
    /// Counts notable symbols seen in stop order on reel 0 and then reel 2; it resets when reel 0
    /// stops.
    /// </summary>
    int ScatterCounter;


    protected override void StateInit()
    {
        base.StateInit();

        IsMutableBGM = false;
        BaseSlotMachine.a.reelSoundDelay = ReelStopSoundDelaySeconds;

        ((PandaSlotMachine)BaseSlotMachine.a).SOUND_BIGBAMBOO_EXPAND = SOUND_BIGBAMBOO_EXPAND;

        GameManager.SoundBg(SOUND_REEL_BG, true);
    }
    protected override IEnumerator OnReadyEnter()
    {
        // Takes back the progressive amount added by the previous spin before the display is
        // refreshed.
        SpinResult.Progressive -= SpinResult.ProgressiveDelta;
        SpinResult.ProgressiveDelta = 0;

        if (IsBankruptMode && SpinResult.BankruptRemainingCount <= 0 && !IsFreeSpinMode)
        {
            OnEndBankrupt();
        }

        UpdateOnProgressive(true);

        Profile.instance.UpdatePoint(-1);
        UserInfoManager.Point.ApplyNewCoin(0);

        // In free spins the state keeps spinning while spins remain and then exits; the button,
        // auto-spin and bankrupt logic below applies only to the base game.
        if (IsFreeSpinMode)
        {
            if (SpinResult.FreeSpin > 0)
                OnChangeState(BaseSlotManager.GameState.SPIN_START);
            else
                OnChangeState(BaseSlotManager.GameState.FREE_EXIT);
        }
        else
        {
            SpinButton.instance.SetState(SpinButtonState.START_ENABLED);
            spinType = 0;

            // Stops here when the UI is not idle, so no auto or bankrupt spin starts.
            if (!BaseSlotUI.a.OnStateNone())
                yield break;

            if (BaseSlotUI.a.autoSpin)
            {
                yield return new WaitForSeconds(autoSpinTime);
                BasePrizeManager.a.StopPrizeSymbol();
                BaseSlotManager.a.OnSpinButton();
            }
            else if (IsBankruptMode)
            {
                BasePrizeManager.a.StopPrizeSymbol();
                yield return new WaitForSeconds(BankrutpAutoSpinTime);
                // Shows the bankrupt count as it will be after this spin.
                SpinButton.instance.UpdateBankruptInfo(SpinResult.BankruptRemainingCount - 1);

                BaseSlotManager.a.OnSpinButton();
            }
            else
            {
                StartCoroutine("ShowInactivityWarning");
            }
        }
    }

    public override void OnSpinStart()
    {

        base.OnSpinStart();
    }

    public override void OnSpinRequestCallback()
    {
        // Only the last SpeedReel entry decides the mode: 0 is NONE, 1 is SPEED and 2 is RETURN.
        PandaGameMode.instance.speedReelMode = (PandaGameMode.SPEEDREEL_MODE)SpinResult.SpeedReel[SpinResult.SpeedReel.Length - 1];
        PandaGameMode.instance.gameMode = (PandaGameMode.EXTRA_BONUS_MODE)SpinResult.extra;
        // Zeroes the current wild array before the response's array replaces it; the manager then
        // holds the same array object as SpinResult.
        PandaExpWildManager.a.ResetWildMap();
        PandaExpWildManager.a.WildExpBitmap = SpinResult.wild_exp;
        // Bonus and extra bitmaps are refreshed only in free spins, so in the base game they keep
        // their previous contents.
        if (IsFreeSpinMode)
        {
            PandaExtraManager.a.ResetbonusMap();
            PandaExtraManager.a.bonusBitmap = SpinResult.bonus_exp;
            PandaExtraManager.a.extraBitmap = SpinResult.extra_reel;
        }
        GameMode(SpinResult.bonus_symbol);
    }
    /// <summary>
    /// Values other than 11 and 12 leave NowGameMode unchanged.
    /// </summary>
    void GameMode(int mode)
    {
        switch (mode)
        {
            case 11:
                NowGameMode = mode;
                break;
            case 12:
                NowGameMode = mode;
                break;
        }
    }
    /// <summary>
    /// Maps a stored 11 to RED and a stored 12 to GREEN; while nothing is stored, the current mode
    /// type stays.
    /// </summary>
    void SetGameMode()
    {
        if (NowGameMode == 11)
        {
            PandaExtraManager.a.SetBonusModeType(PandaExtraManager.BONUS_MODE_TYPE.RED);
        }
        else if (NowGameMode == 12)
        {
            PandaExtraManager.a.SetBonusModeType(PandaExtraManager.BONUS_MODE_TYPE.GREEN);
        }
    }
    public override void OnEnterFreeSpin()
    {
        base.OnEnterFreeSpin();
    }

    public override void OnEndFreeSpin()
    {
        StartCoroutine(StartFreeEnd());
    }

    /// <summary>
    /// Scans rows 1 to 4 of the stopped reel for symbol index 200 and keeps the last matching row.
    /// Reel 0 resets the counter, and a hit there plays the notable effect and counts 1. A hit on
    /// reel 2 counts only after that, raises the count to 2 and records its row for the scatter
    /// event.
    /// </summary>
    public override void OnReelDown(int index)
    {
        bool scattercheck = false;
        int scatterLocation = 0;
        for (int i = 1; i < 5; i++)
        {
            if (BaseSlotMachine.a.reels[index].symbols[i].GetCurrentIndex() == 200)
            {
                scattercheck = true;
                scatterLocation = i;
            }
        }
        if(index == 0)
            ScatterCounter = 0;
        if (ScatterCounter == 0 && index == 0)
        {
            if (scattercheck)
            {
                BaseSlotMachine.a.reels[index].PlayNotableSymbol();
                ScatterCounter++;
            }
        }
        if (ScatterCounter == 1 && index == 2)
        {
            if (scattercheck)
            {
                BaseSlotMachine.a.reels[index].PlayNotableSymbol();
                ScatterCounter++;
                scatterPos = scatterLocation;
            }
        }
        if (index == 4 && ScatterCounter == 2)
        {
            if (scattercheck)
            {
            }
        }
    }

    public void OnEndBackSpin()
    {
        OnChangeState(!IsFreeSpinMode ? GameState.WIN : GameState.FREE_WIN);
    }

    /// <summary>
    /// In RETURN speed-reel mode nothing changes state here; OnEndBackSpin makes the same WIN or
    /// FREE_WIN transition.
    /// </summary>
    public override void OnReelStopAll()
    {
        if (PandaGameMode.instance.speedReelMode == PandaGameMode.SPEEDREEL_MODE.RETURN)
        {
            return;
        }

        bool bIsSpeedReelSpin2 = PandaGameMode.instance.speedReelMode == PandaGameMode.SPEEDREEL_MODE.RETURN;

        OnChangeState(!IsFreeSpinMode ? GameState.WIN : GameState.FREE_WIN);
    }

    /// <summary>
    /// Waits 0.4 s in the second speed-reel spin and 0 s otherwise, then moves to the win state.
    /// </summary>
    IEnumerator DirectReelDelay(bool bIsSpeedReelSpin2)
    {
        float DelayTimer = (bIsSpeedReelSpin2) ? 0.4f : 0.0f;

        yield return new WaitForSeconds(DelayTimer);

        OnChangeState(!IsFreeSpinMode ? GameState.WIN : GameState.FREE_WIN);
    }

    /// <summary>
    /// Plays the scatter symbols, pauses 0.75 s, then hides the reel 2 notable symbol while the
    /// bonus intro plays for 3.5 s. It then swaps the base background for the green or red one,
    /// restores the symbol, waits another 3.5 s and flags free-spin entry. Green sets isSpeedMode
    /// to 2 and red sets it to 1.
    /// </summary>
    protected override IEnumerator HitEventScatter()
    {
        // Must run before the GetBonusModeType checks below, which read the mode set here.
        SetGameMode();
        BasePrizeManager.a.StopPrizeSymbol();
        BaseJackpotManager.a.StopJackpotSymbols();
        BaseSlotMachine.a.PlayScatterSymbols();

        yield return WaitOrSkip(scatterHitTime);
        BaseSlotMachine.a.StopSymbols();

        yield return null;

        Sound.PauseBg();
        yield return new WaitForSeconds(0.75f);
        ((PandaSymbols)BaseSlotMachine.a.reels[2].symbols[scatterPos]).HideScatter(false);

        // scatterPos is 1 to 4, so the animation index is 0 to 3.
        PandaFreeSpinManager.a.PlayBonusModeMain(scatterPos - 1);

        yield return new WaitForSeconds(3.5f);

        freeSpinBG[0].SetActive(false);
        if (PandaExtraManager.a.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
        {
            BaseSlotMachine.a.isSpeedMode = 2;
            freeSpinBG[1].SetActive(true);
        }
        else
        {
            BaseSlotMachine.a.isSpeedMode = 1;
            freeSpinBG[2].SetActive(true);
        }
        ((PandaSymbols)BaseSlotMachine.a.reels[2].symbols[scatterPos]).HideScatter(true);
        yield return new WaitForSeconds(3.5f);

        PandaFreeSpinManager.a.StopBonusModeAni(scatterPos - 1);

        IsEnterFreespin = true;
    }

    protected override IEnumerator OnFreeScatterHitEnter()
    {
        yield break;
    }
    /// <summary>
    /// Shows the free-spin total and swaps the free-spin background back to the base one halfway
    /// through PandaFreeExitTime. After the second half it plays the end sound and hides the total,
    /// then restarts the reel music 1 s later.
    /// </summary>
    IEnumerator StartFreeEnd()
    {
        PandaFreeSpinManager.a.BonusModeWinAmountOn();
        yield return new WaitForSeconds(PandaFreeExitTime / 2);
        freeSpinBG[0].SetActive(true);
        if (PandaExtraManager.a.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
        {
            freeSpinBG[1].SetActive(false);
        }
        else
        {
            freeSpinBG[2].SetActive(false);
        }
        yield return new WaitForSeconds(PandaFreeExitTime / 2);
        GameManager.SoundPlay(SOUND_BONUS_PAYOUTEND, false);

        PandaFreeSpinManager.a.BonusModeWinAmountOff();
        yield return new WaitForSeconds(1f);

        GameManager.SoundBg(SOUND_REEL_BG, true);
    }

    protected override IEnumerator OnFreeEnterEnter()
    {
        // Clears the free-spin win total before the base entry routine runs.
        m_FreespinWins = 0;

        GameManager.SoundBg(BaseSlotMachine.a.SOUND_BONUSREEL_BG, true);

        yield return base.OnFreeEnterEnter();
    }
    /// <summary>
    /// Order matters: HitEventInit always runs first, so expansions finish before prize, big-win
    /// and scatter events. Each entry pairs a condition, a routine and a coin-apply callback.
    /// </summary>
    public override void SetHitEvent()
    {
        NormalWinQueue.Add(new QueueEvent(() => { return true; }, new QueueEvent.EventRoutine(HitEventInit), null));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.a.IsPrize, new QueueEvent.EventRoutine(HitEventWin), ApplyCoinNormal));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.a.IsBigWin, new QueueEvent.EventRoutine(HitEventBigWin), ApplyCoinBigWin));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.a.IsPrizeScatter, new QueueEvent.EventRoutine(HitEventScatter), null));

        FreeWinQueue.Add(new QueueEvent(() => { return true; }, new QueueEvent.EventRoutine(HitEventInit), null));
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.a.IsPrize, new QueueEvent.EventRoutine(OnFreeWinPrizeEnter), ApplyCoinNormal));
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.a.IsBigWin, new QueueEvent.EventRoutine(HitEventBigWin), ApplyCoinBigWin));
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.a.IsPrizeScatter, new QueueEvent.EventRoutine(OnFreeScatterHitEnter), null));
    }
    /// <summary>
    /// In free spins it plays the wild expansion, then the bonus expansion, then, in DIRECT mode,
    /// the extra reels; in the base game only wilds expand. Each step waits so its animations
    /// finish before later queue events run.
    /// </summary>
    protected override IEnumerator HitEventInit()
    {
        if(IsFreeSpinMode)
        {
            bool IsBonus = false;
            if (PandaExpWildManager.a.ExistWildExp() > 0 || PandaExtraManager.a.ExistbonusExp() > 0)
            {
                if (PandaExpWildManager.a.ExistWildExp() > 0)
                {
                    GameManager.SoundPlay(SOUND_WILD_EXPAND, false);
                    PandaExpWildManager.a.ExpandWilds();
                }

                // With no prize, bonus reels expand without the big bamboo check.
                if (!BasePrizeManager.a.IsPrize())
                {
                    if (PandaExtraManager.a.ExistbonusExp() > 0)
                    {
                        GameManager.SoundPlay(SOUND_BONUS_EXPAND, false);
                        PandaExtraManager.a.Expandbonuss(false,0);
                    }
                    yield return new WaitForSeconds(1.6f);
                }
                else
                {
                    if (PandaExtraManager.a.ExistbonusExp() > 0)
                    {
                        // Set only when a prize exists; it makes ExpandExtra extend extra reels
                        // across the adjacent bonus reels.
                        IsBonus = true;
                        GameManager.SoundPlay(SOUND_BONUS_EXPAND, false);
                        // Big bamboo needs a run of at least three reels with value 1 that covers
                        // the middle reel; the second count call recomputes the same index and
                        // length.
                        if (PandaExtraManager.a.isExistBigBamboo())
                        {
                            PandaExtraManager.a.Expandbonuss(true, PandaExtraManager.a.GetCountBigBambooByBonus());
                            yield return new WaitForSeconds(3.8f + m_BigBambooDelay);
                        }
                        else
                            PandaExtraManager.a.Expandbonuss(false, 0);
                    }
                    yield return new WaitForSeconds(1.6f);
                }
            }
            if (PandaGameMode.instance.gameMode == PandaGameMode.EXTRA_BONUS_MODE.DIRECT)
            {
                // GetextraCount counts the reels with a positive extra entry and becomes the base
                // length passed to every expanded reel.
                PandaExtraManager.a.ExpandExtra(PandaExtraManager.a.GetextraCount(), IsBonus);
                if (!BasePrizeManager.a.IsPrize())
                {
                    yield return new WaitForSeconds(1.5f);
                }
                else
                {
                    yield return new WaitForSeconds(3.8f);
                }
            }

        }
        else
        {
            if (PandaExpWildManager.a.ExistWildExp() > 0)
            {
                GameManager.SoundPlay(SOUND_WILD_EXPAND, false);
                PandaExpWildManager.a.ExpandWilds();
                // Both branches wait 1.5 s.
                if (!BasePrizeManager.a.IsPrize())
                {
                    yield return new WaitForSeconds(1.5f);
                }
                else
                {
                    yield return new WaitForSeconds(1.5f);
                }  
            }
        }
    }
}
