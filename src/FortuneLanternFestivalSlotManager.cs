/*
 * Runs a lantern-themed slot game's round flow. After each spin it counts three progressive
 * jackpot displays toward their new values, and it highlights notable symbols as each reel stops.
 * SetHitEvent registers predicate and coroutine pairs for normal and free-spin wins, and several
 * of those coroutines pause on public flags (ParticleOver, EndPick, EnterClicked) until other
 * components set them. A symbol class parks a symbol in a trigger state (index 15) and later fires
 * it back to a stored index, and a wild class picks multiplier animations from the spin's overlay
 * grid. Alongside these are a free-spin selection popup that waits for a server reply before
 * updating another slot manager, a remaining-spins indicator, and an empty jackpot manager
 * subclass.
 */
using DG.Tweening;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortuneLanternFestivalSlotManager : BaseSlotManager<Slot18.SpinResponse>
{
    /// <summary>
    /// Display targets for the three highest entries of the pot array from GetMultiPot: Mega shows
    /// index 4, Maxi index 3 and Major index 2.
    /// </summary>
    [SerializeField]
    TMPro.TextMeshPro JackpotTextMega;
    [SerializeField]
    TMPro.TextMeshPro JackpotTextMaxi;
    [SerializeField]
    TMPro.TextMeshPro JackpotTextMajor;

    public string SOUND_REELSTOP_TRIGGER = "018_FX_triger_01";         //릴 스톱
    public string SOUND_REELSTOP_TRIGGER_HIT = "018_FX_triger_02";     //슬롯 스톱 후 트리거 날아옴
    public string SOUND_TRIGGER_CAKE_PUT = "018_FX_triger_03";         //트리거 케이크에 맞음
    public string SOUND_PICKMODE_PICK = "018_FX_pick_choise";          //픽 버튼 클릭
    public string SOUND_PICKMODE_HIT = "018_FX_bonus_hit";             //픽모드 히트
    public string SOUND_FREESPIN_LANTERN_HIT = "018_FX_freespin_linterns";//프리스핀 - 라디에이터랜턴 히트음
    public string SOUND_PICKMODE_BG = "018_bgm_pick";                  //픽모드 BGM
    public string SOUND_PICKMODE_POPUP_END = "018_fx_popup";           //프리스핀종료 or 등장 팝업
    public string SOUND_REEL_BG = "018_bgm_01";                        //기본 BGM

    [Header("FortuneLanternFestival Sound Effect")]
    public float scattersounddelay;

    private const string SOUND_SCATTER_HIT_DRAGONUP = "018_FX_scatter_hit_2";//스캐터 히트시 중국용이 스캐터를 던지는연출
    private const string SOUND_FREESPIN_IN = "018_FX_bonus_intro";          //프리스핀 인트로
    private const string SOUND_BONUS_IN = "018_FX_bonus_intro_2";           //보너스 (픽모드진입하기전 사가리도는연출) 발동시
    private const string SOUND_FREESPIN_POPUP_IN = "018_FX_freespin_popup";//FREESPIN 팝업
    private const string SOUND_FREESPIN_POPUP_OUT = "018_FX_freespin_popup";//FREESPIN 팝업
    private const string SOUND_FREESPIN_LANTERN_WIN = "018_fx_freespin_linterns_2";//프리스핀 - 라디에이터랜턴 치는소리


    #region FREE_VARIABLE
    /// <summary>
    /// ActiveMulti waits ActiveMultiTime - 1 seconds, so the default 1.5 gives a 0.5 second pause,
    /// and a value of 1 or less makes the wait end at once.
    /// </summary>
    public float ActiveMultiTime = 1.5f;
    /// <summary>
    /// Extra pause after a multiplier prize; PrizeMulti skips it when the spin is also a big win.
    /// </summary>
    public float PrizeMultiTime = 3f;
    /// <summary>
    /// Reset when reel 0 stops and incremented by reels 0 to 3 that show symbol 200; reels 3 and 4
    /// need it above 0 and above 1 before they highlight.
    /// </summary>
    private int ScatterCounter;
    #endregion

    #region SCATTER_VARIABLE
    public float ScatterDragonTime = 2.67f;
    /// <summary>
    /// HitTrigger and HitEventWin set this false and then block until something else sets it true,
    /// so an unset flag holds the win queue indefinitely.
    /// </summary>
    public bool ParticleOver;
    #endregion

    #region BONUS_VARIABLE
    /// <summary>
    /// HitEventJackpot waits until this becomes true, which lets the pick bonus finish before the
    /// queue moves on.
    /// </summary>
    public bool EndPick;
    /// <summary>
    /// OnFreeEnterEnter pauses at the intro popup until this is set true.
    /// </summary>
    public bool EnterClicked;
    #endregion

    /// <summary>
    /// Runs the base setup first, then stores the free-spin BGM name that OnFreeEnterEnter plays
    /// later, and starts the base reel BGM looping.
    /// </summary>
    protected override void StateInit()
    {
        base.StateInit();
        Singleton<BaseSlotMachine>.instance.SOUND_BONUSREEL_BG = "018_bgm_freespin_linterns";
        Singleton<BaseSlotMachine>.instance.reelSoundDelay = ReelStopSoundDelaySeconds;
        FadeBGMdelaytime = 1f;
        IsMutableBGM = false;
        IsScatterSound = false;
        GameManager.SoundBg(SOUND_REEL_BG, true);

    }

    /// <summary>
    /// Values the jackpot texts last showed, so each new tween starts from them; before the first
    /// update they are all zero, so the first count runs up from 0.
    /// </summary>
    private long[] preJackpotValue = new long[5];

    /// <summary>
    /// Does nothing when no SlotBet exists. Pot values come from the total bet and the spin's
    /// progressive data. For example, if Major last showed 1000 and the new pot is 1200, its text
    /// counts from 1000 to 1200 over 2 seconds.
    /// </summary>
    public override void UpdateOnProgressive(bool bSpinResponse = true)
    {
        if (SlotBet.instance == null)
            return;
        //유저의 진행 잭팟.
        var progressive = SpinResult.Progressive;

        UnityEngine.Debug.Log(progressive);
        //베팅 액수. 
        var totalBet = SlotBet.instance.TotalBet;
        //프로그레시브 잭팟 계산.
        var jackpots = UserInfoManager.instance.GetMultiPot(totalBet, progressive);
        //프로그레시브 잭팟 보이기


        JackpotTextMajor.gameObject.KillTween();
        JackpotTextMaxi.gameObject.KillTween();
        JackpotTextMega.gameObject.KillTween();

        JackpotTextMajor.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[2], jackpots[2], 2f));
        JackpotTextMaxi.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[3], jackpots[3], 2f));
        JackpotTextMega.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[4], jackpots[4], 2f));


        // The returned array becomes the next starting point, so it must have at least five
        // entries for indices 2 to 4.
        preJackpotValue = jackpots;

        // Wilds are cleared only on a real spin response during free spins.
        if (bSpinResponse && IsFreeSpinMode)
        {
            Singleton<FortuneLanternFestivalLanternManager>.instance.ClearWild();
        }
    }


    /// <summary>
    /// Hides any multiplier win text left over from the previous spin.
    /// </summary>
    public override void OnSpinStart()
    {
        Singleton<FortuneLanternFestivalMultitextManager>.instance.StopHit();
    }

    /// <summary>
    /// During free spins the lanterns are launched once the spin request returns.
    /// </summary>
    public override void OnSpinRequestCallback()
    {
        if (IsFreeSpinMode)
        {
            Singleton<FortuneLanternFestivalLanternManager>.instance.GoLanterns();
        }
    }

    /// <summary>
    /// Scans positions 1 to 4 of the stopped reel for symbol 200. Example: if it shows on reels 1
    /// and 2, the counter is 2 by reel 2, so reels 3 and 4 highlight it when present. If reels 0 to
    /// 2 lack it, the counter stays 0 and neither reel 3 nor reel 4 highlights.
    /// </summary>
    public override void OnReelDown(int index)
    {
        var NormalSymbol = false;

        // Starting at 1 leaves position 0 out of the check.
        for (var i = 1; i < 5; i++)
        {
            if (Singleton<BaseSlotMachine>.instance.reels[index].symbols[i].GetCurrentIndex() == 200) NormalSymbol = true;
        }
        // The reset relies on reel 0 being reported before the others in each spin.
        if (index == 0) ScatterCounter = 0;
        if (index == 0) { if (NormalSymbol == true) { Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol(); ScatterCounter++; } }
        if (index == 1) { if (NormalSymbol == true) { Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol(); ScatterCounter++; } }
        if (index == 2) { if (NormalSymbol == true) { Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol(); ScatterCounter++; } }
        if (index == 3) { if (ScatterCounter > 0) { if (NormalSymbol == true) { Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol(); ScatterCounter++; } } }
        // Reel 4 only highlights and does not add to the counter, since no later reel reads it.
        if (index == 4) { if (ScatterCounter > 1) { if (NormalSymbol == true) { Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol(); } } }

        // Runs on every reel whether or not anything was highlighted.
        Singleton<BaseSlotMachine>.instance.reels[index].PlayUnuseSymbol();
    }


    /// <summary>
    /// Normal wins are registered as trigger, prize, jackpot, big win, then scatter. Free-spin wins
    /// are registered as prize, the two multiplier steps, big win, then scatter.
    /// </summary>
    public override void SetHitEvent()
    {
        // The trigger step applies when the trigger manager reports a count above zero.
        NormalWinQueue.Add(new QueueEvent(() => (Singleton<FortuneLanternFestivalJackpotTrigger>.instance.isExist() > 0), HitTrigger));
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.instance.IsPrize, HitEventWin, ApplyCoinNormalNew));
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.instance.IsJackpot, HitEventJackpot));
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWinNew));
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.instance.IsPrizeScatter, HitEventScatter));

        FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.instance.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormalNewNMulti));
        // Both multiplier steps share the ExistWildMulti predicate, so activation and payout go
        // together.
        FreeWinQueue.Add(new QueueEvent(Singleton<FortuneLanternFestivalLanternManager>.instance.ExistWildMulti, ActiveMulti));
        FreeWinQueue.Add(new QueueEvent(Singleton<FortuneLanternFestivalLanternManager>.instance.ExistWildMulti, PrizeMulti, ApplyCoinMulty));
        FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.instance.IsPrizeScatter, OnFreeScatterHitEnter));
    }

    /// <summary>
    /// Only acts on a spin with a positive total. The coin tally is applied here only when there is
    /// no jackpot win and NormalWin equals MultiWin, meaning no multiplier raised it. Example:
    /// NormalWin 500 and MultiWin 500 applies now, while MultiWin 2500 does not. NormalWin is added
    /// in either case.
    /// </summary>
    protected void ApplyCoinNormalNewNMulti()
    {
        if (SpinResult.TotalWin > 0)
        {
            if (Singleton<BaseJackpotManager>.instance.GetJackpotWin() <= 0 && (SpinResult.NormalWin == SpinResult.MultiWin))
            {
                UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
            }
            AddCoin(SpinResult.NormalWin, 0.01f);
        }
    }

    /// <summary>
    /// Passes the normal win as both start and end value, so the text shows it without counting up.
    /// </summary>
    protected override IEnumerator OnFreeWinPrizeEnter()
    {
        Singleton<FortuneLanternFestivalMultitextManager>.instance.ShowNormalHit(SpinResult.NormalWin, SpinResult.NormalWin, 0.1f);
        Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
        Singleton<FortuneLanternFestivalLanternManager>.instance.PrizeWildNormal();
        yield return WaitOrSkip(freeWinPrizeTime);
    }

    /// <summary>
    /// Switches the wilds to their multiplier intros and plays the lantern hit sound before the
    /// short pause.
    /// </summary>
    IEnumerator ActiveMulti()
    {
        Singleton<FortuneLanternFestivalLanternManager>.instance.ActiveWildMulti();
        GameManager.SoundPlay(SOUND_FREESPIN_LANTERN_WIN);
        yield return new WaitForSeconds(ActiveMultiTime - 1);
    }

    /// <summary>
    /// On a big win the multiplier text is hidden rather than counted. HitEventBigWin, queued after
    /// this step under IsBigWin, does its own waiting, so the final pause is skipped then.
    /// </summary>
    IEnumerator PrizeMulti()
    {
        if (Singleton<BasePrizeManager>.instance.IsBigWin())
        {
            Singleton<FortuneLanternFestivalMultitextManager>.instance.StopHit();
        }
        else
        {
            Singleton<FortuneLanternFestivalMultitextManager>.instance.ShowMultiHit(SpinResult.NormalWin, SpinResult.MultiWin, 1f);
        }

        yield return new WaitForSeconds(1f);
        Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
        Singleton<FortuneLanternFestivalLanternManager>.instance.PrizeWildMulti();

        if (!Singleton<BasePrizeManager>.instance.IsBigWin())
        {
            yield return new WaitForSeconds(PrizeMultiTime);
        }
    }

    /// <summary>
    /// Sends the trigger and plays its hit sound. With no regular prize it waits at least 3.5
    /// seconds and then for ParticleOver. With a prize it returns at once, and HitEventWin makes
    /// the same wait.
    /// </summary>
    IEnumerator HitTrigger()
    {
        ParticleOver = false;

        Singleton<BasePrizeManager>.instance.StopPrizeSymbol();
        Singleton<FortuneLanternFestivalJackpotTrigger>.instance.MoveTrigger();

        GameManager.SoundPlay(SOUND_REELSTOP_TRIGGER_HIT);

        if (!Singleton<BasePrizeManager>.instance.IsPrize())
        {
            yield return new WaitForSeconds(3.5f);
            yield return new WaitUntil(() => ParticleOver);
        }
    }

    /// <summary>
    /// When a trigger is present this waits on ParticleOver like HitTrigger. Otherwise it waits
    /// winPrizeTime, and twice that under auto spin.
    /// </summary>
    protected override IEnumerator HitEventWin()
    {
        Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
        if (Singleton<FortuneLanternFestivalJackpotTrigger>.instance.isExist() > 0)
        {
            ParticleOver = false;
            yield return new WaitForSeconds(3.5f);
            yield return new WaitUntil(() => ParticleOver);
        }
        else
        {
            yield return WaitOrSkip(winPrizeTime);
            if (BaseSlotUI.instance.autoSpin)
            {
                yield return WaitOrSkip(winPrizeTime);
            }
        }

    }
    /// <summary>
    /// The registered BaseJackpotManager must be a FortuneLanternFestivalJackpotManager, because
    /// the cast result is used directly.
    /// </summary>
    protected override IEnumerator HitEventJackpot()
    {
        EndPick = false;
        GameManager.SoundPlay(SOUND_BONUS_IN);
        (Singleton<BaseJackpotManager>.instance as FortuneLanternFestivalJackpotManager).Show();
        yield return new WaitUntil(() => EndPick);
    }

    /// <summary>
    /// Big-win length comes from the total win. After it ends, the coin tally is applied with a
    /// zero duration. The closing pause is 1 second, or lastDelaytime + 1 when the event was
    /// skipped.
    /// </summary>
    protected override IEnumerator HitEventBigWin()
    {
        Singleton<FortuneLanternFestivalMultitextManager>.instance.StopHit();
        if (Singleton<BasePrizeManager>.instance.IsPrize())
        {
            Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
        }
        float bigwintime = GameManager.instance.GetBigWinTime(SpinResult.TotalWin);

        yield return WaitOrSkip(bigwintime);

        GameManager.instance.StopBigWin();
        WinCoin.instance.Stop();
        UserInfoManager.Point.ApplyNewCoin(0);
        yield return new WaitForSeconds(bSkipEvent ? WinManager.instance.lastDelaytime + 1 : 1);
        (Singleton<BaseJackpotManager>.instance as FortuneLanternFestivalJackpotManager).StopHitWinners();
    }

    /// <summary>
    /// Clears prize and jackpot highlights, plays the scatters, and only after scatterHitTime marks
    /// the free-spin entry.
    /// </summary>
    protected override IEnumerator HitEventScatter()
    {
        Singleton<BasePrizeManager>.instance.StopPrizeSymbol();
        Singleton<BaseJackpotManager>.instance.StopJackpotSymbols();
        Singleton<BasePrizeManager>.instance.WallSwitch(true);
        Singleton<BaseSlotMachine>.instance.PlayScatterSymbols();

        yield return WaitOrSkip(scatterHitTime);

        IsEnterFreespin = true;
    }

    /// <summary>
    /// Resets the free-spin total and flags, then plays the dragon and popup, waits 3 seconds and a
    /// further 1, and shows the bonus symbols. It then waits for EnterClicked, switches the button
    /// and reel strips, and starts the first free spin.
    /// </summary>
    protected override IEnumerator OnFreeEnterEnter()
    {
        m_FreespinWins = 0;

        IsFreeSpinMode = true;
        EnterClicked = false;

        Sound.PauseBg();


        // 스캐터 발동시 용 연출.
        (Singleton<BaseSlotMachine>.instance as FortuneLanternFestivalSlotMachine).ShowScatterDragon();
        // 스캐터 히트날려주는 소리.
        GameManager.SoundPlay(SOUND_SCATTER_HIT_DRAGONUP);

        Singleton<FortuneLanternFestivalFreeSpinManager>.instance.GoBonus();
        GameManager.SoundPlay(SOUND_FREESPIN_POPUP_IN);
        Singleton<BasePrizeManager>.instance.WallSwitch(false);

        yield return new WaitForSeconds(3f);

        GameManager.SoundPlay(SOUND_FREESPIN_IN);
        yield return new WaitForSeconds(1.0f);

        (Singleton<BaseSlotMachine>.instance as FortuneLanternFestivalSlotMachine).ReelInitDisplaySymbolsBonus(true);

        yield return new WaitUntil(() => EnterClicked);
        SpinButton.instance.SetMode(SpinButtonMode.FREE_SPIN);
        // The win counter is kept when in bankrupt mode.
        if (!IsBankruptMode)
            WinCoin.instance.Clear();
        Singleton<BaseJackpotManager>.instance.StopJackpotSymbols();
        Singleton<BasePrizeManager>.instance.StopPrizeSymbol();
        // Speed mode 1 loads strip set 1; any other value loads set 2.
        if (Singleton<BaseSlotMachine>.instance.isSpeedMode == 1)
        {
            Singleton<BaseSlotMachine>.instance.ChangeReelStrips(false, 1);
        }
        else
        {
            Singleton<BaseSlotMachine>.instance.ChangeReelStrips(false, 2);
        }

        OnEnterFreeSpin();
        SpinButton.instance.UpdateInSlotInfo(SpinResult.FreeSpin);

        // Example: with freeEnterTime 2, it waits 1 second, then fades the popup sound over 1
        // second while waiting another 1.
        yield return new WaitForSeconds(freeEnterTime / 2f);
        StartCoroutine(FadeEffect(freeEnterTime / 2f, SOUND_FREESPIN_POPUP_OUT));
        yield return new WaitForSeconds(freeEnterTime / 2f);

        GameManager.SoundBg(Singleton<BaseSlotMachine>.instance.SOUND_BONUSREEL_BG, true);

        OnChangeState(GameState.SPIN_START);
    }

    /// <summary>
    /// Runs the base handling first, then fades the BGM, hides multiplier text and closes the
    /// bonus, and schedules the return of the base music.
    /// </summary>
    public override void OnEndFreeSpin()
    {
        base.OnEndFreeSpin();

        StartCoroutine(FadeBGM());
        Singleton<FortuneLanternFestivalMultitextManager>.instance.StopHit();
        Singleton<FortuneLanternFestivalFreeSpinManager>.instance.EndBonus();
        // 프리 스핀 종료시!! 인게임 팝업 뜰때
        GameManager.SoundPlay(SOUND_FREESPIN_POPUP_OUT);

        StartCoroutine(StartFreeEnd());
    }

    /// <summary>
    /// Example: freeExitTime 5 waits 1.7 seconds, fades the popup sound over 1 second, then
    /// restarts the reel BGM.
    /// </summary>
    IEnumerator StartFreeEnd()
    {
        yield return new WaitForSeconds(freeExitTime - 3.3f);
        StartCoroutine(FadeEffect(1f, SOUND_FREESPIN_POPUP_OUT));
        yield return new WaitForSeconds(1f);
        GameManager.SoundBg(SOUND_REEL_BG, true);

    }
    /// <summary>
    /// Volume falls by deltaTime / FadeBGMdelaytime each frame, so with the value 1 set in
    /// StateInit it reaches zero in about a second. It stops early if the game leaves the SLOT
    /// state, and the background is paused either way.
    /// </summary>
    IEnumerator FadeBGM()
    {
        var volume = 1.0f;

        while (volume > 0 && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
        {
            volume -= Time.deltaTime / FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }

        Sound.PauseBg();
    }

    /// <summary>
    /// Same linear fade as FadeBGM but for one named sound, with no state check and no pause at the
    /// end.
    /// </summary>
    IEnumerator FadeEffect(float Fadedelaytime, string name)
    {
        var volume = 1.0f;

        while (volume > 0)
        {
            volume -= Time.deltaTime / Fadedelaytime;
            Sound.ChangeVolume(volume, name);
            yield return null;
        }
    }
}

/// <summary>
/// Index 15 is the trigger state: the symbol keeps its art on Default and shows a separate trigger
/// object on top.
/// </summary>
public class FortuneLanternFestivalSymbols : BaseSymbol
{
    [SerializeField]
    private Animator TriggerAnim;
    [SerializeField]
    private GameObject Trigger;

    /// <summary>
    /// True during the second after firing restores the symbol, so ChangeSymbolIndex leaves the
    /// trigger object visible until TriggerFire hides it.
    /// </summary>
    private bool Firing = false;
    private void DeactiveTrigger()
    {
        Trigger.SetActive(false);
    }

    /// <summary>
    /// Records index + 1 for this symbol's reel in the slot machine's array; TriggerFire later
    /// resolves that value back to a symbol.
    /// </summary>
    public override void SetOnTrigger(int index, int reelNum)
    {
        (Singleton<BaseSlotMachine>.instance as FortuneLanternFestivalSlotMachine).m_SymbolOriginalIndex[m_MyReelNum] = index + 1;
        ChangeSymbolIndex(15, true);
    }

    /// <summary>
    /// Entering 15 sets currentIndex directly and returns without calling the base method. Leaving
    /// 15 hides the trigger unless a fire is in progress, then the base change runs.
    /// </summary>
    public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
    {
        if (symbolIndex == 15)
        {
            SymbolAnim.Play("Default");
            Trigger.SetActive(true);
            currentIndex = symbolIndex;
            return;
        }
        else
        {
            if (GetCurrentIndex() == 15 && !Firing)
            {
                DeactiveTrigger();
            }
        }
        base.ChangeSymbolIndex(symbolIndex, bAppear);
    }

    public override void ChangeSymbolAction(Symbol_Action action)
    {
        // In the trigger state, Idle also plays the trigger's own idle clip; the base action still
        // runs afterward.
        if (GetCurrentIndex() == 15)
        {
            if (action == Symbol_Action.Idle) TriggerAnim.Play("15");
        }
        base.ChangeSymbolAction(action);
    }

    public void TriggerAction()
    {
        if (GetCurrentIndex() == 15)
        {
            TriggerAnim.Play("Action");
        }
    }

    public void FireTrigger()
    {
        StartCoroutine(TriggerFire());
    }

    /// <summary>
    /// The fire clip plays for 2.83 seconds before the symbol switches back, then the trigger stays
    /// visible 1 more second.
    /// </summary>
    IEnumerator TriggerFire()
    {
        TriggerAnim.Play("Fire");
        yield return new WaitForSeconds(2.83f);
        Firing = true;

        var tmpIndex = (Singleton<BaseSlotMachine>.instance.reels[m_MyReelNum] as FortuneLanternFestivalReels).GetCurrentSymbolIndex((Singleton<BaseSlotMachine>.instance as FortuneLanternFestivalSlotMachine).m_SymbolOriginalIndex[m_MyReelNum]);
        ChangeSymbolIndex(tmpIndex, true);

        yield return new WaitForSeconds(1.0f);
        Firing = false;
        DeactiveTrigger();
    }

    public void PlayScatterDragon()
    {
        SymbolAnim.Play("200_03");
    }

}


/// <summary>
/// m_MyId maps to the overlay grid as row id / 5 and column id % 5, so id 7 reads [1, 2]. Overlay
/// values 2, 5 and 8 choose the animation, and any other value plays nothing.
/// </summary>
public class FortuneLanternFestivalWildSymbols : MonoBehaviour
{
    private Animator m_Anim;
    private int m_MyId;

    private int[,] Map;
    private bool Locking;

    public void SetMyId(int id)
    {
        m_MyId = id;
    }

    /// <summary>
    /// This is where m_Anim is fetched, so it must run before the other animation methods.
    /// </summary>
    public void ShowLock()
    {
        Locking = true;
        m_Anim = this.gameObject.GetComponent<Animator>();
        m_Anim.Play("Lock");
    }

    public void PrizeNormal()
    {
        m_Anim.Play("x0");
    }

    public void NonPrizeNormal()
    {
        m_Anim.Play("LockBlack");
    }

    public void ActiveSymbolMulti()
    {
        Map = BaseSlotManager.instance.SpinResult.Overlay;
        switch (Map[m_MyId / 5, m_MyId % 5])
        {
            case 2:
                m_Anim.Play("x2intro");
                break;
            case 5:
                m_Anim.Play("x5intro");
                break;
            case 8:
                m_Anim.Play("x8intro");
                break;
        }
    }

    public void PrizeSymbolMulti()
    {
        Map = BaseSlotManager.instance.SpinResult.Overlay;
        switch (Map[m_MyId / 5, m_MyId % 5])
        {
            case 2:
                m_Anim.Play("x2");
                break;
            case 5:
                m_Anim.Play("x5");
                break;
            case 8:
                m_Anim.Play("x8");
                break;
        }
    }

    public void StopPrize()
    {
        m_Anim.Play("100");
    }

    /// <summary>
    /// Only locked wilds fade out. The LockEnd clip gets 0.42 seconds before the wild returns to
    /// Default and unlocks.
    /// </summary>
    public void Clear()
    {
        if (Locking)
        {
            StartCoroutine(FadeOut());
        }
    }

    IEnumerator FadeOut()
    {
        m_Anim.Play("LockEnd");
        yield return new WaitForSeconds(0.42f);
        m_Anim.Play("Default");
        Locking = false;
    }
}
/// <summary>
/// ShowSelectPopup resets the flags. The first SelectedPopup call then sends the choice and waits
/// for the reply, which sets the free-spin count. It then flags the slot manager, choosing respin
/// mode when type is 0, and after 3.5 seconds marks the selection finished.
/// </summary>
public class FortunePhoenixFreespinManager : Singleton<FortunePhoenixFreespinManager>
{
    /// <summary>
    /// Order matters: SELECT_1 + type gives SELECT_1 for type 0 and SELECT_2 for type 1.
    /// </summary>
    public enum PopupAnimType { DIRECT, INTRO, SELECT_1, SELECT_2, OUT }
    public enum FreeSpinSype { NONE, RESPIN, FREESPIN }
    /// <summary>
    /// Set only by HandleSelectBonus; DoSelectedPopup waits on it.
    /// </summary>
    private bool isCallBack;
    private int freeSpins;

    /// <summary>
    /// Cleared on the first selection, so further clicks are ignored until ShowSelectPopup runs
    /// again.
    /// </summary>
    private bool NotSelected = true;
    Canvas myCanvas;


    [SerializeField] private GameObject BonusPopup;
    [SerializeField] private Animator PopupAnim;
    [SerializeField] private TMPro.TextMeshPro ResultText;
    [SerializeField] private GameObject DirectBG;
    [SerializeField] private Animator BGAnim;
    [SerializeField] private Transform JackpotUI;
    [SerializeField] private GameObject Indicator;

    /// <summary>
    /// Jackpot UI height in the normal layout and in the respin layout.
    /// </summary>
    private readonly Vector3 JackpotUIIdle = new Vector3(0, 3.07f, 0);
    private readonly Vector3 JackpotUIRespin = new Vector3(0, 3.47f, 0);

    /// <summary>
    /// The canvas camera is assigned only when an object named SlotCamera exists.
    /// </summary>
    private void Start()
    {
        DeactiveAll();
        myCanvas = transform.GetComponent<Canvas>();
        if(GameObject.Find("SlotCamera")!=null)
            myCanvas.worldCamera = GameObject.Find("SlotCamera").GetComponent<Camera>();
    }
    public void ShowSelectPopup()
    {
        DeactiveAll();
        BonusPopup.SetActive(true);
        PopupAnim.Play(PopupAnimType.INTRO.ToString());
        isCallBack = false;
        NotSelected = true;
    }

    public void SelectedPopup(int type)
    {
        if (NotSelected)
            StartCoroutine(DoSelectedPopup(type));
    }

    IEnumerator DoSelectedPopup(int type)
    {
        NotSelected = false;
        NetworkManager.instance.SelectBonus("OOOO-HIJK-9ABC-DEFHIJKLMN", type, (jData) =>
        {
            HandleSelectBonus(jData);
        });
        yield return new WaitUntil(() => isCallBack);
        if (type == 0)
        {
            (BaseSlotManager.instance as FortunePhoenixSlotManager).isRespinMode = true;
        }
        (BaseSlotManager.instance as FortunePhoenixSlotManager).Selected = true;
        GameManager.SoundPlay((BaseSlotManager.instance as FortunePhoenixSlotManager).SOUND_FREESPINMODE_CLICK);
        PopupAnim.Play((PopupAnimType.SELECT_1 + type).ToString());
        yield return new WaitForSeconds(3.5f);
        (BaseSlotManager.instance as FortunePhoenixSlotManager).SelectedEnd = true;
    }

    /// <summary>
    /// The reply must hold free_spin as integer text, or int.Parse throws before isCallBack is set.
    /// </summary>
    public void HandleSelectBonus(JToken jData)
    {
        SetFreeSpins(int.Parse(jData["free_spin"].ToString()));
        isCallBack = true;
    }

    public void SetFreeSpins(int FreeSpins)
    {
        freeSpins = FreeSpins;
    }

    public int GetFreeSpins()
    {
        return freeSpins;
    }

    private void DeactiveAll()
    {
        BonusPopup.SetActive(false);
        DirectBG.SetActive(false);
        JackpotUI.localPosition = JackpotUIIdle;
        BGAnim.Play("1");
    }

    /// <summary>
    /// Showing plays the DIRECT clip and switches to the respin layout a second later. Hiding
    /// restores the idle layout at once.
    /// </summary>
    public void ShowRespinMode(bool show)
    {
        BonusPopup.SetActive(show);
        if (show)
            StartCoroutine(RespinShow());
        else
        {
            DirectBG.SetActive(false);
            JackpotUI.localPosition = JackpotUIIdle;
            BGAnim.Play("1");
        }
    }


    IEnumerator RespinShow()
    {
        PopupAnim.Play(PopupAnimType.DIRECT.ToString());
        yield return new WaitForSeconds(1.0f);
        DirectBG.SetActive(true);
        JackpotUI.localPosition = JackpotUIRespin;
        BGAnim.Play("2");
    }

    /// <summary>
    /// The format groups thousands and always keeps one digit, so 1234567 becomes "1,234,567" and 0
    /// becomes "0".
    /// </summary>
    public void ShowResult()
    {
        ResultText.text = string.Format("{0:##,##0}", BaseSlotManager.instance.GetFreeWins());
        StartCoroutine(DoShowResult());
    }

    /// <summary>
    /// Restores the idle layout 2 seconds into the OUT clip and hides the popup 2 seconds after
    /// that.
    /// </summary>
    IEnumerator DoShowResult()
    {
        BonusPopup.SetActive(true);
        PopupAnim.Play(PopupAnimType.OUT.ToString());
        yield return new WaitForSeconds(2.0f);
        DirectBG.SetActive(false);
        JackpotUI.localPosition = JackpotUIIdle;
        BGAnim.Play("1");
        yield return new WaitForSeconds(2.0f);
        BonusPopup.SetActive(false);
    }

    public void ShowResult(long result)
    {
        ResultText.text = string.Format("{0:##,##0}", result);
        StartCoroutine(DoShowResult());
    }
}
/// <summary>
/// Remaining spins show as one object per slot, taken from a set of 3, 4 or 5 that matches the
/// starting count.
/// </summary>
public class FortunePhoenixIndicator : Singleton<FortunePhoenixIndicator>
{
    public GameObject[] Spins = new GameObject[5];
    public GameObject[] Spins3 = new GameObject[5];
    public GameObject[] Spins4 = new GameObject[5];
    public GameObject[] Spins5 = new GameObject[5];

    [HideInInspector]
    public Animator[] SpinsAnim;
    public int leftSpin = 0;
    public GameObject[] Indicators;
    public Animator IndicatorsAnim;
    int initValue = 0;

    /// <summary>
    /// Values 3 and 4 pick their own sets, and any other value uses the 5 set. The indicator turned
    /// on is the one at index value - 3, so 5 turns on index 2.
    /// </summary>
    public void SetInitValue(int value)
    {
        initValue = value;
        switch (value)
        {
            case 3:
                Spins = Spins3;
                break;
            case 4:
                Spins = Spins4;
                break;
            case 5:
            default:
                Spins = Spins5;
                break;

        }
        SpinsAnim = new Animator[Spins.Length];

        for (int i = 0; i < Spins.Length; i++)
        {
            SpinsAnim[i] = Spins[i].GetComponent<Animator>();
        }

        for (int i = 0; i < Indicators.Length; i++)
        {
            if (i == value - 3)
            {
                Indicators[i].SetActive(true);
                IndicatorsAnim = Indicators[i].GetComponent<Animator>();
                // Hides every spin object of the set chosen above, so the count starts empty.
                DeactiveAll();
            }
            else
            {
                Indicators[i].SetActive(false);
            }

        }

        IndicatorsAnim.Play("INTRO");
    }

    public void Close(float delay = 0)
    {
        IndicatorsAnim.Play("OUT");
        StartCoroutine(DoClose(delay));
    }

    /// <summary>
    /// Uses initValue - 3, the same index SetInitValue turned on.
    /// </summary>
    IEnumerator DoClose(float delay)
    {
        yield return new WaitForSeconds(delay);
        Indicators[initValue - 3].SetActive(false);
    }

    /// <summary>
    /// Stores value - 1 clamped to the set. Example with five slots: 3 gives slot 2 and 9 gives
    /// slot 4. For 0 the previous slot hides and nothing new shows. The early return compares
    /// before clamping, so 0 after slot 0 still hides it.
    /// </summary>
    public void SetLeftSpin(int value)
    {
        if (value - 1 == leftSpin) return;
        this.StartCoroutine(HideSymbol(leftSpin));
        leftSpin = Mathf.Clamp(value - 1, 0, Spins.Length - 1);

        if (value != 0)
        {
            Spins[leftSpin].SetActive(true);
            SpinsAnim[leftSpin].Play("Show");
            GameManager.SoundPlay((BaseSlotManager.instance as FortunePhoenixSlotManager).SOUND_INDICATORNUM);
        }
    }

    void DeactiveAll()
    {
        for (int i = 0; i < Spins.Length; i++)
        {
            Spins[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides only a visible slot, giving its Hide clip 1 second first.
    /// </summary>
    IEnumerator HideSymbol(int index)
    {
        if (Spins[index].activeSelf)
        {
            SpinsAnim[index].Play("Hide");
            yield return new WaitForSeconds(1.0f);
            Spins[index].SetActive(false);
        }
    }

}
/// <summary>
/// Adds nothing to BaseJackpotManager.
/// </summary>
public class FortunePhoenixJackpotManager : BaseJackpotManager
{

}
