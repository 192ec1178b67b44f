/*
 * Game flow for Fortune Ingots, built on BaseSlotManager. StateInit sets the sounds, starts and
 * pauses the reel music, and registers the scatter-increase state. Each progressive value tweens
 * five jackpot meters. After spins outside free mode the reel music fades out and pauses.
 * Free-spin start, end and spin responses go to FortuneIngotsFreeSpinManager. A scatter hit during
 * free spins enters OnFreeScatterIncreaseAniEnter, which animates the extra spins, adds them and
 * returns to READY.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class FortuneIngotsSlotManager : BaseSlotManager<Slot1.SpinResponse>
{
    public TextMeshPro[] JackpotText;

    /// <summary>
    /// Values last shown on the meters; each new tween starts from these.
    /// </summary>
    long[] preJackpotValue = new long[5];
    
    public FortuneIngotsFreeSpinManager freeManager;

    private const string SOUND_SPEEDREEL = "001_SFX_Reel_spin_2_2";
    private const string SOUND_FREESPIN_INCREASE = "001_SFX_Scatter_Action_3";
    private const string SOUND_FREESPIN_INCREASE_ING = "001_SFX_Scatter_Action_4";
    private const string SOUND_FREESPIN_INCREASE_END = "001_scatter_4";

    public float freeIncreaseFreeSpinTime = 2.5f;
    public float freeScatterIncreaseAniTime = 2.0f;

    public string SOUND_REEL_BG = "001_BGM_Reel_spin_1";

    public override void UpdateOnProgressive(bool bSpinResponse = true)
    {
        if (null == SlotBet.instance)
            return;

        long progressiveValue = BaseSlotManager.instance.SpinResult.Progressive;

        long betValue = SlotBet.instance.TotalBet;
		
		long[] totalVal = UserInfoManager.instance.GetMultiPot(betValue, progressiveValue);

        // Needs at least five JackpotText entries and five values from GetMultiPot. Killing the
        // running tween first lets the new 2-second tween take over from the previous target
        // value.
        for (int i = 0; i < 5; i++)
        {
            JackpotText[i].gameObject.KillTween();
            JackpotText[i].gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[i], totalVal[i], 2.0f));

        }

        // Keeps the returned array itself as the start values for the next update.
        preJackpotValue = totalVal;
    }

    /// <summary>
    /// Numeric state ids passed to AddState and OnChangeState; only FREE_SCATTER_INCREASE_ANI is
    /// registered.
    /// </summary>
    private enum ExtendState
    {
        FREE_INCREASE_FREE_SPIN = 33,
        FREE_SCATTER_INCREASE_ANI = 34,
    }

    /// <summary>
    /// Timeline: 1 s, then 0.5 s, then the burst, then freeScatterIncreaseAniTime - 0.7 s, then 0.7
    /// s before the count is added. With the default of 2.0 that is 3.5 s.
    /// </summary>
    IEnumerator OnFreeScatterIncreaseAniEnter()
    {
        GameManager.SoundPlay(SOUND_FREESPIN_INCREASE);
        BaseSlotMachine.instance.PlayIncreaseFreeCount();
        yield return new WaitForSeconds(1);

        GameManager.SoundPlay(SOUND_FREESPIN_INCREASE_ING);
        yield return new WaitForSeconds(0.5f);
        //프리 횟수증가 카운트
        freeManager.IncreaseFreeSpin(BasePrizeManager.instance.GetScatterCount());

        GameManager.SoundPlay(SOUND_FREESPIN_INCREASE);

        yield return new WaitForSeconds(freeScatterIncreaseAniTime - 0.7f);
        
        GameManager.SoundPlay(SOUND_FREESPIN_INCREASE_END);
        yield return new WaitForSeconds(0.7f);
        // The same scatter count chooses the burst above and sets how many spins are added here.
        freeManager.IncreaseFreeSpinText(BasePrizeManager.instance.GetScatterCount());

        OnChangeState(GameState.READY);
    }

    protected override void StateInit()
    {
        base.StateInit();

        BaseSlotMachine.instance.reelObject.speedReelSound = SOUND_SPEEDREEL;
        BaseSlotMachine.instance.SOUND_BONUSREEL_BG = "001_BGM_Bonus_1";

        BaseSlotMachine.instance.reelSoundDelay = ReelStopSoundDelaySeconds;

        FadeBGMdelaytime = 0.5f;
        GameManager.SoundBg(SOUND_REEL_BG);
        // The music is loaded paused; OnSpinStart resumes it.
        Sound.PauseBg();

        AddState((int)ExtendState.FREE_SCATTER_INCREASE_ANI, OnFreeScatterIncreaseAniEnter);
    }

    public override void OnSpinStart()
    {
        base.OnSpinStart();

        if (!IsFreeSpinMode)
        {
            Sound.PauseBg();
            // Resuming at volume 1 undoes the mute left by FadeBGM or by the free-spin end
            // sequence.
            Sound.ResumeBg();
            Sound.ChangeVolume(1);
        }
    }

	 public override void OnReelStopAll()
    {
        if (!IsFreeSpinMode)
        {
            StartCoroutine(FadeBGM());
        }

        // The state changes right away while FadeBGM runs alongside it.
        OnChangeState(IsFreeSpinMode ? GameState.FREE_WIN : GameState.WIN);
    }

    IEnumerator FadeBGM()
    {
        float volume = 1f;

        yield return new WaitForSeconds(0.4f);

        // With 3 or 4 jackpot symbols the fade runs to silence unless the game leaves the slot
        // state. Otherwise it stops early if a new spin starts or a jackpot is active. Volume
        // drops by deltaTime / FadeBGMdelaytime each frame, about 0.5 s from 1 to 0.
        if (SpinResult.JackpotCount == 3 || SpinResult.JackpotCount == 4)
        {
            while (volume > 0 && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
            {
                volume -= Time.deltaTime / FadeBGMdelaytime;
                Sound.ChangeVolume(volume);
                yield return null;
            }
        }
        else
        {
            while (!BaseSlotMachine.instance.IsRun && volume > 0 && BaseJackpotManager.instance.IsJackpot == false && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
            {
                volume -= Time.deltaTime / FadeBGMdelaytime;
                Sound.ChangeVolume(volume);
                yield return null;
            }
        }

        // The pause is skipped if a new spin or a jackpot started, so that music keeps playing.
        if (!BaseSlotMachine.instance.IsRun && BaseJackpotManager.instance.IsJackpot == false)
        {
            Sound.PauseBg();
        }
    }

    public override void OnSpinRequestCallback()
    {
        // The free-spin manager also lowers its remaining count on every response it gets.
        freeManager.SetFreeSpin(SpinResult);
    }

	protected override void OnEndScatterHit()
	{
		OnChangeState((int)ExtendState.FREE_SCATTER_INCREASE_ANI);
	}

    public override void OnEnterFreeSpin()
    {
        freeManager.FreeStart();
    }

    public override void OnEndFreeSpin()
    {
        freeManager.FreeEnd();
    }

    /// <summary>
    /// Players needs at least four entries with RectTransforms, in the order left-up, left-down,
    /// right-up, right-down.
    /// </summary>
    public override void SetPlayerPos(GameObject[] Players)
    {
        RectTransform leftUpPos = Players[0].GetComponent<RectTransform>();
        leftUpPos.anchoredPosition = new Vector2(45.5f, 75.6f);

        RectTransform leftDownPos = Players[1].GetComponent<RectTransform>();
        leftDownPos.anchoredPosition = new Vector2(45.6f, -96f);

        RectTransform rightUpPos = Players[2].GetComponent<RectTransform>();
        rightUpPos.anchoredPosition = new Vector2(-46.5f, 75.6f);

        RectTransform rightDownPos = Players[3].GetComponent<RectTransform>();
        rightDownPos.anchoredPosition = new Vector2(-46.5f, -96f);
    }
}
