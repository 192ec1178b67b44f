/*
 * Game-specific slot manager that drives the spin lifecycle. From each spin response it copies the
 * extra mode, the expanding-wild map and a flattened peach hit map into shared singletons. Normal
 * spins cycle through three background tracks, which fade out once the reels settle. A scatter hit
 * leads to a cloud and a selection popup that waits for Selected, set by the bonus selection,
 * before free spins begin with the chosen count. In free spins, dropped peaches set HitPeaches,
 * which changes how the later big-win and prize events show the multiplied win.
 */
using Slot3;
using System.Collections;
using TMPro;
using UnityEngine;

public class MonkeyKingSlotManager : BaseSlotManager<Slot3.SpinResponse>
{
    [SerializeField]
    private GameObject jackpotUI;

    [SerializeField]
    protected TextMeshPro jackpotText;

    [SerializeField]
    private GameObject SelectBonusPopup;

    private string[] SOUND_REEL_BG = { "003_BGM_Reel_spin_1", "003_BGM_Reel_spin_2", "003_BGM_Reel_spin_3" };

    private const string SOUND_BONUS_CLOUD = "003_SFX_Bonus_1";
    private const string SOUND_BONUS_ENDCLOUD = "003_SFX_Bonus_03";

    public string SOUND_PEACH_DROP = "003_SFX_Peach_2";//복숭아 떨어짐 짧
    public string SOUND_PEACH_DROP2 = "003_SFX_Peach_3";//긴거

    private const string SOUND_REELSTOP_HITJACKPOT = "003_SFX_Scatter_Action_3__";//잭팟심볼이 3개이상

    private const string SOUND_REELSTOP_WILD1 = "003_SFX_wild_1"; //확장 와일드
    private const string SOUND_REELSTOP_WILD2 = "003_SFX_wild_2";//확장와일드 일반스핀
    private const string SOUND_REELSTOP_WILD2_AUTOSPIN = "003_SFX_wild_2_autospin";//확장와일드 오토스핀


    /// <summary>
    /// Counts normal spins so that OnSpinStart can pick the next SOUND_REEL_BG entry in a cycle.
    /// </summary>
    private int bgcount;//리엘 백그라운드 배열 하나씩 올리기 용도
    public bool Selected; //선택된 칸

    private bool startspin;//연속스핀이 아닌 단일스핀인지 체크
    public int UserSelectMultiply = 0; //유저가 고른 배수

    /// <summary>
    /// The last jackpot value shown. Each progressive update tweens from it, so the first tween
    /// starts at 0.
    /// </summary>
    private long preJackpotValue;
    /// <summary>
    /// Counts consecutive reels from reel 1 onward that landed a scatter during the current stop
    /// sequence.
    /// </summary>
    int ScatterCounter;

    public bool HitPeaches = false;

    /// <summary>
    /// Called by the slot machine at the start of an extra-mode reel end, so the win events of that
    /// spin are played without skipping.
    /// </summary>
    public void ExtraCantSkip()
    {
        bSkipEvent = false;
    }

    public override void SetHitEvent()
    {
        // The queue starts with HitEventInit under an always-true condition, so the per-result
        // reset and the wild expansion come before the prize events.
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(() => true, HitEventInit));
        //일반적인 결과가 나왔을때
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.instance.IsPrize, HitEventWin, ApplyCoinNormal));
        //잭팟이 터졌을때
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.instance.IsJackpot, HitEventJackpot, ApplyCoinJackpot));

        //빅윈 단계일때
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        //보너스 진입일때
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.instance.IsPrizeScatter, HitEventScatter));

        // The free-spin queue has no jackpot step. Instead HitEventFreeMultiplier, under an
        // always-true condition, runs the peach drop on every free result.
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(() => true, HitEventInit));
        //일반적인 결과가 나왔을때
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.instance.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormalOriginalWin));
        //배수가 있을때

        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(() => true, HitEventFreeMultiplier));
        //빅윈 단계일때
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        //보너스 진입일때
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.instance.IsPrizeScatter, OnFreeScatterHitEnter));
    }

    /// <summary>
    /// If NormalWin is positive and differs from TotalWin, only NormalWin is added and the rest is
    /// left to later events; for example 100 of 300. Otherwise a non-big win adds TotalWin minus
    /// the jackpot win, and a big win adds nothing here.
    /// </summary>
    void ApplyCoinNormalOriginalWin()
    {
        if (BaseSlotManager.instance.SpinResult.TotalWin > 0)
        {
            if (Singleton<BasePrizeManager>.instance.IsBigWin() == false)
            {
                if (SpinResult.NormalWin > 0 && SpinResult.NormalWin != BaseSlotManager.instance.SpinResult.TotalWin)
                {
                    AddCoin(SpinResult.NormalWin);
                }
                else
                {
                    UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
                    AddCoin(BaseSlotManager.instance.SpinResult.TotalWin - Singleton<BaseJackpotManager>.instance.GetJackpotWin());
                }
            }
            else if (SpinResult.NormalWin > 0 && SpinResult.NormalWin != BaseSlotManager.instance.SpinResult.TotalWin)
            {
                AddCoin(SpinResult.NormalWin);
            }
        }
    }

    protected override void StateInit()
    {
        base.StateInit();
        // This is the name ScoreBoardIn strips and stops when the bonus ends.
        Singleton<BaseSlotMachine>.instance.SOUND_BONUSREEL_BG = "003_BGM_Bonus_01";
        Singleton<BaseSlotMachine>.instance.reelSoundDelay = ReelStopSoundDelaySeconds;

        //릴 돌아가는 효과 넣기전 BG
        FadeBGMdelaytime = 0.5f;
        // Loads the first track and pauses it, so the first normal spin only needs to resume it.
        GameManager.SoundBg(SOUND_REEL_BG[0]);
        Sound.PauseBg();
    }

    public override void OnSpinStart()
    {
        base.OnSpinStart();
        MKMultiHitManager.instance.HideMultiHit();

        if (IsFreeSpinMode)
        {
            StartCoroutine(FreeSpinPeach());
        }
        else
        {
            Sound.ChangeVolume(1.0f);
            // Mathf.Repeat wraps the counter over the three tracks, so bgcount 4 plays index 1.
            GameManager.SoundBg(SOUND_REEL_BG[(int)Mathf.Repeat(bgcount, (SOUND_REEL_BG.Length))]);
            Sound.ResumeBg();
            bgcount++;
        }
    }

    public override void UpdateOnProgressive(bool bSpinResponse = true)
    {
        long preCoin = BaseSlotManager.instance.SpinResult.Progressive;
        long TotalBet = SlotBet.instance.TotalBet;
        long newCoin = UserInfoManager.instance.GetSinglePot(TotalBet, preCoin);

        // Kills any running jackpot tween so that two tweens never drive the text at once.
        jackpotText.gameObject.KillTween();
        jackpotText.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue, newCoin, 2.0f));

        preJackpotValue = newCoin;
    }

    public override void OnSpinRequestCallback()
    {
        // Wilds expand only in NONE mode. In the extra modes the map is reset, so ExistWildExp and
        // PlaySymbols find no expanded column.
        MKGameMode.instance.gameMode = (MKGameMode.EXTRA_BONUS_MODE)SpinResult.extra_type;
        if (MKGameMode.instance.gameMode == MKGameMode.EXTRA_BONUS_MODE.NONE)
            Singleton<MonkeyKingExpWildManager>.instance.WildExpBitmap = SpinResult.wild_exp_map;
        else
            Singleton<MonkeyKingExpWildManager>.instance.ResetWildMap();
        MKGameMode.instance.peachDrop = SpinResult.peach_drop;
        int[,] map = SpinResult.peach_hit_map;
        // Flattens peach_hit_map row by row into peachHitmap. In a 3x5 map, cell [1,2] lands at
        // index 7, so the target array must hold rows × columns entries.
        int s = 0;
        for (int i = 0; i < map.GetLength(0); i++)
        {
            for (int j = 0; j < map.GetLength(1); j++)
            {
                MKGameMode.instance.peachHitmap[s] = map[i, j];
                s++;
            }
        }
    }

    public override void OnEnterFreeSpin()
    {
        base.OnEnterFreeSpin();

        Singleton<MonkeyKingFreeSpinManager>.instance.SetSakuraActive(true);
    }

    public override void OnEndFreeSpin()
    {
        base.OnEndFreeSpin();
        Singleton<MonkeyKingFreeSpinManager>.instance.SetSakuraActive(false);
        StartCoroutine(StartFreeEnd());
    }
    /// <summary>
    /// Timeline: close the cloud, wait 2 seconds, show the board, wait freeExitTime minus 5, hide
    /// the board, then open the cloud 2 seconds later. With a freeExitTime of 8 the board stays up
    /// for 3 seconds.
    /// </summary>
    IEnumerator StartFreeEnd()
    {
        MKMultiHitManager.instance.HideMultiHit();
        Singleton<MonkeyKingFreeSpinManager>.instance.CloudControl(true);
        yield return new WaitForSeconds(2f);
        GameManager.SoundPlay(SOUND_BONUS_ENDCLOUD);
        Singleton<MonkeyKingFreeSpinManager>.instance.BonusModeEnd(true);
        yield return new WaitForSeconds(BaseSlotManager.instance.freeExitTime - 5.0f);
        Singleton<MonkeyKingFreeSpinManager>.instance.BonusModeEnd(false);
        yield return new WaitForSeconds(2f);
        Singleton<MonkeyKingFreeSpinManager>.instance.CloudControl(false);
    }

    IEnumerator FreeSpinPeach()
    {
        Singleton<MonkeyKingPeachManager>.instance.GrowPeaches();

        // Grows the peaches at the start of each free spin; the wait afterwards gates nothing.
        yield return new WaitForSeconds(spinDuration);
    }

    //BaseSlotManager override
    public override void OnReelDown(int index)
    {
        // Only rows 1 to 3 are checked for scatter index 200.
        bool isScatterSymbol = false;
        for (int i = 1; i < 4; i++)
        {
            if (Singleton<BaseSlotMachine>.instance.reels[index].symbols[i].GetCurrentIndex() == 200)
            {
                isScatterSymbol = true;
            }
        }
        // A scatter on reel 0 is never counted. Reels 1, 2 and 3 play the notable effect only
        // while every earlier reel from 1 onward had a scatter. With scatters on reels 1 and 3 but
        // not 2, only reel 1 plays.
        if (index == 0)
        {
            ScatterCounter = 0;
        }

        if (ScatterCounter == 0 && index == 1)
        {
            if (isScatterSymbol)
            {
                Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol();
                ScatterCounter++;
            }
        }
        if (ScatterCounter == 1 && index == 2)
        {
            if (isScatterSymbol)
            {
                Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol();
                ScatterCounter++;
            }
        }
        if (index == 3 && ScatterCounter == 2)
        {
            if (isScatterSymbol)
            {
                Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol();
            }
        }
    }

    IEnumerator FadeBGM()
    {
        // After the 0.4 s guard, volume drops by deltaTime / FadeBGMdelaytime each frame, so with
        // 0.5 it reaches zero in about half a second. A new spin, a jackpot or leaving the SLOT
        // state stops the fade.
        float volume = 1f;
        yield return new WaitForSeconds(.4f);//연속돌림방지
        while (Singleton<BaseSlotMachine>.instance.IsRun == false && volume > 0f && Singleton<BaseJackpotManager>.instance.IsJackpot == false && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
        {
            volume -= Time.deltaTime / FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }

        // Pauses only if no spin has started and no jackpot is running, so an interrupted fade
        // leaves the music playing.
        if (Singleton<BaseSlotMachine>.instance.IsRun == false && Singleton<BaseJackpotManager>.instance.IsJackpot == false)
        {
            Sound.PauseBg();
        }
    }
    public void OnEndBackSpin()
    {
        StartCoroutine(DirectReelDelay(true));
    }
    /// <summary>
    /// The RETURN mode changes state from OnEndBackSpin, which the slot machine calls after reel
    /// 3's back-spin.
    /// </summary>
    public override void OnReelStopAll()
    {
        if (MKGameMode.instance.gameMode == MKGameMode.EXTRA_BONUS_MODE.RETURN)
        {
            return;
        }

        bool bIsExtra = MKGameMode.instance.gameMode == MKGameMode.EXTRA_BONUS_MODE.DIRECT;

        StartCoroutine(DirectReelDelay(bIsExtra));

        if (IsFreeSpinMode == false)
            StartCoroutine(FadeBGM());

        // The state is set now and then set again by DirectReelDelay, 0.4 seconds later in
        // DIRECT mode.
        OnChangeState(IsFreeSpinMode == false ? GameState.WIN : GameState.FREE_WIN);
    }

    IEnumerator DirectReelDelay(bool bIsExtra)
    {
        // In DIRECT mode the repeated state change comes 0.4 seconds after the first one.
        float DelayTimer = (bIsExtra == true) ? 0.4f : 0.0f;
        yield return new WaitForSeconds(DelayTimer);

        OnChangeState(IsFreeSpinMode == false ? GameState.WIN : GameState.FREE_WIN);
    }

    //보너스심볼 3개등장 프리스핀진입
    protected override IEnumerator HitEventScatter()
    {
        // Cleared here so the WaitUntil below blocks until HandleSelectBonus sets it again.
        Selected = false;

        Singleton<BasePrizeManager>.instance.StopPrizeSymbol();
        Singleton<BaseJackpotManager>.instance.StopJackpotSymbols();
        MKMultiHitManager.instance.HideMultiHit();
        //보너스 심볼 3개가 나왔을때 UI 변하는 기능 
        Singleton<BasePrizeManager>.instance.WallSwitch(true);
        //보너스 심볼만 연출 실행
        Singleton<BaseSlotMachine>.instance.PlayScatterSymbols();
        //연출 실행한 만큼 대기
        yield return WaitOrSkip(scatterHitTime);
        // 보너스 UI 끄기 연출
        Singleton<BasePrizeManager>.instance.WallSwitch();
        //보너스 심볼끄기
        Singleton<BaseSlotMachine>.instance.StopSymbols();

        yield return null;
        Singleton<MonkeyKingFreeSpinManager>.instance.CloudControl(true);
        GameManager.SoundPlay(SOUND_BONUS_CLOUD);
        yield return new WaitForSeconds(0.9f);
        SelectBonusPopup.SetActive(true);

        // No timeout: the popup stays until a bonus choice arrives.
        yield return new WaitUntil(() => Selected == true);
        SelectBonusPopup.GetComponent<Animator>().SetTrigger("Close");

        yield return new WaitForSeconds(1.5f);
        SelectBonusPopup.SetActive(false);
        GameManager.SoundBg(Singleton<BaseSlotMachine>.instance.SOUND_BONUSREEL_BG, true);
        Singleton<MonkeyKingFreeSpinManager>.instance.CloudControl(false);
        yield return new WaitForSeconds(2f);
        // The chosen count is written into the spin result before IsEnterFreespin is set.
        BaseSlotManager.instance.SpinResult.FreeSpin = Singleton<MonkeyKingFreeSpinManager>.instance.GetFreeSpins();
        IsEnterFreespin = true;
    }

    //대박 당첨
    IEnumerator HitEventBigWin()
    {
        MKMultiHitManager.instance.HideMultiHit();
        // With peaches, PlayPrizeSymbol runs twice and the multiplier is shown, and only in that
        // case are the prize symbols stopped after the big win.
        if (HitPeaches)
        {
            Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
            MKMultiHitManager.instance.SetMultiplier(true);
        }

        Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();

        float bigwintime = GameManager.instance.GetBigWinTime(BaseSlotManager.instance.SpinResult.TotalWin);
        yield return WaitOrSkip(bigwintime);
        GameManager.instance.StopBigWin();
        if (HitPeaches)
        {
            Singleton<BasePrizeManager>.instance.StopPrizeSymbol();
        }
        WinCoin.instance.Stop();
        UserInfoManager.Point.ApplyNewCoin(0);
        // When skipping, the wait is lastDelaytime plus 1 second instead of a flat 1 second.
        yield return new WaitForSeconds(bSkipEvent == false ? 1.0f : WinManager.instance.lastDelaytime + 1.0f);
    }

    //복숭아 당첨
    protected override IEnumerator HitEventFreeMultiplier()
    {
        // If peaches drop, an IsDropPeach value of 2 plays the short sound and any other value the
        // long one. If none drop, the long sound plays only for a value of 3.
        if (Singleton<MonkeyKingPeachManager>.instance.DropPeaches())
        {
            HitPeaches = true;

            if (Singleton<MonkeyKingPeachManager>.instance.IsDropPeach() == 2)
            {
                GameManager.SoundPlay(((MonkeyKingSlotManager)BaseSlotManager.instance).SOUND_PEACH_DROP);
            }
            else
            {
                GameManager.SoundPlay(((MonkeyKingSlotManager)BaseSlotManager.instance).SOUND_PEACH_DROP2);
            }
        }
        else
        {
            if (Singleton<MonkeyKingPeachManager>.instance.IsDropPeach() == 3)
                GameManager.SoundPlay(((MonkeyKingSlotManager)BaseSlotManager.instance).SOUND_PEACH_DROP2);
        }
        yield return new WaitForSeconds(0.5f);
        if (HitPeaches == true)
        {
            // A big win returns here, and the BigWin event that follows in the queue shows the
            // multiplied amount (GetBigWinLevel gives 1 to any win under 12 bets: IsBigWin tells).
            if (Singleton<BasePrizeManager>.instance.IsBigWin())
            {
                Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
                MKMultiHitManager.instance.SetMultiplier(true);
                yield break;
            }
            else
            {
                // For a non-big peach win where TotalWin exceeds NormalWin, the jackpot coin is
                // applied and the counter runs from NormalWin to TotalWin over 2 seconds, for
                // example from 50 to 150.
                if (SpinResult.TotalWin - SpinResult.NormalWin > 0)
                {
                    ApplyCoinJackpot();

                    float perBigWinTime = GameManager.instance.GetPerBigWinTime(SpinResult.TotalWin);
                    MKMultiHitManager.instance.ShowMultiHit(SpinResult.NormalWin, SpinResult.TotalWin, 2.0f);
                    yield return new WaitForSeconds(2.0f);
                }
            }
        }
    }

    protected override IEnumerator OnFreeScatterHitEnter()
    {
        yield return new WaitForSeconds(freeScatterHitTime);
    }

    protected override IEnumerator HitEventInit()
    {
        // Reset for every result, so a peach hit from an earlier spin does not affect the big-win
        // or prize display of this one.
        HitPeaches = false;
        // With expanded wilds and no prize the routine waits 2.6 seconds. With a prize it waits
        // 1.1 seconds and then plays the auto-spin or manual wild sound.
        if (Singleton<MonkeyKingExpWildManager>.instance.ExistWildExp() > 0)
        {
            Singleton<MonkeyKingExpWildManager>.instance.ExpandWilds();
            GameManager.SoundPlay(SOUND_REELSTOP_WILD1);
            if (!Singleton<BasePrizeManager>.instance.IsPrize())
            {
                yield return new WaitForSeconds(2.6f);
            }
            else
            {
                yield return new WaitForSeconds(1.1f);
                if (BaseSlotUI.instance.autoSpin == true)
                {
                    GameManager.SoundPlay(SOUND_REELSTOP_WILD2_AUTOSPIN);
                }
                else
                {
                    GameManager.SoundPlay(SOUND_REELSTOP_WILD2);
                }
            }
        }
    }

    protected override IEnumerator HitEventWin()
    {
        MKMultiHitManager.instance.ShowNormalHit(0, SpinResult.NormalWin);
        Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
        // The normal-spin wait goes through WaitOrSkip, while the free-spin version below uses a
        // fixed WaitForSeconds.
        yield return WaitOrSkip(winPrizeTime);
    }

    protected override IEnumerator OnFreeWinPrizeEnter()
    {
        MKMultiHitManager.instance.ShowNormalHit(0, SpinResult.NormalWin);

        Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
        yield return new WaitForSeconds(freeWinPrizeTime);
    }
}
