using System.Collections;
using UnityEngine;

/// <summary>
/// Slot machine controller for this theme: scatters on the middle reels lead to free spins, and a
/// spin the server marks multi_reel turns the multiplier reel, whose stop multiplies the line win
/// (normal_win) into total_win. The multiplier reel takes its bonus strip in free spins.
/// </summary>
public class GreatFortunePondSlotManager : BaseSlotManager<Slot10.SpinResponse>
{
    [Header("GreatFortunePond Sound Effect")]
    public string SOUND_REEL_BG = "010_bgm_1";
    public string SOUND_BONUS_POPUP_IN = "010_fx_popup_1";
    public string SOUND_BONUS_POPUP_OUT = "010_fx_popup_2";
    public string SOUND_MULTI_REEL = "010_fx_multi_reel";
    public string SOUND_SPEED_REEL = "010_fx_speed_reel";
    public string SOUND_FISH = "010_fx_fish";
    public float scattersounddelay = 0.29f;

    public float MultiHitTimer = 1.34f;

    /// <summary>
    /// Set by the free-spin manager once its enter popup has closed.
    /// </summary>
    public bool FreeModeEnterEnd;

    private int ScatterCounter;

    protected override void StateInit()
    {
        base.StateInit();

        Singleton<BaseSlotMachine>.a.reelSoundDelay = ReelStopSoundDelaySeconds;
        IsScatterSound = false;

        GameManager.SoundBg(SOUND_REEL_BG);
    }

    public override void OnSpinStart()
    {
        Singleton<GreatFortunePondMultitextManager>.a.StopHit();
    }

    public override void OnSpinRequestCallback()
    {
        if (SpinResult.IsMultiReelSpin)
        {
            GreatFortunePondMultiSlot.a.SetTargetIndex(SpinResult.MultiReelIndex);
            if (SpinResult.MultiReelBitmap != null)
            {
                GreatFortunePondMultiSlot.a.MultireelBitmap = SpinResult.MultiReelBitmap;
            }
        }
    }

    /// <summary>
    /// Scatters (200) land on reels 1 to 3; a reel's scatter is highlighted only while every reel
    /// from 1 up to it has had one.
    /// </summary>
    public override void OnReelDown(int index)
    {
        bool scatter = false;
        for (int i = 1; i < Singleton<BaseSlotMachine>.a.reels[index].symbols.Length - 1; i++)
        {
            if (Singleton<BaseSlotMachine>.a.reels[index].symbols[i].GetCurrentIndex() == 200)
            {
                scatter = true;
            }
        }

        if (index == 0)
        {
            ScatterCounter = 0;
        }

        if (scatter && index - 1 == ScatterCounter)
        {
            Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
            ScatterCounter++;
        }
    }

    /// <summary>
    /// The line win is paid first, then the multiplier reel adds the rest of the total.
    /// </summary>
    public override void SetHitEvent()
    {
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, HitEventWin, ApplyCoinNormalNew));
        NormalWinQueue.Add(new QueueEvent(IsMultiReelSpin, HitEventMultiReel, ApplyCoinMulty));
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, HitEventScatter));

        FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormalNew));
        FreeWinQueue.Add(new QueueEvent(IsMultiReelSpin, HitEventMultiReel, ApplyCoinMulty));
        FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        FreeWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.a.IsPrizeScatter, OnFreeScatterHitEnter));
    }

    private bool IsMultiReelSpin()
    {
        return SpinResult.IsMultiReelSpin;
    }

    protected override IEnumerator OnFreeWinPrizeEnter()
    {
        Singleton<GreatFortunePondMultitextManager>.a.ShowNormalHit(0, SpinResult.NormalWin, 0.1f);
        Singleton<BasePrizeManager>.a.PlayPrizeSymbol();
        yield return WaitOrSkip(freeWinPrizeTime);
    }

    /// <summary>
    /// Turns the multiplier reel to the server's stop and counts the win up from the line win to
    /// the total; a big win leaves the count to the big-win display.
    /// </summary>
    private IEnumerator HitEventMultiReel()
    {
        GreatFortunePondMultiSlot.a.SpinStart();
        yield return new WaitUntil(() => GreatFortunePondMultiSlot.a.ReelStopping);

        if (Singleton<BasePrizeManager>.a.IsBigWin())
        {
            Singleton<GreatFortunePondMultitextManager>.a.StopHit();
        }
        else
        {
            Singleton<GreatFortunePondMultitextManager>.a.ShowMultiHit(SpinResult.NormalWin, SpinResult.TotalWin, 1f);
        }

        yield return WaitOrSkip(Mathf.Max(GreatFortunePondMultiSlot.a.PrizeTime, MultiHitTimer));
    }

    /// <summary>
    /// The enter popup is the intro: the first free spin starts as soon as it closes.
    /// </summary>
    protected override IEnumerator OnFreeEnterEnter()
    {
        FreeModeEnterEnd = false;
        GameManager.SoundPlay(SOUND_BONUS_POPUP_IN);
        Singleton<GreatFortunePondFreeSpinManager>.a.Show();
        yield return new WaitUntil(() => FreeModeEnterEnd);

        m_FreespinWins = 0;
        IsFreeSpinMode = true;
        SpinButton.instance.SetMode(SpinButtonMode.FREE_SPIN);
        if (!IsBankruptMode)
        {
            WinCoin.instance.Clear();
        }
        Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();
        Singleton<BaseSlotMachine>.a.ChangeReelStrips(false, Singleton<BaseSlotMachine>.a.isSpeedMode == 1 ? 1 : 2);
        GreatFortunePondMultiSlot.a.ChangeReelStrips(false);

        Singleton<GreatFortunePondFreeSpinManager>.a.Flower(true);
        GameManager.SoundBg(Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG);

        OnEnterFreeSpin();
        SpinButton.instance.UpdateInSlotInfo(SpinResult.FreeSpin);

        OnChangeState(GameState.SPIN_START);
    }

    public override void OnEndFreeSpin()
    {
        base.OnEndFreeSpin();
        Singleton<GreatFortunePondMultitextManager>.a.StopHit();
        GreatFortunePondMultiSlot.a.ChangeReelStrips(true);
        StartCoroutine(FreeSpinEnd());
    }

    /// <summary>
    /// Shows the result with the flowers' exit, then brings the normal music back.
    /// </summary>
    private IEnumerator FreeSpinEnd()
    {
        Sound.Stop(Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG);
        Singleton<GreatFortunePondFreeSpinManager>.a.Flower(false);
        yield return new WaitForSeconds(Singleton<GreatFortunePondFreeSpinManager>.a.ExitPopupShowTime);
        GameManager.SoundBg(SOUND_REEL_BG);
    }
}
