/*
 * Drives one slot machine's spin cycle on top of BaseSlotManager. It charges the bet, sends the
 * spin request and keeps the reels turning for at least spinDuration. It also passes the stop
 * positions, prize list and wild overlay to the shared machine and prize managers. Once the reels
 * land, the win queues set up in SetHitEvent play the overlay multiplier, normal win, big win and
 * scatter effects. A scatter hit opens a selection popup and waits on the public Selected flag
 * before free spins begin. When free spins end, a result popup is shown and the base BGM is
 * restored.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CutieCatSlotManager : BaseSlotManager<Slot9.SpinResponse>
{
    // 사운드
    const string SOUND_SHOW_POPUP_IN = "009_FX_09_bonus_wood_shield_wood";
    const string SOUND_REEL_BG = "009_BGM_09_1";
    const string SOUND_WILD = "009_FX_09_wild";
    const string SOUND_BONUSRESULT_POPUP = "009_FX_09_bonus_wood_shield_wood";
    const string SOUND_BONUSRESULT_POPUP_IN = "009_FX_09_bonus_wood_shield_2";
    const string SOUND_BONUSRESULT_POPUP_END = "009_FX_09_bonus_wood_up";

    /// <summary>
    /// These public fields are serialized by Unity, so values set in the inspector replace the
    /// defaults written here.
    /// </summary>
    public string SOUND_POPUP_SELECT = "009_FX_09_bonus_pick";
    public string SOUND_POPUP_SELECT_END = "009_FX_09_bonus_wood_up";
    public string SOUND_SHOW_POPUP = "009_FX_09_bonus_wood_shield_bgm";
    /// <summary>
    /// Seconds that ShowMultiple waits per step; on a big win it waits twice, so the default gives
    /// 2 × 1.5 = 3 s.
    /// </summary>
    public float ShowMultiTime = 1.5f;

    #region [스캐터히트 보너스결과 팝업]
    /// <summary>
    /// Counts the consecutive reels, starting at reel 1, that showed symbol index 200 in the
    /// current spin; it is shared across OnReelDown calls and reset when reel 0 stops.
    /// </summary>
    int ScatterCounter = 0;
    /// <summary>
    /// Cleared when the scatter popup opens; HitEventScatter blocks until other code sets it to
    /// true.
    /// </summary>
    public bool Selected = false;
    /// <summary>
    /// Runs the base setup first, then points the machine at this slot's bonus BGM and reel-stop
    /// delay, turns off the mutable BGM and scatter sound flags, and starts the reel BGM looping.
    /// </summary>
    protected override void StateInit()
    {
        base.StateInit();
        Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG = "009_BGM_09_2";
        Singleton<BaseSlotMachine>.a.reelSoundDelay = this.ReelStopSoundDelaySeconds;
        IsMutableBGM = false;
        IsScatterSound = false;
        GameManager.SoundBg(SOUND_REEL_BG, true);
    }

    /// <summary>
    /// Fills the normal and free-spin win queues with four entries each, in the same condition
    /// order: wild overlay, prize, big win, scatter. Each entry pairs a condition, a coroutine and
    /// an optional coin-apply action; the free queue uses OnFreeWinPrizeEnter and
    /// OnFreeScatterHitEnter for the prize and scatter steps.
    /// </summary>
    public override void SetHitEvent()
    {
        //Normal 당첨스텝
        this.NormalWinQueue.Add(new BaseSlotManager.QueueEvent
            (
             (Singleton<BasePrizeManager>.a as CutieCatPrizeManager).HasOverlay,
             ShowMultiple, null
            ));
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent
            (
                Singleton<BasePrizeManager>.a.IsPrize,
                HitEventWin, ApplyCoinNormal
            ));
        this.NormalWinQueue.Add(new BaseSlotManager.QueueEvent
            (
                Singleton<BasePrizeManager>.a.IsBigWin,
                HitEventBigWin, ApplyCoinBigWin
            ));
        this.NormalWinQueue.Add(new BaseSlotManager.QueueEvent
            (
            Singleton<BasePrizeManager>.a.IsPrizeScatter,
                HitEventScatter, null
            ));

        FreeWinQueue.Add(new BaseSlotManager.QueueEvent
            (
             (Singleton<BasePrizeManager>.a as CutieCatPrizeManager).HasOverlay,
            ShowMultiple, null
            ));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent
            (
            Singleton<BasePrizeManager>.a.IsPrize,
                OnFreeWinPrizeEnter, ApplyCoinNormal
            ));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent
            (
                Singleton<BasePrizeManager>.a.IsBigWin,
                HitEventBigWin, ApplyCoinBigWin
            ));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent
            (
            Singleton<BasePrizeManager>.a.IsPrizeScatter,
                OnFreeScatterHitEnter, null
            ));

    }

    /// <summary>
    /// Starts the prize symbol animation and holds it; in auto-spin the wait runs twice, so the
    /// hold can last 2 × winPrizeTime instead of one.
    /// </summary>
    protected override IEnumerator HitEventWin()
    {
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();
        if (BaseSlotUI.a.autoSpin)
        {
            yield return WaitOrSkip(this.winPrizeTime);
        }
        yield return WaitOrSkip(this.winPrizeTime);
    }

    /// <summary>
    /// Plays the wild sound and the multiplier animation, waits ShowMultiTime (twice on a big win),
    /// then leaves the multiplier in its active state through ActiveMulti.
    /// </summary>
    IEnumerator ShowMultiple()
    {
        GameManager.SoundPlay(SOUND_WILD, false);
        (Singleton<BasePrizeManager>.a as CutieCatPrizeManager).PlayMulti();
        yield return WaitOrSkip(ShowMultiTime);
        if (Singleton<BasePrizeManager>.a.IsBigWin())
        {
            yield return WaitOrSkip(ShowMultiTime);
        }
        (Singleton<BasePrizeManager>.a as CutieCatPrizeManager).ActiveMulti();
    }
    /// <summary>
    /// Called once per stopped reel with that reel's index; plays the notable-symbol animation on
    /// reels 1, 2 and 3 only, and only while every earlier reel from reel 1 onward has shown symbol
    /// index 200.
    /// </summary>
    public override void OnReelDown(int index)
    {

        bool scatterScreen = false;
        // Checks rows 1 to 3 of the stopped reel only; row 0 is never examined.
        for (int i = 1; i < 4; i++)
        {
            if (Singleton<BaseSlotMachine>.a.reels[index].symbols[i].GetCurrentIndex() == 200)
            {
                scatterScreen = true;
            }
        }
        // Reel 0 starts each spin's chain, so the counter is reset here.
        if (index == 0) {
            ScatterCounter = 0;
        }
        // Example: reels 1 and 2 show index 200 and reel 3 does not; the counter goes 0, 1, 2,
        // reels 1 and 2 animate and reel 3 stays still. If reel 1 lacks it, the counter stays 0
        // and no later reel animates.
        if (ScatterCounter == 0 && index == 1 && scatterScreen == true)
        {
            Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
            ScatterCounter++;

        }
        if (ScatterCounter == 1 && index == 2 && scatterScreen == true)
        {
            Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
            ScatterCounter++;
        }
        // Nothing reads the counter after reel 3, so it is not raised here.
        if (index == 3 && ScatterCounter == 2 && scatterScreen == true)
        {
            Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
        }
    }

    /// <summary>
    /// Runs inside the spin reply handler after isCallback is set, copying the reply's wild overlay
    /// to the prize manager so HasOverlay sees this spin's data.
    /// </summary>
    public override void OnSpinRequestCallback()
    {
        (Singleton<BasePrizeManager>.a as CutieCatPrizeManager).WildOverlay = SpinResult.Overlay;
    }
    /// <summary>
    /// Prepares the UI and the bet, sends the spin request and starts the reels. It keeps them
    /// spinning until the server reply has arrived and spinDuration has passed, then calls SpinEnd.
    /// </summary>
    protected override IEnumerator OnSpinStartEnter() //메인게임에서 스핀버튼을 누르면 들어가는 함수
    {
        Singleton<BaseSlotMachine>.a.startspin = true;
        // Free spins take no bet; the spin button is given FreeSpin - 1.
        if (this.IsFreeSpinMode)
        {
            Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
            Singleton<BasePrizeManager>.a.StopPrizeSymbol();
            SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.a.SpinResult.FreeSpin - 1);
        }
        else
        {
            StopCoroutine("ShowInactivityWarning");
            this.HideInactivityWarning();
            // Bankrupt mode takes no coins; otherwise the total bet is deducted and the win
            // display cleared before the request is sent.
            if (!this.IsBankruptMode)
            {
                UserInfoManager.Point.CoinOut(SlotBet.instance.TotalBet);
                WinCoin.instance.Clear();
            }
        }

        // Reset before the request so the wait loop below cannot see a previous spin's reply.
        isCallback = false;
        BaseSlotUI.a.OnSpinStart();
        Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
        Singleton<BaseJackpotManager>.a.HideJackpotUI();
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Profile.instance.UpdatePoint(-1);
        SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
        DebugUI.Clear();
        OnSpinStart();
        // The bankrupt flag is sent as 1 or 0. The reply handler stores the response, sets the
        // reel targets and builds the prize list and jackpot. In free mode it adds free wins, and
        // only then raises isCallback.
        NetworkManager.instance.Spin<Slot9.SpinResponse>(UserInfoManager.instance.CurrentSlotInfo.Uuid, SlotBet.instance.Bet,
            (!IsBankruptMode) ? 0 : 1, null, spinType,
            (jData) =>
            {
                this.spinResponse = jData;
                Singleton<BaseSlotMachine>.a.SetTargetIndxes(spinResponse.ReelStop);
                Singleton<BasePrizeManager>.a.CreatPrizeList(spinResponse);
                Singleton<BaseJackpotManager>.a.SetJackpot();
                if (IsFreeSpinMode)
                {
                    AddFreeWins();
                }
                isCallback = true;
                OnSpinRequestCallback();
            },
            debug_StopIndexs
        );
        // Reels start right after the request is sent, without waiting for the reply.
        Singleton<BaseSlotMachine>.a.SpinStart();
        yield return null;
        float processTime = 0;
        // processTime counts the time spent waiting for the reply. While the machine's
        // scattercount is 3, it grows at 0.8 of real time, so 1 s of waiting counts as 0.8 s.
        while (!isCallback)
        {
            if (Singleton<BaseSlotMachine>.a.scattercount != 3)
                processTime += Time.deltaTime;
            else
                processTime += Time.deltaTime * 0.8f;
            yield return null;
        }

        if (IsFreeSpinMode == false)
        {
            // The stop button becomes usable stopButtonEnableTime after the spin began, minus the
            // time already spent, and only if the reels are still running by then. Free spins skip
            // this.
            gameObject.AddTween(
                new TweenDelay(stopButtonEnableTime - processTime).EndEvent(() =>
                {
                    if (Singleton<BaseSlotMachine>.a.IsRun)
                        SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                })
            );
        }
        // Example: with spinDuration 2 and processTime 0.5, the reels spin 1.5 s more; if the
        // reply took longer than spinDuration, SpinEnd follows at once.
        if (processTime < this.spinDuration)
        {
            yield return new WaitForSeconds(this.spinDuration - processTime);
        }

        Singleton<BaseSlotMachine>.a.SpinEnd();
    }
    /// <summary>
    /// Highlights the scatter symbols, then opens the bonus popup with its sounds and bonus reel
    /// display. It waits for the choice, then sets the free-spin count from the popup and enters
    /// free-spin mode.
    /// </summary>
    protected override IEnumerator HitEventScatter()
    {
        // Must be cleared before the popup opens; otherwise a previous choice would pass the wait
        // below at once.
        Selected = false;
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
        Singleton<BasePrizeManager>.a.WallSwitch(true);
        Singleton<BaseSlotMachine>.a.PlayScatterSymbols();

        yield return WaitOrSkip(this.scatterHitTime);
        Singleton<BasePrizeManager>.a.WallSwitch(false);
        Singleton<BaseSlotMachine>.a.StopSymbols();

        yield return new WaitForSeconds(1.5f);
        // FadeBGM runs alongside while the popup sounds start, so the base BGM fades out under
        // them.
        this.StartCoroutine(FadeBGM());
        GameManager.SoundPlay(SOUND_SHOW_POPUP_IN, false);
        GameManager.SoundPlay(SOUND_SHOW_POPUP, true);
        Singleton<CutieCatPopupManager>.a.ShowOpenPopup(CutieCatPopupManager.PopupType.POPUP_Open);
        //창 나타남
        yield return new WaitForSeconds(1.5f);

        (Singleton<BaseSlotMachine>.a as CutieCatSlotMachine).ReelInitDisplaySymbolsBonus(true);

        // Nothing in this coroutine sets Selected, so it waits for as long as other code takes to
        // set it.
        yield return new WaitUntil(() => Selected);
        GameManager.SoundBg(Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG, true);
        // The free-spin count comes from the popup choice and overwrites the value in the spin
        // result.
        BaseSlotManager.a.SpinResult.FreeSpin = Singleton<CutieCatPopupManager>.a.GetFreeSpins();
        IsEnterFreespin = true;
        yield break;
    }

    /// <summary>
    /// Runs the base end-of-free-spin logic, then fades the bonus BGM and plays the result popup
    /// sequence at the same time.
    /// </summary>
    public override void OnEndFreeSpin()
    {
        base.OnEndFreeSpin();
        this.StartCoroutine(FadeBGM());
        this.StartCoroutine(StartFreeEnd());
    }
    /// <summary>
    /// The base BGM resumes after 0.1 + 1 + (freeExitTime - 3) + 0.1 s; with freeExitTime 5 that is
    /// 3.2 s.
    /// </summary>
    IEnumerator StartFreeEnd()
    {
        yield return new WaitForSeconds(.1f);
        GameManager.SoundPlay(SOUND_BONUSRESULT_POPUP, false);
        Singleton<CutieCatPopupManager>.a.ShowResult(true);
        // 사운드 팝업 들어오는 사운드
        GameManager.SoundPlay(SOUND_BONUSRESULT_POPUP_IN, false);
        yield return new WaitForSeconds(1f);

        (Singleton<BaseSlotMachine>.a as CutieCatSlotMachine).ReelInitDisplaySymbolsBonus(false);

        // The result popup stays up for freeExitTime minus 3 seconds after the reels return to
        // their normal display.
        yield return new WaitForSeconds(this.freeExitTime - 3);
        // 사운드 팝업 나가는 사운드
        GameManager.SoundPlay(SOUND_BONUSRESULT_POPUP_END, false);
        Singleton<CutieCatPopupManager>.a.ShowResult(false);

        yield return new WaitForSeconds(.1f);
        GameManager.SoundBg(SOUND_REEL_BG, true);
    }
    /// <summary>
    /// Lowers the volume by deltaTime / FadeBGMdelaytime each frame, so starting from 1 it reaches
    /// 0 after FadeBGMdelaytime seconds. The fade stops early if the reels spin, a jackpot plays or
    /// the game leaves the SLOT state. PauseBg runs however the loop ends.
    /// </summary>
    IEnumerator FadeBGM()
    {
        float volume = 1f;
        yield return new WaitForSeconds(0.2f);
        while (!Singleton<BaseSlotMachine>.a.IsRun && volume > 0 && !Singleton<BaseJackpotManager>.a.IsJackpot && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
        {
            volume -= Time.deltaTime / FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }
        Sound.PauseBg();
    }
    #endregion
}
