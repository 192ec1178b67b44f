/*
 * Drives this slot's spin flow on top of BaseSlotManager. SetHitEvent fills two queues, each entry
 * pairing a condition, a coroutine and an optional coin-apply action. In free spins,
 * OnSpinRequestCallback first stores overlay paylines and copies the response's Overlay grid into
 * RWWildLayerManager. The free-win coroutines then use that state to unlock, multiply, lock,
 * update and destroy wilds, with RedWallMultiHitManager showing the normal and multiplied amounts.
 * The class also tweens the jackpot figure and plays notable-symbol effects as reels land.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;

public class RedWallSlotManager : BaseSlotManager<Slot2.SpinResponse>
{
    [SerializeField] protected TextMeshPro jackpotText = null;
    private const string SOUND_REEL_BG = "002_BGM_Reel_spin_02_1";
    private bool startspin = false;
    private const string RW_SOUND_REEL_BG = "002_BGM_Reel_spin_02_1";
    private const string SOUND_PAYOUT = "002_FX_payout_02_1";
    [SerializeField] float m_MultyhitTimer = 0.0f;
    private long preJackpotValue;
    /// <summary>
    /// HitEventInit clears these two flags and then waits for each to become true. Nothing in this
    /// class sets them to true.
    /// </summary>
    public bool EndUnlock = false; //unlock 방식 변경으로인한 delay 리턴변수(20/06/24)
    public bool StartUnlock = false; //상동

    int ScatterCounter;

    public override void SetHitEvent()
    {
        // Normal spins register prize, jackpot, big win and scatter entries, in that order.
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, HitEventWin, ApplyCoinNormal));
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsJackpot, HitEventJackpot, ApplyCoinJackpot));
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, HitEventScatter, null));

        // In free spins, prize handling uses OnFreeWinPrizeEnter, which shows only the normal win.
        // Wild unlock, multiplier, big win, scatter and the wild end sequence are added after it.
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormalOriginalWin));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsJackpot, HitEventJackpot, ApplyCoinJackpot));
        // The condition is always true, so HitEventInit's own check decides whether anything
        // happens.
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(() => true, HitEventInit, null));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(HasWilddMulty, HitEventMultiplier, null));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, OnFreeScatterHitEnter, null));
        FreeWinQueue.Add(new BaseSlotManager.QueueEvent(SlotEnded, HitEventEnd, null));
    }

    void ApplyCoinNormalOriginalWin()
    {
        // Only the normal share is paid when NormalWin is positive and differs from TotalWin. For
        // example, with NormalWin 100 and TotalWin 300, only 100 is added. With equal values,
        // TotalWin minus the jackpot win is added.
        if (BaseSlotManager.a.SpinResult.TotalWin > 0)
        {
            if (Singleton<BasePrizeManager>.a.IsBigWin() == false)
            {
                if (SpinResult.NormalWin > 0 && SpinResult.NormalWin != BaseSlotManager.a.SpinResult.TotalWin)
                {
                    AddCoin(SpinResult.NormalWin, 0.01f);
                }
                else
                {
                    UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
                    AddCoin(BaseSlotManager.a.SpinResult.TotalWin - Singleton<BaseJackpotManager>.a.GetJackpotWin(), 0.01f);
                }    
            }
            else
            {
                // On a big win, the normal share is added only when it differs from TotalWin.
                // Otherwise nothing is added here.
                if (SpinResult.NormalWin > 0 && SpinResult.NormalWin != BaseSlotManager.a.SpinResult.TotalWin)
                {
                    AddCoin(SpinResult.NormalWin, 0.01f);
                }
            }
        }
    }

    private bool SlotEnded() //가장 최종에 실행되는 코루틴의 예외처리를 위한 함수 (20/06/30)
    {
        // Gates HitEventEnd on a positive FreeSpin count in the response.
        if (BaseSlotManager.a.SpinResult.FreeSpin > 0)
        {
            return true;
        }
        return false;
    }

    private bool HasWilddMulty() //wildmulty를 발동해야 하는지 체크
    {
        if (Singleton<BasePrizeManager>.a.IsPrize() == false)
        {
            return false;
        }
        // The multiplier is needed only when TotalWin exceeds NormalWin. For example, 300 and 100
        // leave 200, which passes the check, while equal values fail it.
        if (BaseSlotManager.a.SpinResult.TotalWin - SpinResult.NormalWin <= 0)
        {
            return false;
        }
        return RWWildLayerManager.instance.ExistWildToDestroy();
    }

    protected override IEnumerator HitEventMultiplier()
    {
        Singleton<BasePrizeManager>.a.WallSwitch(true);
        if (!Singleton<BasePrizeManager>.a.IsBigWin() && Singleton<BasePrizeManager>.a.IsPrize())
        {
            // Counts from NormalWin up to TotalWin over one second, while ApplyCoinMulty and the
            // wild and symbol animations start alongside.
            RedWallMultiHitManager.instance.ShowMultiHit(SpinResult.NormalWin, BaseSlotManager.a.SpinResult.TotalWin, 1.0f);
            ApplyCoinMulty();
            RWWildLayerManager.instance.PlayPrizeMulti();
            Singleton<BasePrizeManager>.a.PlayPrizeSymbol();

            yield return new WaitForSeconds(m_MultyhitTimer);    //지정시간보류
        }
        else
        {
            RedWallMultiHitManager.instance.HideMultiHit();
            yield break;
        }
    }

    protected override void StateInit()
    {
        base.StateInit();
        IsMutableBGM = false;
        Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG = "002_BGM_Reel_spin_02_2";
        Singleton<BaseSlotMachine>.a.reelSoundDelay = ReelStopSoundDelaySeconds;
        GameManager.SoundBg(SOUND_REEL_BG, true);
        // Gives RWDisplaySymbolManager its machine before any sort. The cast throws if the
        // BaseSlotMachine singleton is not a RedWallSlotMachine.
        RWDisplaySymbolManager.instance.GetSlotmachineInstance((RedWallSlotMachine)Singleton<BaseSlotMachine>.a);
    }

    public override void OnSpinStart()
    {
        base.OnSpinStart();
        RedWallMultiHitManager.instance.HideMultiHit();
    }

    public override void UpdateOnProgressive(bool bSpinResponse = true)
    {
        long progressiveValue = BaseSlotManager.a.SpinResult.Progressive;
        long betValue = SlotBet.instance.TotalBet;
        long currentValue = UserInfoManager.instance.GetSinglePot(betValue, progressiveValue);

        // Replaces any running tween and counts from the last shown value to the new pot over two
        // seconds. preJackpotValue starts at 0, so the first update counts up from zero.
        jackpotText.gameObject.KillTween();
        jackpotText.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue, currentValue, 2.0f));
        preJackpotValue = currentValue;
    }

    protected override IEnumerator HitEventInit() //wild lock & unlock & update
    {
        // Runs only in free spins with an unlockable wild. The flags are reset before WildUnLock,
        // so values left true from an earlier round cannot end the waits early.
        if (BaseSlotManager.a.IsFreeSpinMode && RWWildLayerManager.instance.ExistUnLockWild())
        {
            StartUnlock = false;
            EndUnlock = false;
            RWWildLayerManager.instance.WildUnLock();
            RedWallMultiHitManager.instance.HideMultiHit();
            Singleton<BasePrizeManager>.a.WallSwitch(true);

            // Total wait is both flag waits plus 0.6 and 0.9 seconds.
            yield return new WaitUntil(() => StartUnlock == true);
            yield return new WaitForSeconds(0.6f);

            yield return new WaitUntil(() => EndUnlock == true);
            yield return new WaitForSeconds(0.9f);
        }
    }

    protected void ApplyCoinMultySlot2(float Term = 1)
    {
        if (!Singleton<BasePrizeManager>.a.IsBigWin())
        {
            // Outside big wins, applies the coin and adds the full TotalWin over Term seconds,
            // with a default of one second.
            UserInfoManager.Point.ApplyNewCoin(Term);
            AddCoin(BaseSlotManager.a.SpinResult.TotalWin, Term);
        }
    }

    protected override IEnumerator HitEventEnd() //UpdateWild & WildLock 
    {
        // Stops the prize symbols and waits half a second. Then lock, update and destroy run in
        // that order, each checked only after the step before it has finished, each with its own
        // sound or animation and wait.
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();

        yield return new WaitForSeconds(0.5f);

        if (BaseSlotManager.a.IsFreeSpinMode)
        {
            if (RWWildLayerManager.instance.ExistWild())
            {
                GameManager.SoundPlay("002_FX_wild_02_3");
                RWWildLayerManager.instance.WildLock();

                CameraAnimation("s02_camera_sym_wild_lock_1");  //이펙트 붙이는 Anim 클립.
                yield return new WaitForSeconds(0.9f);
            }

            if (RWWildLayerManager.instance.ExistWildToUpdate())
            {
                GameManager.SoundPlay("002_FX_wild_02_2");
                RWWildLayerManager.instance.WildUpdate();

                CameraAnimation("s02_camera_sym_wild_lock_2");  //이펙트 붙이는 Anim 클립.
                yield return new WaitForSeconds(1.7f);
            }

            if (RWWildLayerManager.instance.ExistWildToDestroy())
            {
                RWWildLayerManager.instance.WildDestroy();
                yield return new WaitForSeconds(1.3f);
                RWWildLayerManager.instance.WildDestroyEnd();
            }

            yield return null;
        }
    }

    public override void OnEndFreeSpin()
    {
        RedWallMultiHitManager.instance.HideMultiHit();
        RWWildLayerManager.instance.EndOfFreeSpin();
        StartCoroutine(StartFreeEnd());
    }

    IEnumerator StartFreeEnd()
    {
        // Keeps the text after the first '/'. The name set in StateInit, "002_BGM_Reel_spin_02_2",
        // has no slash, so IndexOf gives -1 and the whole name is kept.
        int index = Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG.IndexOf('/') + 1;
        string BonusBgName = Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG.Substring(index, Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG.Length - index);
        Sound.Stop(BonusBgName);

        CameraAnimation("s02_camera_freespin_out");

        GameManager.SoundPlay(SOUND_PAYOUT);

        Singleton<RedWallFreeSpinManager>.a.BonusModeWinAmountOn();

        // The bonus win amount stays shown for freeExitTime before it is hidden and the base reel
        // music resumes.
        yield return new WaitForSeconds(BaseSlotManager.a.freeExitTime);
        Singleton<RedWallFreeSpinManager>.a.BonusModeWinAmountOff();

        GameManager.SoundBg(SOUND_REEL_BG, true);
    }

    public override void OnSpinRequestCallback()
    {
        if (IsFreeSpinMode)
        {
            // Overlay paylines are added without clearing first, so they build up until
            // RWOverlayPrizeManager is cleared.
            RWOverlayPrizeManager.instance.AddOverlayPrize(SpinResult.overlay_paylines);
        }

        if (IsFreeSpinMode)
        {
            // Clears the old cell values before the grid is copied in. SetPrizeList runs only
            // after every cell is written.
            RWWildLayerManager.instance.ClearUpdateInfo();
            int index = 0;
            int[,] info = SpinResult.Overlay;
            for(int i = 0; i < info.GetLength(0); i++)
            {
                for(int j = 0; j < info.GetLength(1); j++)
                {
                    // Copies row by row, so element [i, j] goes to i × columns + j. In a 3×5 grid,
                    // [1, 2] lands at 7. updateInfo must hold at least rows × columns entries.
                    RWWildLayerManager.instance.updateInfo[index] = info[i, j];
                    index++;
                }
            }
            RWWildLayerManager.instance.SetPrizeList();
        }
    }

    protected override IEnumerator OnFreeEnterEnter()
    {
        Singleton<RedWallFreeSpinManager>.a.PlayBonusModeMain();
        CameraAnimation("s02_camera_freespin_in");
        // The intro animation gets a fixed five seconds before the bonus music and the base entry
        // logic run.
        yield return new WaitForSeconds(5.0f);
        Singleton<RedWallFreeSpinManager>.a.StopBonusModeAni();
        GameManager.SoundBg(Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG, true);
        yield return base.OnFreeEnterEnter();
    }

    private void BreakPoint()
    {

    }

    protected override IEnumerator OnFreeWinPrizeEnter()
    {
        // A zero duration makes the counter show NormalWin on its first frame.
        RedWallMultiHitManager.instance.ShowNormalHit(0, SpinResult.NormalWin, 0f);
        RWOverlayPrizeManager.instance.Play();
        RWWildLayerManager.instance.PlayPrize();
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();

        // The display is cut to 1.5 seconds when a multiplier step will follow, and is 3 seconds
        // otherwise.
        if (HasWilddMulty())
        {
            freeWinPrizeTime = 1.5f;
        }
        else
        {
            freeWinPrizeTime = 3.0f;
        }

        yield return new WaitForSeconds(freeWinPrizeTime);

        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        yield break;
    }

    protected override IEnumerator HitEventBigWin()
    {
        // Plays the wild multiplier animation only when wilds are due for destruction, then hides
        // the counter before the big-win display.
        if (RWWildLayerManager.instance.ExistWildToDestroy())
        {
            RWWildLayerManager.instance.PlayPrizeMulti();
        }

        RedWallMultiHitManager.instance.HideMultiHit();

        RWWildLayerManager.instance.PlayPrize();
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();

        float bigwintime = GameManager.instance.GetBigWinTime(BaseSlotManager.a.SpinResult.TotalWin);
        yield return WaitOrSkip(bigwintime);
        GameManager.instance.StopBigWin();
        WinCoin.instance.Stop();
        UserInfoManager.Point.ApplyNewCoin(0);
        // A skipped event waits WinManager's lastDelaytime plus one second instead of one second.
        yield return new WaitForSeconds(bSkipEvent ? WinManager.instance.lastDelaytime + 1.0f : 1.0f);
    }

    public override void OnReelDown(int index)
    {
        bool hasWild = false;
        // Checks symbol slots 1 through 3 of the landed reel for index 200.
        for (int j = 1; j < 4; j++)
        {
            if (Singleton<BaseSlotMachine>.a.reels[index].symbols[j].GetCurrentIndex() == 200)
                hasWild = true;
        }
        // The counter resets when reel 0 lands, so each spin's sequence starts fresh.
        if (index == 0) ScatterCounter = 0;
        if (ScatterCounter == 0 && index == 0)
        {
            if (hasWild) //보드 중간에 와일드(200)가 있다면...
            {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                ScatterCounter++;
            }
        }
        // Reel 2 plays its effect only when reel 0 already did. For example, a wild on reel 2
        // alone plays nothing because the counter is still 0.
        if (ScatterCounter == 1 && index == 2)
        {
            if (hasWild)
            {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
                ScatterCounter++;
            }
        }
        // Reel 4 needs both earlier effects. Reels 1 and 3 never play this effect.
        if (index == 4 && ScatterCounter == 2)
        {
            if (hasWild)
            {
                Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
            }
        }
    }
}
