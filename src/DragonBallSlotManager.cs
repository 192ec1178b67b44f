/*
 * Drives one slot game's state flow on top of BaseSlotManager. A spin start charges the bet only
 * outside free spins, when no respin is pending and not in bankrupt mode. It then starts the
 * reels, requests the result from the server, and waits for the callback before ending the spin.
 * The callback stores respin, overlay and jackpot data in DragonBallRespinManager and
 * DBJackpotManager, which later states read to decide symbol locking, music fades and hit events.
 * Scatter, respin and free-spin states lock or unlock reel symbols through DragonBallSlotMachine
 * while background music is paused, resumed, faded or ducked around them.
 */
using Slot7;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonBallSlotManager : BaseSlotManager<Slot7.SpinResponse>
{
    public TMPro.TextMeshPro JackpotText9;                  // 조커
    public TMPro.TextMeshPro JackpotText8;                  // 포춘
    public TMPro.TextMeshPro JackpotText7;                  // 보너스
    public TMPro.TextMeshPro JackpotText6;                  // 슈퍼
    public TMPro.TextMeshPro JackpotText5;                  // 미니

    /// <summary>
    /// Last values shown, in the order JackpotText5 to JackpotText9, so each new tween counts up
    /// from where the previous one ended; all zero at first, so the first update counts up from 0.
    /// </summary>
    long[] preJackpotValue = new long[5];

    [SerializeField]
    private GameObject m_RespinSign = null;

    public string SOUND_REEL_BG = "007_BGM_Reel_spin_1";
    public string SOUND_FREESPIN_POPUP = "007_SFX_popup_1";
    public string SOUND_FREESPIN_END = "007_SFX_bonus_outtro_1";

    private const string SOUND_POPUP_DOOR = "007_SFX_door_1";
    private const string SOUND_ENTERFREESPIN_SCATTER_3 = "007_SFX_bonus_intro_2";
    private const string SOUND_RESPIN = "007_SFX_respin_1";

    /// <summary>
    /// Seconds OnFreeEnterEnter waits after ScatterLock before turning scatter effects off.
    /// </summary>
    public float ScatterLockTime;

    public void ShowRespinSign()
    {
        // Runs as a coroutine so the caller is not blocked; the sign is hidden again after two
        // seconds.
        StartCoroutine(ShowRespin());
    }

    IEnumerator ShowRespin()
    {
        m_RespinSign.gameObject.SetActive(true);
        GameManager.SoundPlay(SOUND_RESPIN);
        yield return new WaitForSeconds(2);
        m_RespinSign.gameObject.SetActive(false);
    }

    protected override IEnumerator OnSpinStartEnter()
    {
        // Read before the new request, so it holds the respin count from the previous response;
        // above zero means this spin is a respin, which skips the bet charge and the free-spin
        // count decrement.
        int wasFreeSpin = DragonBallRespinManager.instance.Respin;                  // 이전 결과가 프리스핀인지 확인

        BaseSlotMachine.instance.startspin = true;
        
        if (IsFreeSpinMode)
        {
            BaseJackpotManager.instance.StopJackpotSymbols();
            BasePrizeManager.instance.StopPrizeSymbol();

            if (wasFreeSpin <= 0)
            {
                // Shows one less than the last response's free-spin count because this spin uses
                // one; a respin does not use a free spin, so the count is left alone.
                SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.instance.SpinResult.FreeSpin - 1);
            }
        }
        else
        {
            // Stopping by name only affects a coroutine started by name, as OnReadyEnter does with
            // StartCoroutine("ShowInactivityWarning").
            StopCoroutine("ShowInactivityWarning");
            HideInactivityWarning();

            if (wasFreeSpin <= 0)
            {
                if (!IsBankruptMode)
                {
                    UserInfoManager.Point.CoinOut(SlotBet.instance.TotalBet);                   // 최초 스핀때만 크래딧 감소               
                }
            }

            if (!IsBankruptMode)
            {
                WinCoin.instance.Clear();
            }
        }

        // Reset before the request so the wait loop below waits for this response rather than the
        // previous one.
        isCallback = false;

        BaseSlotUI.instance.OnSpinStart();
        BaseJackpotManager.instance.StopJackpotSymbols();
        BaseJackpotManager.instance.HideJackpotUI();
        BasePrizeManager.instance.StopPrizeSymbol();
        Profile.instance.UpdatePoint(-1);

        SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
        DebugUI.Clear();
        OnSpinStart();

        // The callback sets spinResponse, the reel stop targets, the prize list and the jackpot
        // first, and only then calls OnSpinRequestCallback, which reads the new result.
        NetworkManager.instance.Spin<Slot7.SpinResponse>
            (UserInfoManager.instance.CurrentSlotInfo.Uuid, SlotBet.instance.Bet, IsBankruptMode ? (int)EStateNormal.BANKRUPT : (int)EStateNormal.NORMAL, null, spinType,
            (jData) =>
            {
                spinResponse = jData;
                BaseSlotMachine.instance.SetTargetIndxes(spinResponse.ReelStop);
                BasePrizeManager.instance.CreatPrizeList(spinResponse);

                BaseJackpotManager.instance.SetJackpot();                

                if (IsFreeSpinMode)
                {
                    AddFreeWins();
                }

                isCallback = true;
                OnSpinRequestCallback();
            }, debug_StopIndexs);

        // The reels start at once without waiting for the server; the response time is counted in
        // processTime below.
        BaseSlotMachine.instance.SpinStart();

        yield return null;

        // Measures how long the response took; with spinDuration 2 and a response after 0.5s the
        // spin runs 1.5s longer, while a response after 3s ends the spin immediately.
        float processTime = 0f;
        while (!isCallback)
        {
            processTime += Time.deltaTime;
            yield return null;
        }

        if(!IsFreeSpinMode)
        {
            // The stop button is enabled stopButtonEnableTime after the spin began, minus the time
            // already spent waiting, and only if the reels are still running; in free spins it
            // stays STOP_DISABLED.
            gameObject.AddTween(new TweenDelay(stopButtonEnableTime - processTime).EndEvent(() =>
            {
                if (BaseSlotMachine.instance.IsRun)
                {
                    SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                }
            }));
        }

        if (processTime < spinDuration)
        {
            yield return new WaitForSeconds(spinDuration - processTime);
        }

        BaseSlotMachine.instance.SpinEnd();

        // This coroutine never finishes by itself; it yields every frame until it is stopped from
        // outside.
        while (true)
        {
            yield return null;
        }
    }

    public override void OnSpinRequestCallback()
    {
        // 리스핀 데이터 저장
        DragonBallRespinManager.instance.ClearData();
        // This respin count is what the next OnSpinStartEnter and OnSpinStart read to decide
        // charging and unlocking.
        DragonBallRespinManager.instance.SetRespin(BaseSlotManager.instance.SpinResult.Respin);
        DragonBallRespinManager.instance.SetOverlay(BaseSlotManager.instance.SpinResult.Overlay);

        // 잭팟 데이터 저장
        DBJackpotManager.instance.jackpotWin = BaseSlotManager.instance.SpinResult.JackpotWin;
        // FadeBGM reads the response's JackpotCount; a value of 3 or 4 makes it fade the music
        // regardless of reel or jackpot state.
        DBJackpotManager.instance.jackpotCount = BaseSlotManager.instance.SpinResult.JackpotCount;
    }

    /// <summary>
    /// 프로그레시브 잭팟 갱신
    /// </summary>
    /// <param name="bSpinResponse">결과값으로 왔을때는 이펙트를 주고 그 외는 이펙트를 주지않는다.</param>
    public override void UpdateOnProgressive(bool bSpinResponse = true)
    {
        // Returns before touching preJackpotValue, so the next call still starts from the old
        // values.
        if (SlotBet.instance == null) return;

        long longProgValue = BaseSlotManager.instance.SpinResult.Progressive;
        long longTotalBet = SlotBet.instance.TotalBet;
        // The code reads five entries from this array: index 0 goes to JackpotText5 and index 4 to
        // JackpotText9.
        long[] pot = UserInfoManager.instance.GetMultiPot(longTotalBet, longProgValue);

        // Killing the running tween first means the new tween starts from the stored previous
        // target, not from a value mid-count.
        JackpotText5.gameObject.KillTween();
        JackpotText5.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[0], pot[0], 2f));

        JackpotText6.gameObject.KillTween();
        JackpotText6.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[1], pot[1], 2f));

        JackpotText7.gameObject.KillTween();
        JackpotText7.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[2], pot[2], 2f));

        JackpotText8.gameObject.KillTween();
        JackpotText8.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[3], pot[3], 2f));

        JackpotText9.gameObject.KillTween();
        JackpotText9.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[4], pot[4], 2f));

        // Keeps this array as the start values for the next update.
        preJackpotValue = pot;
    }

    protected override void StateInit()
    {
        base.StateInit();

        BaseSlotMachine.instance.SOUND_BONUSREEL_BG = "007_BGM_bonus_1";
        BaseSlotMachine.instance.reelSoundDelay = ReelStopSoundDelaySeconds;
        IsScatterSound = true;

        FadeBGMdelaytime = 1.0f;
        GameManager.SoundBg(SOUND_REEL_BG);
        // The reel BGM is set but paused, so nothing plays until OnSpinStart resumes it.
        Sound.PauseBg();
    }

    // 리스핀용
    public override void OnSpinStart()
    {
        base.OnSpinStart();

        if (!IsFreeSpinMode)
        {
            Sound.PauseBg();
            Sound.ResumeBg();
            // Volume goes back to full because FadeBGM, scatter hits and the free-spin exit leave
            // it at or near zero.
            Sound.ChangeVolume(1f);
        }
        // Respin still holds the previous response's count here, so symbols locked for a respin
        // stay locked until no respins remain.
        if (DragonBallRespinManager.instance.Respin <= 0)
        {
            // 락 해제
            ((DragonBallSlotMachine)BaseSlotMachine.instance).RespinUnLock();
        }
    }

    public override void OnReelStopAll()
    {
        if (!IsFreeSpinMode)
        {
            StartCoroutine(FadeBGM());
        }

        // FREE_WIN is used in free spins so the win is handled by FreeWinQueue instead of
        // NormalWinQueue.
        OnChangeState(!IsFreeSpinMode ? GameState.WIN : GameState.FREE_WIN);
    }

    IEnumerator FadeBGM()
    {
        float volume = 1.0f;

        yield return new WaitForSeconds(0.4f);

        // With JackpotCount 3 or 4 the music fades to zero while the game stays in SLOT; otherwise
        // the fade stops as soon as the reels run again or a jackpot is active. With
        // FadeBGMdelaytime 1.0 the volume falls from 1 to 0 over about one second after the 0.4s
        // delay.
        if (BaseSlotManager.instance.SpinResult.JackpotCount == 3 || BaseSlotManager.instance.SpinResult.JackpotCount == 4)
        {
            while (volume > 0.0f && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
            {
                volume -= Time.deltaTime / FadeBGMdelaytime;

                Sound.ChangeVolume(volume);
                yield return null;
            }
        }
        else
        {
            while (!BaseSlotMachine.instance.IsRun && !BaseJackpotManager.instance.IsJackpot && volume > 0.0f && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
            {
                volume -= Time.deltaTime / FadeBGMdelaytime;

                Sound.ChangeVolume(volume);
                yield return null;
            }
        }

        // Pauses only if no new spin or jackpot started during the fade.
        if (!BaseSlotMachine.instance.IsRun && !BaseJackpotManager.instance.IsJackpot)
        {
            Sound.PauseBg();
        }
    }

    public override void OnReelDown(int index)
    {
        // Plays the notable-symbol effect of the reel that just stopped.
        BaseSlotMachine.instance.reels[index].PlayNotableSymbol();
    }

    public override void SetHitEvent()
    {
        // Each entry pairs a condition from BasePrizeManager with a hit coroutine and, for some, a
        // coin step; entries are added in the order prize, respin, jackpot, big win, scatter.
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsPrize, HitEventWin, ApplyCoinNormal));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsRespin, HitEventRespin));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsJackpot, HitEventJackpot, ApplyCoinJackpot));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsPrizeScatter, HitEventScatter));

        // The free queue uses OnFreeWinPrizeEnter for plain prizes and has no scatter entry.
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormal));
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsRespin, HitEventRespin));
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsJackpot, HitEventJackpot, ApplyCoinJackpot));
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
    }

    public override void OnEndFreeSpin()
    {
        base.OnEndFreeSpin();

        // 종료시 초기화
        DBFreeSpinManager.instance.BonusModeOff();

        // The respin lock is released at once; two seconds later the scatter lock is released and
        // the reels are restored, and the reel BGM is set at volume 0 until OnSpinStart raises it.
        StartCoroutine(StartFreeEnd());
    }

    IEnumerator StartFreeEnd()
    {
        // 락 해제
        ((DragonBallSlotMachine)BaseSlotMachine.instance).RespinUnLock();
        BaseJackpotManager.instance.HideJackpotUI();

        yield return new WaitForSeconds(2.0f);
        ((DragonBallSlotMachine)BaseSlotMachine.instance).ScatterUnLock();

        // 프리에서 복귀시 스핀 되돌리기
        ((DragonBallSlotMachine)BaseSlotMachine.instance).ReelInitDisplaySymbolsBonus(true);

        // 배경 음원을 변경해준다
        GameManager.SoundBg(SOUND_REEL_BG);

        Sound.ChangeVolume(0f);
    }

    protected override IEnumerator OnReadyEnter()
    {
        if (IsBankruptMode)
        {
            // Bankrupt mode ends once its remaining count reaches zero, but only outside free
            // spins.
            if (SpinResult.BankruptRemainingCount <= 0)
            {
                if (!IsFreeSpinMode)
                {
                    OnEndBankrupt();
                }
            }
        }

        UpdateOnProgressive();

        Profile.instance.UpdatePoint(-1);

        UserInfoManager.Point.ApplyNewCoin(0);

        if (IsFreeSpinMode)
        {            
            // FreeSpin comes from the last response; while it is above zero the next spin starts
            // without input, and at zero the state moves to FREE_EXIT.
            if (BaseSlotManager.instance.SpinResult.FreeSpin > 0)
            {
                // free spin
                OnChangeState(GameState.SPIN_START);
            }
            else
            {
                // free spin end
                OnChangeState(GameState.FREE_EXIT);
            }
        }
        else
        {
            SpinButton.instance.SetState(SpinButtonState.START_ENABLED);

            // The next spin request goes out with type 0.
            spinType = 0;

            // If the UI is not idle the coroutine ends here and the game waits in Ready for the
            // player.
            if(!BaseSlotUI.instance.OnStateNone())
            {
                yield break;
            }

            if (BaseSlotUI.instance.autoSpin == true)
            {
                BasePrizeManager.instance.StopPrizeSymbol();
                yield return new WaitForSeconds(autoSpinTime);
                BaseSlotManager.instance.OnSpinButton();
            }
            else if (IsBankruptMode)
            {
                BasePrizeManager.instance.StopPrizeSymbol();
                yield return new WaitForSeconds(BankrutpAutoSpinTime);
                // Shows the remaining bankrupt spins minus the one about to start; a count of 3
                // shows 2.
                SpinButton.instance.UpdateBankruptInfo(SpinResult.BankruptRemainingCount - 1);
                BaseSlotManager.instance.OnSpinButton();
            }
            else
            {
                // Started by name so that OnSpinStartEnter can stop it with StopCoroutine.
                StartCoroutine("ShowInactivityWarning");
            }
        } 
    }

    protected override IEnumerator HitEventScatter()
    {
        // 스캐터 당첨시 락 해제 및 사운드 덕킹
        ((DragonBallSlotMachine)BaseSlotMachine.instance).RespinUnLock();

        BasePrizeManager.instance.StopPrizeSymbol();              // prize 이펙트 끄기
        BaseJackpotManager.instance.HideJackpotUI();              // 잭팟 이펙트 끄기
        BaseJackpotManager.instance.StopJackpotSymbols();         // 잭팟 고유이펙트 끄기
        BasePrizeManager.instance.WallSwitch(true);

        Sound.ChangeVolume(0f);                        // 사운드 덕킹

        BaseSlotMachine.instance.PlayScatterSymbols();  //  scatter 심볼 실행
        // Waits twice winPrizeTime so the scatter effect can play before it is stopped.
        yield return new WaitForSeconds(winPrizeTime * 2f);            // 이펙트까지 재생시간

        BasePrizeManager.instance.WallSwitch(false);

        BaseSlotMachine.instance.StopSymbols();         // Scatter 이펙트 끄기
        // Set only after the scatter effects are stopped.
        IsEnterFreespin = true;

        yield break;
    }

    protected override IEnumerator OnFreeEnterEnter()
    {
        // 지급된 보상 누적 금액 초기화
        m_FreespinWins = 0;

        // Steps run in order: one second, bonus reel display, scatterHitTime minus one second,
        // scatter lock with sound, ScatterLockTime, then effects off and bonus BGM.
        IsFreeSpinMode = true;

        // Uses the free-spin count from the response that triggered the feature.
        DBFreeSpinManager.instance.SetFreeSpins(BaseSlotManager.instance.SpinResult.FreeSpin);
        StartCoroutine(soundPopupDoor());
        DBFreeSpinManager.instance.BonusModeOn();

        yield return WaitOrSkip(1.0f);
        ((DragonBallSlotMachine)BaseSlotMachine.instance).ReelInitDisplaySymbolsBonus(false);
        yield return WaitOrSkip(scatterHitTime - 1.0f);
        ((DragonBallSlotMachine)BaseSlotMachine.instance).ScatterLock();
        GameManager.SoundPlay(SOUND_ENTERFREESPIN_SCATTER_3);                                   // 사운드

        yield return new WaitForSeconds(ScatterLockTime);
        BaseSlotMachine.instance.StopSymbols(); // Scatter 이펙트 끄기

        GameManager.SoundBg(BaseSlotMachine.instance.SOUND_BONUSREEL_BG);
        SpinButton.instance.SetMode(SpinButtonMode.FREE_SPIN);

        // 이전 승리금액 정리
        WinCoin.instance.Clear();
        BaseJackpotManager.instance.StopJackpotSymbols(); // 잭팟 당첨을 끄기
        BasePrizeManager.instance.StopPrizeSymbol();      // 일반 당첨을 끄기

        // Speed mode 1 selects strip set 1; any other value selects set 2.
        if (BaseSlotMachine.instance.isSpeedMode == 1)
        {
            BaseSlotMachine.instance.ChangeReelStrips(false, 1);
        }
        else
        {
            BaseSlotMachine.instance.ChangeReelStrips(false, 2);
        }

        OnEnterFreeSpin();

        // Shows the full count here, and each later free spin start shows one less.
        SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.instance.SpinResult.FreeSpin);    // free spin count 갱신

        yield return new WaitForSeconds(freeEnterTime);
        OnChangeState(GameState.SPIN_START);
    }

    IEnumerator soundPopupDoor()
    {
        yield return new WaitForSeconds(0.5f);
        GameManager.SoundPlay(SOUND_POPUP_DOOR);
    }

    protected override IEnumerator HitEventRespin()
    {
        // Prize effects are stopped before the respin lock is shown on the symbols.
        BasePrizeManager.instance.StopPrizeSymbol();
        ((DragonBallSlotMachine)BaseSlotMachine.instance).RespinLock();

        ShowRespinSign();

        // Set by the level-up callback; the loop below holds the respin until that callback has
        // run.
        bool bNext = false;

        GameManager.instance.CheckLevelUp(BasePrizeManager.instance.IsPrizeScatter(), () =>
        {
            // Get exp
            bNext = true;
            Profile.instance.UpdateExp(false);
        });

        while (!bNext)
        {
            yield return null;
        }

        Profile.instance.UpdatePoint(-1);

        yield return new WaitForSeconds(2.0f);

        // Goes straight back to SPIN_START, so the respin runs without player input and
        // OnSpinStartEnter skips the bet charge.
        OnChangeState(GameState.SPIN_START);

        yield return null;
    }

    protected override IEnumerator OnFreeWinPrizeEnter()
    {
        // Plays the prize effect for a win during free spins; freeWinPrizeTime sets how long this
        // step waits.
        BasePrizeManager.instance.PlayPrizeSymbol();                                // prize 이펙트 재생
        yield return WaitOrSkip(freeWinPrizeTime);                                  // 이펙트까지 재생시간
    }

    protected override IEnumerator HitEventWin()
    {
        // Plays the prize effect for a normal win; winPrizeTime sets how long this step waits.
        BasePrizeManager.instance.PlayPrizeSymbol();                                // prize 이펙트 재생
        yield return WaitOrSkip(winPrizeTime);                                      // 이펙트까지 재생시간
    }

    protected override IEnumerator HitEventJackpot()
    {
        // Plain prize effects are turned off first so they do not overlap the jackpot effects and
        // UI.
        BasePrizeManager.instance.StopPrizeSymbol();              // prize 이펙트 끄기
        BasePrizeManager.instance.WallSwitch(true);
        BaseJackpotManager.instance.PlayJackpotSymbols();         // 잭팟 당첨을 실행
        BaseJackpotManager.instance.ShowJackpotUI();              // UI 활성화

        yield return WaitOrSkip(jackpotTime);                     // 이펙트까지 재생시간
    }
}
