/*
 * Game-specific slot controller. It registers the ordered win events for normal and free spins and
 * copies each spin response into the trigger, pick-mode and firecracker managers. It also runs the
 * free-spin entry and exit sequences. Normal spins queue plain wins, jackpot triggers, big wins
 * including pick-mode coin, and then scatters. Free spins queue a placeholder wait, wins,
 * jackpots, big wins and a wild drop. Reel stops highlight wild symbols with a rule that tightens
 * on the later reels, and background music fades after reels stop in normal play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using TMPro;

public class LionDancingSlotManager : BaseSlotManager<Slot4.SpinResponse>
{
    [SerializeField]
    private TextMeshPro JackpotTextMega;

    [SerializeField]
    private TextMeshPro JackpotTextMaxi;

    [SerializeField]
    private TextMeshPro JackpotTextMajor;

    [SerializeField]
    private TextMeshPro JackpotTextMinor;

    [SerializeField]
    private TextMeshPro JackpotTextMini;

    private const string SOUND_BONUS_ENTER = "004_SFX_Bonusgame_UI";
    private const string SOUND_BONUS_OUTENTER = "004_BGM_Bonusgame_Result";
    private const string SOUND_BONUS_OUTEND = "004_SFX_pickmode_ui_out";
    private const string SOUND_BONUS_FIRE = "004_SFX_Bonusgame_Spin";
    public string SOUND_BONUS_WILD;

    public string SOUND_REEL_BG = "004_BGM_Reel_Spin_1";
    public string SOUND_TRIGGERFIRE;
    public string SOUND_TRIGGERUP;
    public string SOUND_TRIGGERUPENTER = "004_fx_trigger_Action_3";

    public string SOUND_FRAME;

    /// <summary>
    /// HitEventJackpot clears this flag and waits until something sets it true again.
    /// </summary>
    public bool IsPickMode;

    /// <summary>
    /// Counts reels 0 to 3 that showed a wild during the current stop sequence.
    /// </summary>
    private int ScatterCounter;

    /// <summary>
    /// Last shown values for mini, minor, major, maxi and mega, in that order; the jackpot tweens
    /// start from these, so the first update counts up from zero.
    /// </summary>
    private long[] preJackpotValue = new long[5];

    /// <summary>
    /// Each QueueEvent pairs a condition, a coroutine and an optional coin action; the order of the
    /// Add calls is the order in which the events are listed.
    /// </summary>
    public override void SetHitEvent()
    {
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, HitEventWin, ApplyCoinNormalLD));
        // An isExist result of zero or more counts as a jackpot trigger here, while HitEventWin
        // treats only values above zero as present.
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(() => { return LDJackpotTriggerManager.instance.isExist() >= 0; }, HitEventJackpot, null));
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(() => {
            // The big-win event also runs when pick mode paid coin, even if the spin total is not
            // a big win.
            return Singleton<BasePrizeManager>.a.IsBigWin() || LDPickModeManager.instance.coin > 0;
        }, HitEventBigWin, ApplyFinalWin));
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, HitEventScatter, null));
        // Always passes, and its coroutine ends at once.
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(() => { return true; }, WaitFireCracker, null));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormal));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsJackpot, HitEventJackpot, ApplyCoinJackpot));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(() => { return true; }, OnFreeScatterHitEnter, null));
    }

    /// <summary>
    /// Credits the ordinary part of the win. When NormalWin is positive and differs from TotalWin,
    /// only NormalWin is added and the rest is left to the later events. Otherwise, for a non-big
    /// win, TotalWin minus the jackpot win is added. For example, TotalWin 500 with NormalWin 200
    /// adds 200. TotalWin 500 with NormalWin 500 and a jackpot win of 100 adds 400.
    /// </summary>
    protected void ApplyCoinNormalLD()
    {
        if (Singleton<BaseSlotManager>.a.SpinResult.TotalWin > 0)
        {
            if (!Singleton<BasePrizeManager>.a.IsBigWin())
            {
                if (SpinResult.NormalWin > 0 && SpinResult.NormalWin != Singleton<BaseSlotManager>.a.SpinResult.TotalWin)
                {
                    AddCoin(SpinResult.NormalWin, 0.5f);
                }
                else
                {
                    // The point display is updated here only when pick mode paid no coin.
                    if (LDPickModeManager.instance.coin == 0)
                        UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
                    AddCoin(Singleton<BaseSlotManager>.a.SpinResult.TotalWin - Singleton<BaseJackpotManager>.a.GetJackpotWin(), 0.5f);
                }
            }
            else
            {
                if (SpinResult.NormalWin > 0 && SpinResult.NormalWin != Singleton<BaseSlotManager>.a.SpinResult.TotalWin)
                {
                    AddCoin(SpinResult.NormalWin, 0.5f);
                }
            }
        }
    }

    protected override void StateInit()
    {
        base.StateInit();

        Singleton<BaseSlotMachine>.a.reelSoundDelay = ReelStopSoundDelaySeconds;
        FadeBGMdelaytime = 1f;

        // Starts the reel music and pauses it at once; OnSpinStart resumes it.
        GameManager.SoundBg(SOUND_REEL_BG, true);
        Sound.PauseBg();
    }

    public override void OnSpinRequestCallback()
    {
        // Flattens the trigger bitmap column by column, so index = col * rows + row; with three
        // rows, cell [1,2] lands at index 5.
        LDJackpotTriggerManager.instance.Clear();
        int jackpotTriggerIndex = 0;
        int[,] jackpotTrigger = SpinResult.triggerBitmap;
        for (int col = 0; col < jackpotTrigger.GetLength(0); col++)
        {
            for (int row = 0; row < jackpotTrigger.GetLength(1); row++)
            {
                LDJackpotTriggerManager.instance.jackpotTrigger[jackpotTriggerIndex++] = jackpotTrigger[col, row];
            }
        }

        // Pick-mode state is replaced from the response on every spin.
        LDPickModeManager.instance.Clear();
        LDPickModeManager.instance.currType = SpinResult.pickMode.Type;
        LDPickModeManager.instance.coin = SpinResult.pickMode.Coin;
        LDPickModeManager.instance.map = SpinResult.pickMode.Map;

        Singleton<LionDancingFreeFireManager>.a.fireCracker = SpinResult.fireCracker;

        // The prize list is only built during free spins.
        if (IsFreeSpinMode)
        {
            Singleton<LionDancingFreeFireManager>.a.SetPrizeList();
        }
    }

    /// <summary>
    /// Adds pick-mode coin to the spin total, shows the big win, and counts coins over the big-win
    /// time minus WinManager's last delay. For example, 1000 plus 500 coin gives 1500; if that
    /// takes 5 seconds and lastDelaytime is 1, the count runs over 4 seconds. The point update uses
    /// at least 0.5 seconds.
    /// </summary>
    private void ApplyFinalWin()
    {
        long totalWin = Singleton<BaseSlotManager>.a.SpinResult.TotalWin;
        if (LDPickModeManager.instance.coin > 0)
        {
            totalWin += LDPickModeManager.instance.coin;
        }

        float bigWinTime = GameManager.instance.GetBigWinTime(totalWin);
        GameManager.instance.ShowBigWin(totalWin);

        // Big-win shows of 3 seconds or more enable the stop button half a second later.
        if (bigWinTime >= 3f)
        {
            gameObject.AddTween(new TweenDelay(0.5f).EndEvent(() =>
            {
                SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                WinManager.instance.StopButton.SetActive(true);
            }));
        }

        UserInfoManager.Point.ApplyNewCoin(Mathf.Max(bigWinTime - (WinManager.instance.lastDelaytime), 0.5f));
        AddCoin(totalWin, bigWinTime - (WinManager.instance.lastDelaytime));
    }

    private IEnumerator WaitFireCracker()
    {
        yield break;
    }

    protected override IEnumerator HitEventBigWin()
    {
        // Sums the pick-mode coin and the spin total, but the total is added only when its own
        // big-win level is above zero; the sum sets the wait time.
        long FinalWin = 0;

        if (LDPickModeManager.instance.coin > 0)
        {
            FinalWin += LDPickModeManager.instance.coin;
            LDJackpotManager.instance.Play(LDPickModeManager.instance.GetJackpotCount());
        }

        if (GameManager.instance.GetBigWinLevel(Singleton<BaseSlotManager>.a.SpinResult.TotalWin) > 0)
        {
            FinalWin += Singleton<BaseSlotManager>.a.SpinResult.TotalWin;
        }

        float bigwintime = GameManager.instance.GetBigWinTime(FinalWin);
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();

        if (LDPickModeManager.instance.coin > 0)
            Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        {
            yield return WaitOrSkip(bigwintime);
            GameManager.instance.StopBigWin();
            WinCoin.instance.Stop();

            UserInfoManager.Point.ApplyNewCoin(0f);
            // After a skip, the tail is lengthened by WinManager's last delay; otherwise 2 seconds
            // pass before the jackpot effect stops.
            yield return new WaitForSeconds(bSkipEvent ? WinManager.instance.lastDelaytime + 2f : 2f);
            LDJackpotManager.instance.Stop();
        }
    }

    protected override IEnumerator HitEventWin()
    {
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();

        // When jackpot triggers are present, the event moves on after a frame; otherwise it holds
        // for winPrizeTime.
        if (LDJackpotTriggerManager.instance.isExist() > 0)
        {
            yield return null;
        }
        else
        {
            yield return WaitOrSkip(winPrizeTime);
        }

        yield return null;
    }

    public override void OnSpinStart()
    {
        base.OnSpinStart();
        // Free spins go through FreeSpinRequest; normal spins restart the paused background music
        // at full volume.
        if (IsFreeSpinMode)
        {
            StartCoroutine(FreeSpinRequest());
        }
        else
        {
            Sound.PauseBg();
            Sound.ResumeBg();
            Sound.ChangeVolume(1f);
        }
    }

    /// <summary>
    /// Returns early when there is no bet UI. Otherwise each display tweens over 2 seconds from its
    /// previous value to the matching GetMultiPot entry, from index 0 for mini up to index 4 for
    /// mega. The target array then becomes the start point for the next update.
    /// </summary>
    public override void UpdateOnProgressive(bool bSpinResponse = true)
    {
        if (SlotBet.instance == null)
        {
            return;
        }

        long totalBet = Singleton<BaseSlotManager>.a.SpinResult.Progressive;
        long currBet = SlotBet.instance.TotalBet;

        long[] target = UserInfoManager.instance.GetMultiPot(currBet, totalBet);

        JackpotTextMini.gameObject.KillTween();
        JackpotTextMini.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[0], target[0], 2.0f));
        JackpotTextMinor.gameObject.KillTween();
        JackpotTextMinor.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[1], target[1], 2.0f));
        JackpotTextMajor.gameObject.KillTween();
        JackpotTextMajor.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[2], target[2], 2.0f));
        JackpotTextMaxi.gameObject.KillTween();
        JackpotTextMaxi.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[3], target[3], 2.0f));
        JackpotTextMega.gameObject.KillTween();
        JackpotTextMega.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[4], target[4], 2.0f));

        preJackpotValue = target;
    }

    /// <summary>
    /// Readies the fire effect 0.05 seconds after the spin starts, waits until isCallback is true,
    /// then plays the spin sound and fires.
    /// </summary>
    private IEnumerator FreeSpinRequest()
    {
        yield return new WaitForSeconds(0.05f);
        Singleton<LionDancingFreeFireManager>.a.ReadyFire();

        yield return new WaitUntil(() => isCallback);

        yield return new WaitForSeconds(0.1f);

        GameManager.SoundPlay(SOUND_BONUS_FIRE);
        Singleton<LionDancingFreeFireManager>.a.StartFire();
    }

    /// <summary>
    /// Starts the trigger animation and waits 3 seconds. When the pick-mode type is 1 or more, it
    /// also waits until IsPickMode is set true again, then stops the prize symbols and waits 3 more
    /// seconds.
    /// </summary>
    protected override IEnumerator HitEventJackpot()
    {
        (BaseSlotMachine.a as LionDancingSlotMachine).StartTrigger();

        yield return new WaitForSeconds(3.0f);
        if (LDPickModeManager.instance.currType >= 1)
        {
            yield return new WaitForSeconds(0.5f);

            IsPickMode = false;
            yield return new WaitUntil(() => IsPickMode);

            Singleton<BasePrizeManager>.a.StopPrizeSymbol();
            yield return new WaitForSeconds(3.0f);
        }
    }

    protected override IEnumerator OnFreeEnterEnter()
    {
        m_FreespinWins = 0;
        // Keeps the real spin duration here, since OnEnterFreeSpin later sets spinDuration to
        // zero.
        spinDuration = (Singleton<BaseSlotMachine>.a as LionDancingSlotMachine).RealSpinDuration;
        IsFreeSpinMode = true;
        WinCoin.instance.Clear();
        Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();

        Singleton<BaseSlotMachine>.a.ChangeReelStrips(false, 1);

        GameManager.SoundPlay(SOUND_BONUS_ENTER);
        Singleton<LionDancingFreeSpinManager>.a.ShowSpinPopup(true);
        LDRedLight.instance.HideRedLightOnly(false);
        LDEffectManager.instance.PlayBonusModeBG();

        // The 1-second wait plus freeEnterTime minus 1 makes the whole entry last freeEnterTime
        // before the bonus music starts and the spin state begins.
        yield return new WaitForSeconds(1f);
        Singleton<LDJackpotFrame>.a.Hide();
        SpinButton.instance.SetMode(SpinButtonMode.FREE_SPIN);
        SpinButton.instance.UpdateInSlotInfo(Singleton<BaseSlotManager>.a.SpinResult.FreeSpin);

        yield return new WaitForSeconds(freeEnterTime - 1f);
        GameManager.SoundBg(Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG, true);

        OnEnterFreeSpin();
        OnChangeState(GameState.SPIN_START);
    }

    public override void OnEnterFreeSpin()
    {
        base.OnEnterFreeSpin();
        spinDuration = 0f;
    }

    public override void OnEndFreeSpin()
    {
        base.OnEndFreeSpin();
        // Restores the normal spin duration after free spins.
        spinDuration = (Singleton<BaseSlotMachine>.a as LionDancingSlotMachine).RealSpinDuration;

        StartCoroutine(FreeSpinEnd());
    }

    private IEnumerator FreeSpinEnd()
    {
        // Drops everything up to the first '/' of the bonus music path to get the name passed to
        // Sound.Stop, so "a/b" gives "b". With no '/', IndexOf returns -1, the index becomes 0,
        // and the whole string is used.
        int index = Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG.IndexOf('/') + 1;
        string BonusBgName = Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG.Substring(index, Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG.Length - index);
        Sound.Stop(BonusBgName);
        LDEffectManager.instance.StopBonusModeBG();
        GameManager.SoundPlay(SOUND_BONUS_OUTENTER);
        Singleton<LionDancingFreeSpinManager>.a.ShowSpinPopup(false);
        Singleton<LionDancingFreeSpinManager>.a.ShowResultPopup(true);

        // The result popup stays for freeExitTime minus 3 seconds, then 2 more seconds pass before
        // the normal frame returns.
        yield return new WaitForSeconds(freeExitTime - 3f);
        Singleton<LionDancingFreeSpinManager>.a.ShowResultPopup(false);
        GameManager.SoundPlay(SOUND_BONUS_OUTEND);
        yield return new WaitForSeconds(2f);

        LDRedLight.instance.ShowRedLightOnly();
        Singleton<LDJackpotFrame>.a.Show();

        // Normal reel music is set back and paused until the next spin.
        GameManager.SoundBg(SOUND_REEL_BG, true);
        Sound.PauseBg();
    }

    protected override IEnumerator OnFreeScatterHitEnter()
    {
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Singleton<LionDancingFreeFireManager>.a.DropWild();
        yield return new WaitForSeconds(0.7f);
    }

    /// <summary>
    /// A reel counts as wild when any of rows 1 to 3 holds symbol index 200. Reels 0 to 2 highlight
    /// any wild, reel 3 only after at least one earlier wild, and reel 4 only after at least two.
    /// For example, wilds on reels 0 and 2 give a count of 2, so a wild on reel 4 is highlighted.
    /// Reel 4 never adds to the count.
    /// </summary>
    public override void OnReelDown(int index)
    {
        bool wild = false;
        for (int i = 1; i < 4; i++)
        {
            if (Singleton<BaseSlotMachine>.a.reels[index].symbols[i].GetCurrentIndex() == 200)
            {
                wild = true;
            }
        }

        // The count restarts when reel 0 stops, so it depends on reel 0 reporting first.
        if (index == 0)
        {
            ScatterCounter = 0;
        }

        if (index == 0)
        {
            if (wild)
            {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                ++ScatterCounter;
            }
        }
        if (index == 1)
        {
            if (wild)
            {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                ++ScatterCounter;
            }
        }
        if (index == 2)
        {
            if (wild)
            {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                ++ScatterCounter;
            }
        }
        if (index == 3)
        {
            if (ScatterCounter > 0)
            {
                if (wild)
                {
                    Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                    ++ScatterCounter;
                }
            }
        }
        if (index == 4)
        {
            if (ScatterCounter > 1)
            {
                if (wild)
                {
                    Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                }
            }
        }

        // Runs for every reel, after any highlight.
        Singleton<BaseSlotMachine>.a.reels[index].PlayUnuseSymbol();
    }
    public override void OnReelStopAll()
    {
        if (!IsFreeSpinMode)
        {
            StartCoroutine(FadeBGM());
        }
        // Music fades only in normal play; free spins go straight to FREE_WIN.
        OnChangeState(!IsFreeSpinMode ? GameState.WIN : GameState.FREE_WIN);
    }

    /// <summary>
    /// After 0.4 seconds, the volume drops each frame by deltaTime / FadeBGMdelaytime, so with the
    /// 1 set in StateInit it reaches zero in about one second. The fade stops early if the machine
    /// spins, a jackpot is active, or the game leaves SLOT. Music is paused only when the machine
    /// is not spinning and no jackpot is active.
    /// </summary>
    private IEnumerator FadeBGM()
    {
        float volume = 1f;
        yield return new WaitForSeconds(0.4f);

        while (!Singleton<BaseSlotMachine>.a.IsRun && volume > 0f && !Singleton<BaseJackpotManager>.a.IsJackpot && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
        {
            volume -= Time.deltaTime / FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }

        if (!Singleton<BaseSlotMachine>.a.IsRun && !Singleton<BaseJackpotManager>.a.IsJackpot)
            Sound.PauseBg();
    }

    /// <summary>
    /// Places the first four player objects at fixed anchored positions, so Players needs at least
    /// four entries.
    /// </summary>
    public override void SetPlayerPos(GameObject[] Players)
    {
        RectTransform top2 = Players[0].GetComponent<RectTransform>();
        top2.anchoredPosition = new Vector2(51f, 20f);
        RectTransform bottom2 = Players[1].GetComponent<RectTransform>();
        bottom2.anchoredPosition = new Vector2(51f, -156f);
        RectTransform left2 = Players[2].GetComponent<RectTransform>();
        left2.anchoredPosition = new Vector2(-46.5f, 111);
        RectTransform right2 = Players[3].GetComponent<RectTransform>();
        right2.anchoredPosition = new Vector2(-46.5f, -88f);

    }
}
