/*
 * Runs the GoldenTree slot's spin lifecycle on top of BaseSlotManager. Each spin request copies
 * the server result's trigger map, pick-mode map and bonus wild flags into the jackpot-trigger and
 * free-spin singletons. The win queues built in SetHitEvent then play the results through
 * conditions that read per-spin flags (triggerCount, isPickmode, isExtramode), which
 * OnSpinRequestCallback resets on every request. Coin crediting is split between
 * ApplyCoinNormalLD, ScatterCoin and ApplyFinalWin, depending on whether the win is big and
 * whether scatter or jackpot amounts are part of it. Free-spin entry and exit are coroutines that
 * sequence popups, intro effects, reel strips and background music with fixed waits.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
public class GoldenTreeSlotManager : BaseSlotManager<Slot15.SpinResponse>
{
    /// <summary>
    /// Jackpot labels; UpdateOnProgressive tweens Mini, Minor, Major and Grand from entries 0 to 3
    /// of the pot array.
    /// </summary>
    [SerializeField]
    private TextMeshPro JackpotTextGrand;

    [SerializeField]
    private TextMeshPro JackpotTextMajor;

    [SerializeField]
    private TextMeshPro JackpotTextMinor;

    [SerializeField]
    private TextMeshPro JackpotTextMini;

    /// <summary>
    /// Seconds for the trigger move. HitTrigger or HitEventWin waits this plus TriggerActionTime on
    /// trigger spins, 0.8 + 2 = 2.8 s with the defaults.
    /// </summary>
    public float TriggerMoveTime = 0.8f;

    public float TriggerActionTime = 2f;

    /// <summary>
    /// Both sound flags are set back to true on every spin request.
    /// </summary>
    public bool bonuswildsound = true;

    public bool scattersound = true;

    [Header("GoldenTree Sound Effect")]
    public float CoinTriggerSoundDelay = 0.15f;

    /// <summary>
    /// Clip names handed to GameManager sound calls; SOUND_REEL_BG loops as the base-game music.
    /// </summary>
    public string SOUND_REEL_BG = "015_BGM_15_1";

    public string SOUND_COIN_TRIGGER = "015_FX_15_triger_1";

    public string SOUND_COIN_TRIGGER_UP = "015_FX_15_triger_2";

    public string SOUND_COIN_TRIGGER_IN = "015_FX_15_pick_intro";

    public string SOUND_BONUSPOPUP_IN = "015_FX_15_bonus_popup";

    public string SOUND_BONUSPOPUP_PICK = "015_FX_15_bonus_button";

    public string SOUND_PICK_TRIGGER = "015_FX_15_pick_";

    public string SOUND_TRIGGER_SHOW_PICKMODE = "015_FX_15_pick_intro_2";

    public string SOUND_TRIGGER_PICKMODE_BGM = "015_BGM_15_3";

    public string SOUND_TRIGGER_PICKMODE_JACKPOT_HIT = "015_FX_15_jackpot_hit";

    public string SOUND_TRIGGER_PICKMODE_JACKPOT_BGM = "015_bgm_jackpot";

    public string SOUND_BONUS_WILD = "015_FX_15_wild";

    public string SOUND_BONUS_WILD_REEL = "015_FX_bonus_reel";

    /// <summary>
    /// Played by StartFreeEnd once the free-spin result popup has been shown.
    /// </summary>
    private const string SOUND_BONUSPOPUP_RESULT_IN = "015_FX_15_bonus_popup";

    /// <summary>
    /// Last pot values shown, used as tween start points; all zero until the first
    /// UpdateOnProgressive, so the first update counts up from 0.
    /// </summary>
    private long[] preJackpotValue = new long[5];

    /// <summary>
    /// Replaced by the server trigger map on each spin that carries one.
    /// </summary>
    private int[,] triggerBitMapArray = new int[3, 5];

    /// <summary>
    /// Holds the spin's pick map; an extra-pick map replaces a plain one when both arrive.
    /// </summary>
    private int[] pickBitMapArray = new int[12];

    /// <summary>
    /// Scatter hits counted across one reel-stop sequence; reset when reel 0 lands.
    /// </summary>
    private int ScatterCounter;

    /// <summary>
    /// Public so that pick-mode code outside this class can clear it; HitEventJackpot holds the win
    /// queue until it turns false.
    /// </summary>
    public bool isPickmode;

    public bool isExtramode;

    /// <summary>
    /// Result of the trigger singleton's isExist call; a value above zero enables HitTrigger and
    /// changes the wait in HitEventWin.
    /// </summary>
    private int triggerCount;

    /// <summary>
    /// Cleared by OnFreeEnterEnter, which then waits until other code sets it true.
    /// </summary>
    public bool EnterClicked;

    /// <summary>
    /// Free-spin entry timings in seconds, all consumed by OnFreeEnterEnter.
    /// </summary>
    public float freeIntroTime = 1.1f;

    public float freePopupTime = 3.3f;

    public float freePopupCloseStartDelayTime = 0.4f;

    public float freePopupCloseTime = 0.2f;

    /// <summary>
    /// Copies the reel-stop sound delay to the slot machine, turns off the base mutable-BGM and
    /// scatter-sound behaviour, and starts the looping base-game music.
    /// </summary>
    protected override void StateInit()
    {
        base.StateInit();
        Singleton<BaseSlotMachine>.a.reelSoundDelay = ReelStopSoundDelaySeconds;
        IsMutableBGM = false;
        IsScatterSound = false;
        GameManager.SoundBg(SOUND_REEL_BG, true);
    }

    /// <summary>
    /// Tweens each jackpot label over 2 s from its previously shown value to the new pot value
    /// derived from the bet and the progressive. It then hands the same array to the jackpot
    /// manager and keeps it as the next start point.
    /// </summary>
    public override void UpdateOnProgressive(bool bSpinResponse = true)
    {
        // Without a bet there is nothing to compute pots from, so the labels keep their old
        // values.
        if (SlotBet.instance == null)
        {
            return;
        }
        long progressiveValue = BaseSlotManager.a.SpinResult.Progressive;
        Debug.Log(progressiveValue);
        long bet = SlotBet.instance.TotalBet;
        long[] array = UserInfoManager.instance.GetMultiPot(bet, progressiveValue);
        JackpotTextMini.gameObject.KillTween();
        JackpotTextMini.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[0], array[0], 2f, null, null));
        JackpotTextMinor.gameObject.KillTween();
        JackpotTextMinor.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[1], array[1], 2f, null, null));
        JackpotTextMajor.gameObject.KillTween();
        JackpotTextMajor.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[2], array[2], 2f, null, null));
        JackpotTextGrand.gameObject.KillTween();
        JackpotTextGrand.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[3], array[3], 2f, null, null));
        ((GoldenTreeJackpotManager)(object)Singleton<BaseJackpotManager>.a).SetJackpotAmount(array);
        preJackpotValue = array;
    }

    /// <summary>
    /// Checks rows 1 to 3 of the stopped reel for symbol index 200 and highlights the reel under a
    /// cascading rule. Reels 0 to 2 highlight on any hit, reel 3 only if an earlier reel scored,
    /// and reel 4 only if at least two did. Example: hits on reels 0 and 2 give a count of 2, so
    /// hits on reels 3 and 4 are both highlighted.
    /// </summary>
    public override void OnReelDown(int index)
    {
        bool scatterHit = false;
        for (int i = 1; i < 4; i++)
        {
            if (Singleton<BaseSlotMachine>.a.reels[index].symbols[i].GetCurrentIndex() == 200)
            {
                scatterHit = true;
            }
        }
        // Reel 0 lands first in a spin, so it restarts the count.
        if (index == 0)
        {
            ScatterCounter = 0;
        }
        if (index == 0 && scatterHit)
        {
            Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
            ScatterCounter++;
        }
        if (index == 1 && scatterHit)
        {
            Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
            ScatterCounter++;
        }
        if (index == 2 && scatterHit)
        {
            Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
            ScatterCounter++;
        }
        if (index == 3 && ScatterCounter > 0 && scatterHit)
        {
            Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
            ScatterCounter++;
        }
        if (index == 4 && ScatterCounter > 1 && scatterHit)
        {
            Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
        }
        // Runs for every reel, whether or not a scatter landed.
        Singleton<BaseSlotMachine>.a.reels[index].PlayUnuseSymbol();
    }

    /// <summary>
    /// Clears wilds from the previous spin before the reels start; the free-spin manager's
    /// SpinStart runs only in free-spin mode.
    /// </summary>
    public override void OnSpinStart()
    {
        Singleton<GoldenTreeFreespinManager>.a.ClearWildArray();
        if (IsFreeSpinMode)
        {
            Singleton<GoldenTreeFreespinManager>.a.SpinStart();
        }
    }

    /// <summary>
    /// Resets every per-spin flag and the trigger and wild state, then loads whatever parts of the
    /// server result are present.
    /// </summary>
    public override void OnSpinRequestCallback()
    {
        scattersound = true;
        bonuswildsound = true;
        triggerCount = 0;
        isPickmode = false;
        isExtramode = false;
        Singleton<GoldenTreeJackpotTrigger>.a.SetBExtra(isExtramode);
        Singleton<GoldenTreeJackpotTrigger>.a.Clear();
        Singleton<GoldenTreeFreespinManager>.a.ClearWildArray();
        if (SpinResult.trigger != null)
        {
            triggerBitMapArray = SpinResult.trigger.Map;
            Singleton<GoldenTreeJackpotTrigger>.a.SetTrigerBitmap(triggerBitMapArray);
            Singleton<GoldenTreeJackpotTrigger>.a.SetTrigerLevel(SpinResult.trigger.Level);
            triggerCount = Singleton<GoldenTreeJackpotTrigger>.a.isExist();
        }
        // Plain pick mode passes its map on and sets isPickmode, which enables HitEventJackpot.
        if (SpinResult.pickMode != null && SpinResult.pickMode.Map != null)
        {
            pickBitMapArray = SpinResult.pickMode.Map;
            Singleton<GoldenTreeJackpotTrigger>.a.SetPickBitmap(pickBitMapArray);
            isPickmode = true;
        }
        // Extra pick mode is checked after plain pick mode, so its map wins when both are present;
        // it also marks the trigger singleton as extra.
        if (SpinResult.extraPickMode != null && SpinResult.extraPickMode.Map != null)
        {
            pickBitMapArray = SpinResult.extraPickMode.Map;
            Singleton<GoldenTreeJackpotTrigger>.a.SetPickBitmap(pickBitMapArray);
            isPickmode = true;
            isExtramode = true;
            Singleton<GoldenTreeJackpotTrigger>.a.SetBExtra(isExtramode);
        }
        if (SpinResult.bonusMode != null)
        {
            // stackReel flags put value 2 at entry i of the wild array and wildAction flags put
            // value 1. wildAction is applied second, so an entry flagged in both receives the 1
            // last.
            bool[] action = SpinResult.bonusMode.stackReel;
            if (action != null)
            {
                for (int i = 0; i < action.Length; i++)
                {
                    if (action[i])
                    {
                        Singleton<GoldenTreeFreespinManager>.a.SetWildArray(i, 2);
                    }
                }
            }
            if (SpinResult.bonusMode.wildAction != null)
            {
                bool[] wildAction2 = SpinResult.bonusMode.wildAction;
                for (int i = 0; i < wildAction2.Length; i++)
                {
                    if (wildAction2[i])
                    {
                        Singleton<GoldenTreeFreespinManager>.a.SetWildArray(i, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Entries are added in this order: trigger move, line win, scatter, pick mode, big win or
    /// jackpot, prize scatter. Each entry pairs a condition with a coroutine and an optional
    /// action, null where there is none. Free spins get only the line-win and big-win entries.
    /// </summary>
    public override void SetHitEvent()
    {
        base.NormalWinQueue.Add(new QueueEvent(() => triggerCount > 0, HitTrigger, null));
        base.NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, HitEventWin, ApplyCoinNormalLD));
        base.NormalWinQueue.Add(new QueueEvent(HasScatter, HitScatterMulti, ScatterCoin));
        base.NormalWinQueue.Add(new QueueEvent(() => isPickmode, HitEventJackpot, null));
        // Any jackpot win also routes through HitEventBigWin and ApplyFinalWin, even when TotalWin
        // alone is not a big win.
        base.NormalWinQueue.Add(new QueueEvent(() => (Singleton<BasePrizeManager>.a.IsBigWin() || BaseSlotManager.a.SpinResult.JackpotWin > 0), HitEventBigWin, ApplyFinalWin));
        base.NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, HitEventScatter, null));
        base.FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormal));
        base.FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyFinalWin));
    }

    /// <summary>
    /// True when TotalWin differs from the line win, that is, when scatter or other extra amounts
    /// are included.
    /// </summary>
    private bool HasScatter()
    {
        return SpinResult.NormalWin != SpinResult.TotalWin;
    }

    /// <summary>
    /// Credits TotalWin after the scatter animation; skipped for big wins, whose amount
    /// ApplyFinalWin credits instead.
    /// </summary>
    private void ScatterCoin()
    {
        if (!Singleton<BasePrizeManager>.a.IsBigWin())
        {
            UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
            AddCoin(SpinResult.TotalWin, 0.01f, false);
        }
    }

    /// <summary>
    /// Stops prize animations and sends the triggers moving. With a line win the wait is left to
    /// HitEventWin, which waits the same trigger time, so the pause is taken only once.
    /// </summary>
    private IEnumerator HitTrigger()
    {
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Singleton<GoldenTreeJackpotTrigger>.a.MoveTrigger();
        if (!Singleton<BasePrizeManager>.a.IsPrize())
        {
            yield return new WaitForSeconds(TriggerMoveTime + TriggerActionTime);
        }
    }

    /// <summary>
    /// On trigger spins this waits the trigger move and action time, then ends. Otherwise it waits
    /// winPrizeTime, and during auto spin with no scatter it waits once more, because the scatter
    /// step will not run.
    /// </summary>
    protected override IEnumerator HitEventWin()
    {
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();
        if (triggerCount > 0)
        {
            yield return new WaitForSeconds(TriggerMoveTime + TriggerActionTime);
            yield break;
        }
        yield return WaitOrSkip(winPrizeTime);
        if (!HasScatter() && BaseSlotUI.a.autoSpin)
        {
            yield return WaitOrSkip(winPrizeTime);
        }
    }

    /// <summary>
    /// Swaps line-win animations for the scatter symbols and turns the prize wall on before a
    /// skippable wait.
    /// </summary>
    private IEnumerator HitScatterMulti()
    {
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Singleton<BaseSlotMachine>.a.PlayScatterSymbols();
        Singleton<BasePrizeManager>.a.WallSwitch(b: true);
        yield return WaitOrSkip(winPrizeTime);
    }

    /// <summary>
    /// Credits the line-win part. When NormalWin is positive and differs from TotalWin, only
    /// NormalWin is added here (a total of 500 with 200 from lines adds 200). Otherwise, for
    /// non-big wins, TotalWin minus the jackpot manager's jackpot win is added, and the new-coin
    /// timing is applied only when no jackpot was won.
    /// </summary>
    protected void ApplyCoinNormalLD()
    {
        if (BaseSlotManager.a.SpinResult.TotalWin <= 0)
        {
            return;
        }
        if (!Singleton<BasePrizeManager>.a.IsBigWin())
        {
            if (SpinResult.NormalWin > 0 && SpinResult.NormalWin != BaseSlotManager.a.SpinResult.TotalWin)
            {
                AddCoin(SpinResult.NormalWin, 0.5f, false);
                return;
            }
            if (BaseSlotManager.a.SpinResult.JackpotWin == 0L)
            {
                UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
            }
            AddCoin(BaseSlotManager.a.SpinResult.TotalWin - Singleton<BaseJackpotManager>.a.GetJackpotWin(), 0.5f, false);
        }
        else if (SpinResult.NormalWin > 0 && SpinResult.NormalWin != BaseSlotManager.a.SpinResult.TotalWin)
        {
            AddCoin(SpinResult.NormalWin, 0.5f, false);
        }
    }

    /// <summary>
    /// Big-win crediting adds JackpotWin to TotalWin (1000 + 500 gives 1500) and shows the big win.
    /// It then spreads the coin count over the big-win time minus the last delay, with the coin
    /// apply time never below 0.5 s.
    /// </summary>
    private void ApplyFinalWin()
    {
        long finalwin = BaseSlotManager.a.SpinResult.TotalWin;
        if (BaseSlotManager.a.SpinResult.JackpotWin > 0L)
        {
            finalwin += BaseSlotManager.a.SpinResult.JackpotWin;
        }
        float bigwintime = GameManager.instance.GetBigWinTime(finalwin);
        GameManager.instance.ShowBigWin(finalwin, 1f);
        // Big wins lasting 3 s or more get the stop button enabled after 0.5 s.
        if (bigwintime >= 3f)
        {
            base.gameObject.AddTween(new TweenDelay(0.5f).EndEvent(delegate
            {
                SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                WinManager.instance.StopButton.SetActive(true);
            }));
        }
        UserInfoManager.Point.ApplyNewCoin(Mathf.Max(bigwintime - WinManager.instance.lastDelaytime, 0.5f));
        AddCoin(finalwin, bigwintime - WinManager.instance.lastDelaytime, false);
    }

    /// <summary>
    /// Opens pick mode and holds the queue until isPickmode is false. This class clears the flag
    /// only on the next spin request, so the pick-mode flow has to clear it.
    /// </summary>
    protected override IEnumerator HitEventJackpot()
    {
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        GameManager.SoundPlay(SOUND_TRIGGER_SHOW_PICKMODE, false);
        ((GoldenTreeJackpotManager)(object)Singleton<BaseJackpotManager>.a).ShowPickMode();
        yield return new WaitUntil(() => !isPickmode);
    }

    /// <summary>
    /// bigwintime holds a coin amount: JackpotWin, plus TotalWin when TotalWin alone reaches a
    /// big-win level. Example: with TotalWin below any big-win level and JackpotWin 500, the
    /// running time is taken for 500.
    /// </summary>
    protected override IEnumerator HitEventBigWin()
    {
        long bigwintime = 0L;
        if (BaseSlotManager.a.SpinResult.JackpotWin > 0L)
        {
            bigwintime += BaseSlotManager.a.SpinResult.JackpotWin;
        }
        if (GameManager.instance.GetBigWinLevel(BaseSlotManager.a.SpinResult.TotalWin) > 0)
        {
            bigwintime += BaseSlotManager.a.SpinResult.TotalWin;
        }
        float runningtime = GameManager.instance.GetBigWinTime(bigwintime);
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();
        // With a jackpot, prize symbols are stopped right after they start.
        if (BaseSlotManager.a.SpinResult.JackpotWin > 0L)
        {
            Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        }
        yield return WaitOrSkip(runningtime);
        GameManager.instance.StopBigWin();
        WinCoin.instance.Stop();
        UserInfoManager.Point.ApplyNewCoin(0f);
        // A skipped event waits the last delay on top of the 2 s before the hit-winner effects
        // stop.
        yield return new WaitForSeconds(bSkipEvent ? (WinManager.instance.lastDelaytime + 2f) : 2f);
        ((GoldenTreeJackpotManager)(object)Singleton<BaseJackpotManager>.a).StopHitWinners();
    }

    /// <summary>
    /// Shows the popup for at least freePopupTime, then waits for EnterClicked and closes the
    /// popup. It plays the intro, switches the spin button, effects, reel strips and music, and
    /// starts the first spin after freeEnterTime.
    /// </summary>
    protected override IEnumerator OnFreeEnterEnter()
    {
        m_FreespinWins = 0L;
        IsFreeSpinMode = true;
        EnterClicked = false;
        StartCoroutine(FadeBGM());
        Singleton<GoldenTreeFreespinManager>.a.BonusPopupShow();
        yield return new WaitForSeconds(freePopupTime);
        // Blocks until EnterClicked is set true on the current manager instance; nothing in this
        // class sets it.
        yield return new WaitUntil(() => ((GoldenTreeSlotManager)(object)BaseSlotManager.a).EnterClicked);
        yield return new WaitForSeconds(freePopupCloseStartDelayTime);
        yield return new WaitForSeconds(freePopupCloseTime);
        Singleton<GoldenTreeFreespinManager>.a.ShowIntro(true);
        yield return new WaitForSeconds(freeIntroTime);
        Singleton<GoldenTreeFreespinManager>.a.ShowReelEffect(true);
        SpinButton.instance.SetMode(SpinButtonMode.FREE_SPIN);
        WinCoin.instance.Clear();
        Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        // Speed mode 1 loads strip set 1; any other speed value loads set 2.
        if (Singleton<BaseSlotMachine>.a.isSpeedMode == 1)
        {
            Singleton<BaseSlotMachine>.a.ChangeReelStrips(false, 1);
        }
        else
        {
            Singleton<BaseSlotMachine>.a.ChangeReelStrips(false, 2);
        }
        GameManager.SoundBg(Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG, true);
        OnEnterFreeSpin();
        SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.a.SpinResult.FreeSpin);
        yield return new WaitForSeconds(freeEnterTime);
        OnChangeState(BaseSlotManager.GameState.SPIN_START);
    }

    /// <summary>
    /// Fades the music and runs the result sequence after the base end handling.
    /// </summary>
    public override void OnEndFreeSpin()
    {
        base.OnEndFreeSpin();
        StartCoroutine(FadeBGM());
        StartCoroutine(StartFreeEnd());
    }

    /// <summary>
    /// The result popup's sound plays at 0.57 s and the effects turn off at 1.37 s. Base music
    /// resumes freeExitTime - 1 s after the start; with freeExitTime 4 the last wait is 4 - 1 -
    /// 1.37 = 1.63 s.
    /// </summary>
    private IEnumerator StartFreeEnd()
    {
        Singleton<GoldenTreeFreespinManager>.a.ShowResult();
        yield return new WaitForSeconds(0.57f);
        GameManager.SoundPlay(SOUND_BONUSPOPUP_RESULT_IN, false);
        yield return new WaitForSeconds(0.8f);
        Singleton<GoldenTreeFreespinManager>.a.ShowReelEffect(false);
        Singleton<GoldenTreeFreespinManager>.a.ShowIntro(false);
        yield return new WaitForSeconds(freeExitTime - 1f - 1.37f);
        GameManager.SoundBg(SOUND_REEL_BG, true);
    }

    /// <summary>
    /// After a 0.2 s pause, lowers the volume linearly to 0 over FadeBGMdelaytime seconds; with a
    /// value of 1 at 60 fps it drops about 1/60 per frame. The fade stops early if the reels run, a
    /// jackpot plays or the game leaves the SLOT state, and the background music is paused in every
    /// case.
    /// </summary>
    private IEnumerator FadeBGM()
    {
        float volume = 1f;
        yield return new WaitForSeconds(0.2f);
        while (!Singleton<BaseSlotMachine>.a.IsRun && volume > 0f && !Singleton<BaseJackpotManager>.a.IsJackpot && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
        {
            volume -= Time.deltaTime / FadeBGMdelaytime;
            Sound.ChangeVolume(volume, null);
            yield return null;
        }
        Sound.PauseBg();
    }
}
