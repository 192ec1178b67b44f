/*
 * Runs the spin and win flow for this game on top of BaseSlotManager. It starts a spin, waits for
 * the server response, and then passes the result through ordered event queues for normal spins
 * and free spins. The result's FullMoonQueueRemaingCount and ShowFullMoon fields, compared against
 * LastFullmoonStack and isFullmoonMode, decide when the stack display updates and when full moon
 * mode starts or ends. Several coroutines hand control to other managers and then wait until
 * ShowHotmodeEnd, ShowHotmodeEndEnd, EndRoulette or EndShowResult is set true from outside.
 * Background music fades out and changes around each mode switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FortuneFullmoonBridgeSlotManager : BaseSlotManager<Slot22.SpinResponse> {
    [Header("FortuneFullmoonBridge Sound Effect")]
    public float ScatterSoundDelay = .3f;
    public string SOUND_REEL_BG = "022_bgm_1.mp3";
    public string SOUND_FULLMOONSYMBOL = "022_fx_fullmoon.mp3";
    public string SOUND_FULLMOONSYMBOL_HIT = "022_fx_fullmoon_hit.mp3";

    public string SOUND_WILDSTACKREEL = "022_fx_reel_1.mp3";

    public string SOUND_ROULETTE_REEL = "022_fx_roulette_1.mp3";
    public string SOUND_ROULETTE_REEL_INTRO = "022_fx_roulette_4_0.mp3";
    public string SOUND_ROULETTE_REEL_SYMBOL = "022_fx_roulette_4_";
    public string SOUND_ROULETTE_REEL_SYMBOL_HIT = "022_fx_roulette_4.mp3";
    public string SOUND_ROULETTE_REEL_HIT = "022_fx_roulette_2.mp3";
    public string SOUND_ROULETTE_REEL_HITFIRE = "022_fx_roulette_3.mp3";

    private const string SOUND_FULLMOON_POPUP_IN = "022_fx_popup_1.mp3";
    public string SOUND_ROULETTE_IN_POPUP = "022_fx_popup_7.mp3";
    public string SOUND_ROULETTE_1_POPUP = "022_fx_popup_1.mp3";
    public string SOUND_ROULETTE_RESULT_POPUP = "022_fx_popup_2.mp3";
    public string SOUND_ROULETTE_FULLMOON_IN_POPUP = "022_fx_popup_8.mp3";
    public string SOUND_ROULETTE_FULLMOON_1_POPUP = "022_fx_popup_3.mp3";
    public string SOUND_ROULETTE_FULLMOON_RESULT1_POPUP = "022_fx_popup_4.mp3";
    public string SOUND_ROULETTE_FULLMOON_2_POPUP = "022_fx_popup_3.mp3";
    public string SOUND_FULLMOONBONUS_ADDRESULTPOPUP = "022_fx_popup_4.mp3";
    public string SOUND_FULLMOONBONUS_ADDPOPUP1 = "022_fx_popup_6_1.mp3";
    public string SOUND_FULLMOONBONUS_ADDPOPUP2 = "022_fx_popup_6_2.mp3";
    private const string SOUND_FREESPIN_RESULT_POPUP = "022_fx_popup_9.mp3";
    public string SOUND_POPUP_BUTTON = "022_fx_button.mp3";

    public string SOUND_FULLMOONSREEL_BG = "022_bgm_2.mp3";
    public string SOUND_FULLMOONSTACK_IN = "022_fx_stack_1.mp3";
    public string SOUND_FULLMOONSTACK_UPDATE = "022_fx_stack_2.mp3";

    public string SOUND_ROULETTE_BG = "022_bgm_4.mp3";
    public string SOUND_FULLMOON_END = "022_fx_fullmoon_end.mp3";

    /// <summary>
    /// Seconds that OnFreeWinMulti waits after a multiplier hit that is not a big win; big wins
    /// wait 0.7 instead.
    /// </summary>
    public float MultiHitTimer = 1.34f;
    /// <summary>
    /// Seconds that HitHotModeSymbol keeps the prize action playing before it stops it.
    /// </summary>
    public float HotModePrizeTimer = 4f;

	public bool isFullmoonMode = false;
    /// <summary>
    /// Counts how far the reel 0, 2, 4 chain has reached with index 200 showing; it is reset each
    /// time reel 0 lands.
    /// </summary>
    private int ScatterCounter = 0;

    /// <summary>
    /// The stack count currently shown. It is compared with the result's count to decide whether
    /// the stack display needs an update.
    /// </summary>
    private int LastFullmoonStack = 0;

    /// <summary>
    /// Cleared by DoFullmoonMode and EndFullmoonMode, which then wait until it is set true from
    /// outside.
    /// </summary>
    public bool ShowHotmodeEnd = false;
    public bool ShowHotmodeEndEnd = false;

    /// <summary>
    /// Each flag is cleared by the coroutine that waits on it and set true from outside to release
    /// that coroutine.
    /// </summary>
    public bool EndRoulette = false;
    public bool EndShowResult = false;

    protected override void StateInit() {
        base.StateInit();

        // Copies the stop sound delay to the machine before the background music starts.
        Singleton<BaseSlotMachine>.a.reelSoundDelay = ReelStopSoundDelaySeconds;

        FadeBGMdelaytime = 0.7f;
        IsMutableBGM = false;
        IsScatterSound = false;
        
        GameManager.SoundBg(SOUND_REEL_BG);
    }

    protected override IEnumerator OnSpinStartEnter() {
        Singleton<BaseSlotMachine>.a.startspin = true;
        // A free spin charges nothing and shows one fewer remaining spin. A paid spin takes the
        // total bet, except in bankrupt mode.
        if (IsFreeSpinMode) {
            Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
            Singleton<BasePrizeManager>.a.StopPrizeSymbol();
            SpinButton.instance.UpdateInSlotInfo(SpinResult.FreeSpin - 1);
        } else { 
            StopCoroutine("ShowInactivityWarning");
            HideInactivityWarning();
            if (!IsBankruptMode) {
                UserInfoManager.Point.CoinOut(SlotBet.instance.TotalBet);
                WinCoin.instance.Clear();
            }
        }

        isCallback = false;
        BaseSlotUI.a.OnSpinStart();

        Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
        Singleton<BaseJackpotManager>.a.HideJackpotUI();
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();

        Profile.instance.UpdatePoint(-1);

        SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);

		DebugUI.Clear();
        OnSpinStart();

        // The callback stores the response, sets the stop targets, prizes and jackpot, and then
        // sets isCallback, which the loop below waits on.
        NetworkManager.instance.Spin<Slot22.SpinResponse>(UserInfoManager.instance.CurrentSlotInfo.Uuid, SlotBet.instance.Bet, (IsBankruptMode == true ? 1 : 0), null,
                                     spinType, (jData) => {
            spinResponse = jData;
            Singleton<BaseSlotMachine>.a.SetTargetIndxes(spinResponse.ReelStop);
            Singleton<BasePrizeManager>.a.CreatPrizeList(spinResponse);
            Singleton<BaseJackpotManager>.a.SetJackpot();

            if (IsFreeSpinMode) {
                AddFreeWins();
            }

            isCallback = true;
            OnSpinRequestCallback();
        }, debug_StopIndexs);

        // The reels start spinning right away, before the response arrives.
        Singleton<BaseSlotMachine>.a.SpinStart();

        yield return null;

        // processTime measures the server wait so the delays below can subtract it. For example,
        // spinDuration 1.0 with a 0.3 s response leaves 0.7 s more spinning.
        float processTime = 0;
        while (!isCallback) {
            processTime += Time.deltaTime;
            yield return null;
        }

        if (!IsFreeSpinMode && !IsBankruptMode) {
            // The stop button turns on stopButtonEnableTime after the request, but only if the
            // last reel has not already stopped.
            gameObject.AddTween(new TweenDelay(stopButtonEnableTime - processTime)
                        .EndEvent(() => {
                            if (!Singleton<BaseSlotMachine>.a.IsLastReelStop) {
                                SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                            }
                        }));
        }

        if (processTime < spinDuration) {
            yield return new WaitForSeconds(spinDuration - processTime);
        }

        Singleton<BaseSlotMachine>.a.SpinEnd();
    }

	public override void OnSpinStart() {
		Singleton<FortuneFullmoonBridgeMultiTextManager>.a.StopHit();
        Singleton<FortuneFullmoonBridgeStackReelManager>.a.ClearWildArray();
    }

	public override void OnSpinRequestCallback() {
        // In full moon mode the remaining count drops by one on every spin. Outside that mode it
        // drops only on paid spins, and only while it is above zero.
        if (isFullmoonMode) {
            SpinResult.FullMoonQueueRemaingCount -= 1;
        } else {
            if (!isFullmoonMode && !IsFreeSpinMode && SpinResult.FullMoonQueueRemaingCount > 0) {
                SpinResult.FullMoonQueueRemaingCount -= 1;
            }
        }

        Singleton<FortuneFullmoonBridgeStackReelManager>.a.ClearWildArray();
        Singleton<FortuneFullmoonBridgeStackReelManager>.a.SetWildArray(SpinResult.StackReel);

        // Roulette stop positions are set only when three or more scatters land.
        if (SpinResult.ScatterCount >= 3) {
            Singleton<FortuneFullmoonBridgeRouletteManager>.a.SetStopIndex(SpinResult.BonusMultiplierList);
    	}
    }

    public override void OnReelDown(int index) {
        bool ExistWild = false;
        bool ExistHotSymbol = false;

        // Rows 1 to 4 are checked in free spins and rows 2 to 4 otherwise.
        int startidx = 1;
        if (IsFreeSpinMode == false) startidx = 2;

        for (int i = startidx; i < 5; i++) {
            if (Singleton<BaseSlotMachine>.a.reels[index].symbols[i].GetCurrentIndex() == 200) {
                ExistWild = true;
            }

            if (Singleton<BaseSlotMachine>.a.reels[index].symbols[i].GetCurrentIndex() == 201) {
                ExistHotSymbol = true;
            }
        }

        // Reel 0 restarts the chain, so the notable action plays only while index 200 keeps
        // showing on reel 0, then reel 2, then reel 4. A miss on reel 2 keeps reel 4 from playing.
        if (index == 0) {
            ScatterCounter = 0;
        }

        if (ScatterCounter == 0 && index == 0) {
            if (ExistWild) {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                ScatterCounter++;
            }
        }

        if (ScatterCounter == 1 && index == 2) {
            if (ExistWild) {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                ScatterCounter++;
            }
        }

        if (index == 4 && ScatterCounter == 2) {
            if (ExistWild) {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
            }
        }

        // Index 201 on reel 2 triggers the notable action on that reel's inner rows.
        if (index == 2) {
            if (ExistHotSymbol) {
                ((FortuneFullmoonBridgeSlotMachine)Singleton<BaseSlotMachine>.a).HotModeSymbolAction();
            }
        }
    }

    public override void SetHitEvent() {
		// The queue order sets the order of events after a spin: prize, big win, full moon symbol,
		// stack count change, entering full moon mode, leaving it, then scatter. The free spin
		// queue has no mode entry or exit.
		NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, HitEventWin, ApplyCoinNormal));
		NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        NormalWinQueue.Add(new QueueEvent(HitFullmoonSymbol, HitHotModeSymbol));
		NormalWinQueue.Add(new QueueEvent(ChangeStackCount, DoChangeStackCount));
		NormalWinQueue.Add(new QueueEvent(ChangedFullmoonMode, DoFullmoonMode));
		NormalWinQueue.Add(new QueueEvent(FullMoonModeOut, EndFullmoonMode));
		NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, HitEventScatter));

		FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormalNew));
		// Free spins check IsPrize twice, first for the plain win and then for the multiplier
		// step.
		FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, OnFreeWinMulti, ApplyCoinMulty));
		FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        FreeWinQueue.Add(new QueueEvent(HitFullmoonSymbol, HitHotModeSymbol));
		FreeWinQueue.Add(new QueueEvent(ChangeStackCount, DoChangeStackCount));
		FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, OnFreeScatterHitEnter));
    }

    protected override IEnumerator OnFreeWinPrizeEnter() {
        Singleton<FortuneFullmoonBridgeMultiTextManager>.a.ShowNormalHit(0, SpinResult.NormalWin, 0.1f);
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();
        yield return WaitOrSkip(freeWinPrizeTime);
    }

    IEnumerator OnFreeWinMulti() {
        if (Singleton<BasePrizeManager>.a.IsBigWin()) {
            Singleton<FortuneFullmoonBridgeMultiTextManager>.a.StopHit();
        }
        else {
            Singleton<FortuneFullmoonBridgeMultiTextManager>.a.ShowMultiHit(SpinResult.NormalWin, SpinResult.TotalWin, 1f);
        }
        Singleton<FortuneFullmoonBridgeFreeSpinManager>.a.HitMultiUI();

        if (!Singleton<BasePrizeManager>.a.IsBigWin()) {
            yield return WaitOrSkip(MultiHitTimer);
        } else {
            yield return WaitOrSkip(0.7f);
        }
    }

    /// <summary>
    /// Returns true when the shown count differs from the result, or on a full moon hit outside
    /// free spins. LastFullmoonStack is synced here only when neither applies; otherwise
    /// DoChangeStackCount syncs it.
    /// </summary>
    private bool ChangeStackCount() {
        if (LastFullmoonStack != SpinResult.FullMoonQueueRemaingCount) {
            return true;
        }

        if (SpinResult.ShowFullMoon && !IsFreeSpinMode) {
            return true;
        }

        LastFullmoonStack = SpinResult.FullMoonQueueRemaingCount;
        return false;
    }

    private bool HitFullmoonSymbol() {
        if (SpinResult.ShowFullMoon) {
            return true;
        }

        return false;
    }

    private bool ChangedFullmoonMode() {
        if (SpinResult.ShowFullMoon && !isFullmoonMode) {
            return true;
        }
        return false;
    }

    private bool FullMoonModeOut() {
        return SpinResult.EndFullMoon;
    }

    IEnumerator HitHotModeSymbol() {
        Singleton <FortuneFullmoonBridgeMultiTextManager>.a.StopHit();
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        ((FortuneFullmoonBridgeSlotMachine)Singleton<BaseSlotMachine>.a).PlayHotModeSymbol();
        GameManager.SoundPlay(SOUND_FULLMOONSYMBOL_HIT);
        yield return new WaitForSeconds(HotModePrizeTimer);
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
    }

    IEnumerator DoChangeStackCount() {
        // For example, going from 0 to 2 updates the text and holds 2 s, while 3 to 2 updates with
        // no hold. A count of 0 that is unchanged holds 0.5 s. An unchanged nonzero count on a
        // full moon hit shows one more for 2 s and then restores it.
        if (LastFullmoonStack < SpinResult.FullMoonQueueRemaingCount) {
            Singleton<FortuneFullmoonBridgeBackgroundController>.a.SetStackText();
            if (LastFullmoonStack == 0) {
                yield return new WaitForSeconds(2f);
            }
        } else if (LastFullmoonStack > SpinResult.FullMoonQueueRemaingCount) {
            Singleton<FortuneFullmoonBridgeBackgroundController>.a.SetStackText();
        } else if (SpinResult.FullMoonQueueRemaingCount == 0) {
            Singleton<FortuneFullmoonBridgeBackgroundController>.a.SetStackText();
            yield return new WaitForSeconds(0.5f);
        } else if (LastFullmoonStack == SpinResult.FullMoonQueueRemaingCount && SpinResult.ShowFullMoon) {
            SpinResult.FullMoonQueueRemaingCount += 1;
            Singleton<FortuneFullmoonBridgeBackgroundController>.a.SetStackText();

            yield return new WaitForSeconds(2f);

            SpinResult.FullMoonQueueRemaingCount -= 1;
            Singleton<FortuneFullmoonBridgeBackgroundController>.a.SetStackText();
        }
        // The sync here runs after every branch, so the first check in ChangeStackCount stays
        // false until the count changes again.
        LastFullmoonStack = SpinResult.FullMoonQueueRemaingCount;
    }

    IEnumerator DoFullmoonMode() {
        // Cleared before the mode starts so that the wait below holds until it is set true from
        // outside.
        ShowHotmodeEnd = false;
        isFullmoonMode = true;

        Singleton<FortuneFullmoonBridgeBackgroundController>.a.DoFullmoonMode(true);
        StartCoroutine(FadeBGM());
        GameManager.SoundPlay(SOUND_FULLMOON_POPUP_IN);

        yield return new WaitUntil(()=> {return ShowHotmodeEnd == true; });
    }

    IEnumerator EndFullmoonMode() {
        ShowHotmodeEndEnd = false;
        isFullmoonMode = false;

        Singleton<FortuneFullmoonBridgeBackgroundController>.a.DoFullmoonMode(false);
        StartCoroutine(FadeBGM());

        yield return new WaitUntil(()=> {return ShowHotmodeEndEnd == true; });

        GameManager.SoundBg(SOUND_REEL_BG);
    }

    protected override IEnumerator HitEventScatter() {
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
        Singleton<BasePrizeManager>.a.WallSwitch(true);
        Singleton<BaseSlotMachine>.a.PlayScatterSymbols();
        yield return WaitOrSkip(scatterHitTime);
        Singleton<BasePrizeManager>.a.WallSwitch(false);
        Singleton<BaseSlotMachine>.a.StopSymbols();
        
        // Cleared before EnterFreeSpin so the final wait holds until the roulette flow sets it;
        // only then is IsEnterFreespin set.
        EndRoulette = false;
        yield return new WaitForSeconds(0.3f);

        Singleton<FortuneFullmoonBridgeFreeSpinManager>.a.EnterFreeSpin();

        StartCoroutine(FadeBGM());

        // A scatter that lands during full moon mode uses a different intro sound.
        if (isFullmoonMode) {
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.a).SOUND_ROULETTE_FULLMOON_IN_POPUP, true);
        } else {
            GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.a).SOUND_ROULETTE_IN_POPUP, true);
        }


        yield return new WaitUntil(()=> {return EndRoulette == true; });

        IsEnterFreespin = true;
    }

    /// <summary>
    /// Runs alongside DoFullmoonMode after free spins. After 5.5 s it lowers the count by one and
    /// syncs the shown stack.
    /// </summary>
    IEnumerator FreeExitFullMoonStack() {
        yield return new WaitForSeconds(5.5f);
        SpinResult.FullMoonQueueRemaingCount = SpinResult.FullMoonQueueRemaingCount - 1;
        LastFullmoonStack = SpinResult.FullMoonQueueRemaingCount;
        Singleton<FortuneFullmoonBridgeBackgroundController>.a.SetStackText();
    }

    protected override IEnumerator OnFreeExitEnter() {
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();

        IsFreeSpinMode = false;
        if (BaseSlotUI.a.autoSpin) {
            SpinButton.instance.SetMode(SpinButtonMode.AUTO_SPIN);
        }
        else {
            SpinButton.instance.SetMode(SpinButtonMode.NORMAL);
        }

        Singleton<BaseSlotMachine>.a.ChangeReelStrips(true);

        EndShowResult = false;

        Singleton<FortuneFullmoonBridgeMultiTextManager>.a.StopHit();

        yield return new WaitForSeconds(1);

        Singleton<FortuneFullmoonBridgeFreeSpinManager>.a.EndFreeSpin();

        StartCoroutine(FadeBGM());

        GameManager.SoundPlay(SOUND_FREESPIN_RESULT_POPUP);

        // Waits for EndShowResult, which is set from outside once the result display is done.
        yield return new WaitUntil(()=> {return EndShowResult == true; });

        OnEndFreeSpin();

        yield return new WaitForSeconds(0.5f);

        // Full moon mode starts after free spins only when it is not already on and queued moons
        // remain.
        if (!isFullmoonMode && SpinResult.FullMoonQueueRemaingCount > 0) {
            if (SpinResult.FullMoonQueueRemaingCount > 0) {
                StartCoroutine(FreeExitFullMoonStack());
            }
            yield return DoFullmoonMode();
        }

        // Cuts the name at its first dot when the dot is not at the start, so a name ending in
        // .mp3 loses that extension and can be compared with Sound.GetBgName. The track restarts
        // only if a different one is playing.
        string tSOUND_FULLMOONSREEL_BG = SOUND_FULLMOONSREEL_BG;
        if (SOUND_FULLMOONSREEL_BG.IndexOf(".") > 0) {
            tSOUND_FULLMOONSREEL_BG = SOUND_FULLMOONSREEL_BG.Substring(0, SOUND_FULLMOONSREEL_BG.IndexOf("."));
        }

        if (isFullmoonMode) {
            if (Sound.GetBgName() != tSOUND_FULLMOONSREEL_BG) {
                GameManager.SoundBg(SOUND_FULLMOONSREEL_BG);
            }
        }
        else {
            GameManager.SoundBg(SOUND_REEL_BG);
        }

        yield return new WaitForSeconds(freeExitTime);

        Profile.instance.UpdateExp(false);
        SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
        OnChangeState(GameState.READY);
    }

    /// <summary>
    /// Overrides the base method with no action.
    /// </summary>
    public override void OnEndFreeSpin() {
    }

    /// <summary>
    /// Volume falls from 1 by deltaTime / FadeBGMdelaytime each frame, so with 0.7 it reaches 0
    /// about 0.7 s after a 0.2 s pause. The loop ends early if the reels run, a jackpot is active,
    /// or the game leaves the slot state, and the track is paused whichever way the loop ends.
    /// </summary>
    IEnumerator FadeBGM() {
        float volume = 1.0f;

        yield return new WaitForSeconds(.2f);

        while (!Singleton<BaseSlotMachine>.a.IsRun && volume > 0.0f && !Singleton<BaseJackpotManager>.a.IsJackpot && GameManager.instance.CurrentState == GameManager.GameState.SLOT) {
            volume -= Time.deltaTime / FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }
        Sound.PauseBg();
    }
}
