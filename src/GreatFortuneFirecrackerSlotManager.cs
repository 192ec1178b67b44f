/*
 * Runs the game's spin flow on top of the base slot manager. It picks the background music for
 * each spin and loads each response's trigger map, pick map, wild overlay and free-spin data. It
 * also queues the win events that play after the reels stop. Normal spins queue, in order, the
 * trigger, prize, pick mode, big win and scatter events; free spins queue the overlay multipliers,
 * prize, big win and scatter events. Several coroutines wait on public flags (ParticleOver,
 * EndPick, ChangedOverlay, BonusGameEnd) that other components set to release them, so each flag
 * is cleared before its wait begins.
 */
using System.Collections;
using UnityEngine;

public class GreatFortuneFirecrackerSlotManager : BaseSlotManager<Slot17.SpinResponse>
{
    /// <summary>
    /// The three normal-spin background tracks, cycled by OnSpinStart.
    /// </summary>
    [Header("GreatFortuneFirecracker Sound Effect")]
    readonly string[] SOUND_REEL_BG = new string[]{
        "017_BGM_17_1_1",
        "017_BGM_17_1_2",
        "017_BGM_17_1_3",
    };
    public string SOUND_BONUS_CARD = "017_FX_17_popup";
    public string SOUND_TRIGGER = "017_FX_17_triger";
    public string SOUND_TRIGGER_FIRE = "017_FX_17_fire";
    public string SOUND_PICKMODE_FIRE = "017_FX_17_pick_firecraker";
    public string SOUND_PICKMODE_INTRO = "017_FX_17_pick_intro";
    public string SOUND_PICKMODE_BG = "017_BGM_17_2";
    public string SOUND_PICKMODE_PICK = "017_FX_17_pick_0";
    public string SOUND_PICKMODE_HIT = "017_FX_17_pick_06"; 
    public string SOUND_CARD_INTRO_POPUP = "017_FX_17_Scatter_Hit_3";
    public string SOUND_CARD_PICK = "017_FX_17_popup_click";
    public string SOUND_CARD_SHAKE = "017_FX_17_popup_02";
    public string SOUND_CARD_COINRESULT_POPUP = "017_FX_17_popup_03";
    public string SOUND_CARD_FREERESULT_POPUP = "017_FX_17_popup_04";
    public string SOUND_CARD_COINPAYOUT = "017_FX_17_Scatter_Hit_4";
    public string SOUND_BONUS_WILD = "017_FX_17_wild_dogjump";
    public string SOUND_FREE_RESULT_POPUP = "017_FX_17_popup_result";
    private const string SOUND_TRIGGER_HIT = "017_FX_17_Scatter_Hit_2";
    private const string SOUND_BONUS_PLUS = "017_FX_17_bonus_freespin";

    [SerializeField]
    GameObject JackpotUI;
    [SerializeField]
    TMPro.TextMeshPro[] JackpotTexts;
    /// <summary>
    /// The last shown value of each of the five jackpot counters, used as each tween's start value.
    /// </summary>
    private long[] preJackpotValue = new long[5];
	public float AddFreePopupTime = 3.0f;

	[SerializeField]
	long BonusWin;
	/// <summary>
	/// Default sizes are 3 rows by 5 reels and 15 cells; OnSpinRequestCallback replaces these
	/// arrays with the response's arrays when they are present.
	/// </summary>
	int[,] triggerBitMapArray = new int[3, 5];
	int[] pickBitMapArray = new int[15];

	/// <summary>
	/// bgcount selects the next background track. ScatterCounter counts notable hits chained across
	/// reels 0, 2 and 4. triggerCount holds the jackpot trigger's isExist result for the current
	/// spin.
	/// </summary>
	int bgcount = 0;
	int ScatterCounter = 0;
	int triggerCount = 0;

	public bool isPickmode;
	public bool ParticleOver;
	public bool EndPick;
	public bool ChangedOverlay;
	public bool BonusGameEnd;

    protected override void StateInit()
    {
        base.StateInit();
        Singleton<BaseSlotMachine>.Get.reelSoundDelay = ReelStopSoundDelaySeconds;
        FadeBGMdelaytime = 1.0f;
        IsScatterSound = false;
        // The first track is loaded and then paused right away, so no music plays until a spin
        // starts.
        GameManager.SoundBg(SOUND_REEL_BG[0], false); //reel bg play;
        Sound.PauseBg();
    }

    public override void OnSpinStart()
    {
		base.OnSpinStart();
		if (!IsFreeSpinMode)
		{
			// Mathf.Repeat wraps the counter into the range 0 to 3, so counts 0, 1, 2, 3 and 4
			// select tracks 0, 1, 2, 0 and 1. During free spins both the track and the counter
			// stay unchanged.
			GameManager.SoundBg(SOUND_REEL_BG[(int)Mathf.Repeat(bgcount, 3)], false);
			bgcount++;
		}
    }

    IEnumerator FadeBGM()
    {
        float volume = 1.0f;
        yield return new WaitForSeconds(0.4f);
        // After a 0.4 second delay, volume drops from 1 to 0 over FadeBGMdelaytime seconds. The
        // fade stops early if reels spin, a jackpot starts, or the game leaves the SLOT state.
        // Music is paused at the end only if neither a spin nor a jackpot is running.
        while (!Singleton<BaseSlotMachine>.Get.IsRun && volume > 0.0f && !Singleton<BaseJackpotManager>.Get.IsJackpot && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
        {
            volume -= Time.deltaTime / FadeBGMdelaytime;
			Sound.ChangeVolume(volume);
            yield return null;
        }
        if (!Singleton<BaseSlotMachine>.Get.IsRun && !Singleton<BaseJackpotManager>.Get.IsJackpot)
            Sound.PauseBg();
    }

    public override void UpdateOnProgressive(bool bSpinResponse = true)
    {
        if (SlotBet.instance == null)
        {
            return;
        }
        long[] curPot = GetPot();

        // Expects GetPot to return at least five values and JackpotTexts to hold five entries.
        for(int i = 0; i < 5; i++)
        {
            JackpotTexts[i].gameObject.KillTween();
            JackpotTexts[i].gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[i], curPot[i], 2f));
        }

        // Keeps the new pot values as the start values for the next tween.
        preJackpotValue = curPot;
    }

    public long[] GetPot()
    {

        long Betting = SpinResult.Progressive;
        long TotalBet = SlotBet.instance.TotalBet;
        long[] pits = UserInfoManager.instance.GetMultiPot(TotalBet, Betting);
        return pits;
     }

    public override void OnReelDown(int index)
	{
		bool exist = false;
		// Looks for symbol index 200 in slots 1 to 3 of the reel that just stopped.
		for (int i = 1; i < 4; i++)
		{
			if (Singleton<BaseSlotMachine>.Get.reels[index].symbols[i].GetCurrentIndex() == 200)
			{
				exist = true;
			}
		}
		// Highlights chain across reels. Reel 0 with index 200 sets the counter to 1, reel 2 then
		// raises it to 2, and reel 4 plays only after both earlier hits. For example, hits on
		// reels 0 and 4 without reel 2 highlight only reel 0. The counter resets on reel 0 each
		// spin.
		if (index == 0)
		{
			ScatterCounter = 0;
		}
		if (ScatterCounter == 0 && index == 0)
		{
			if (exist)
			{
				Singleton<BaseSlotMachine>.Get.reels[index].PlayNotableSymbol();
				ScatterCounter++;
			}
		}
		if (ScatterCounter == 1 && index == 2)
		{
			if (exist)
			{
				Singleton<BaseSlotMachine>.Get.reels[index].PlayNotableSymbol();
				ScatterCounter++;
			}
		}
		if (index == 4 && ScatterCounter == 2)
		{
			if (exist)
			{
				Singleton<BaseSlotMachine>.Get.reels[index].PlayNotableSymbol();
			}
		}
		// Unuse-symbol actions play on every reel, whether or not the chain continues.
		Singleton<BaseSlotMachine>.Get.reels[index].PlayUnuseSymbol();
	}

	public override void OnSpinRequestCallback()
	{
		// Per-spin state is reset before the response is read, so a section missing from the
		// response leaves cleared values.
		SOUND_PAYOUT_END = null;
		triggerCount = 0;
		isPickmode = false;
		Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.Clear();

		if (SpinResult.trigger != null)
		{
			triggerBitMapArray = SpinResult.trigger.Map;
			Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.SetTrigerBitmap(triggerBitMapArray);
			Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.SetTrigerLevel(SpinResult.trigger.Level);
			// The count is read only after the bitmap and level have been handed to the jackpot
			// trigger.
			triggerCount = Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.isExist();
		}
		// Pick mode needs both the section and its map; setting isPickmode queues HitEventJackpot.
		if (SpinResult.pickMode != null && SpinResult.pickMode.Map != null)
		{
			pickBitMapArray = SpinResult.pickMode.Map;
			Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.SetPickBitmap(pickBitMapArray);
			isPickmode = true;
		}
		GreatFortuneFirecrackerPrizeManager PM = (GreatFortuneFirecrackerPrizeManager)Singleton<BasePrizeManager>.Get;

		// Clears the current grid, then swaps in the response's overlay array when one is present.
		PM.ClearOverlay();
		if (SpinResult.Overlay != null)
		{
			PM.WildOverlay = SpinResult.Overlay;
		}

		// The free spin manager gets the end level and bonus win on every spin; BonusWin is also
		// kept here for the payout in HitEventScatter.
		Singleton<GreatFortuneFirecrackerFreeSpinManager>.Get.SetEndLevel(SpinResult.bonusLevel);
		Singleton<GreatFortuneFirecrackerFreeSpinManager>.Get.SetBonusWin(SpinResult.bonusWin);
		BonusWin = SpinResult.bonusWin;
	}

	public override void SetHitEvent()
	{
		// Each entry pairs a condition with a coroutine and an optional coin action, and entries
		// are added in this order. The big-win entry also passes when any jackpot win exists, even
		// below the 8x ratio.
		NormalWinQueue.Add(new BaseSlotManager.QueueEvent(() => triggerCount > 0, () => HitTrigger(), null));
		NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.Get.IsPrize, () => HitEventWin(), ApplyCoinNormalGFF));
		NormalWinQueue.Add(new BaseSlotManager.QueueEvent(() => isPickmode, () => HitEventJackpot(), null));
		NormalWinQueue.Add(new BaseSlotManager.QueueEvent(() => Singleton<BasePrizeManager>.Get.IsBigWin() || BaseSlotManager.Get.SpinResult.JackpotWin > 0, () => HitEventBigWin(), ApplyCoinBigWinGFF));
		NormalWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.Get.IsPrizeScatter, () => HitEventScatter(), null));

		// The overlay entry is added before the free-spin prize entry.
		FreeWinQueue.Add(new BaseSlotManager.QueueEvent(((GreatFortuneFirecrackerPrizeManager)Singleton<BasePrizeManager>.Get).HasOverlay, () => ChangeOverlay(), null));
		FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.Get.IsPrize, () => OnFreeWinPrizeEnter(), ApplyCoinNormalBonus));
		FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.Get.IsBigWin, () => HitEventBigWinBonus(), ApplyCoinBigWin));
		FreeWinQueue.Add(new BaseSlotManager.QueueEvent(Singleton<BasePrizeManager>.Get.IsPrizeScatter, () => OnFreeScatterHitEnter(), null));
	}

	IEnumerator HitTrigger()
	{
		// When there is no line prize, this coroutine waits for the trigger particles. When there
		// is a line prize, it returns at once and HitEventWin does the waiting.
		ParticleOver = false;
        Singleton<BasePrizeManager>.Get.StopPrizeSymbol();
		GameManager.SoundPlay(SOUND_TRIGGER_HIT);
		Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.MoveTrigger();
		if (!Singleton<BasePrizeManager>.Get.IsPrize())
		{
			yield return new WaitForSeconds(winPrizeTime * 2.0f);
			yield return new WaitUntil(() => ParticleOver);
		}
	}

	protected override IEnumerator HitEventWin()
    {
		Singleton<BasePrizeManager>.Get.PlayPrizeSymbol();
		// When a trigger is animating, this waits two winPrizeTime periods and then for
		// ParticleOver. Otherwise it waits one winPrizeTime, or two during auto spin.
		if(triggerCount > 0 )
		{
			ParticleOver = false;
			yield return new WaitForSeconds(winPrizeTime * 2.0f);
			yield return new WaitUntil(() => ParticleOver);
		}
		else
		{
			yield return WaitOrSkip(winPrizeTime);
			if(BaseSlotUI.Get.autoSpin)
				yield return WaitOrSkip(winPrizeTime);
		}
    }

    protected override IEnumerator OnFreeWinPrizeEnter()
    {
        Singleton<BasePrizeManager>.Get.PlayPrizeSymbol();
		// Spins that have both a big win and an overlay use half of freeWinPrizeTime.
		if(Singleton<BasePrizeManager>.Get.IsBigWin() && ((GreatFortuneFirecrackerPrizeManager)Singleton<BasePrizeManager>.Get).HasOverlay())
		{
			yield return WaitOrSkip(freeWinPrizeTime / 2);
		}
		else
		{
			yield return WaitOrSkip(freeWinPrizeTime);
		}
    }

	protected override IEnumerator HitEventJackpot()
	{
		// EndPick is cleared before the pick game is shown; the coroutine waits until another
		// component sets it true.
		EndPick = false;
		((GreatFortuneFirecrackerJackpotManager)Singleton<BaseJackpotManager>.Get).Show();
		yield return new WaitUntil(() => EndPick);
        Sound.PauseBg();
    }

	IEnumerator ChangeOverlay()
	{
		// MultipleActive sets ChangedOverlay true after the last wild animation, which releases
		// this wait.
		ChangedOverlay = false;
		((GreatFortuneFirecrackerPrizeManager)Singleton<BasePrizeManager>.Get).ActiveMulti();
		yield return new WaitUntil(() => ChangedOverlay);
	}

	protected override IEnumerator HitEventScatter()
    {
		// BonusGameEnd is cleared before the card game is shown and must be set externally to
		// continue.
		BonusGameEnd = false;
        Singleton<BasePrizeManager>.Get.StopPrizeSymbol();
		Singleton<BaseJackpotManager>.Get.StopJackpotSymbols();
        Singleton<BasePrizeManager>.Get.WallSwitch(true);
        Singleton<BaseSlotMachine>.Get.PlayScatterSymbols();
        yield return WaitOrSkip(scatterHitTime);

        Singleton<GreatFortuneFirecrackerFreeSpinManager>.Get.Show();
		GameManager.SoundPlay(SOUND_CARD_INTRO_POPUP);
		// The intro popup plays for 5 seconds before the looping card sound starts; that sound is
		// stopped once the bonus game ends.
		yield return new WaitForSeconds(5.0f);
		GameManager.SoundPlay(SOUND_BONUS_CARD, true);
        yield return new WaitUntil(() => BonusGameEnd);
        Sound.Stop(SOUND_BONUS_CARD);

		if (BonusWin > 0)
		{
			// The big-win path is taken when BonusWin divided by total bet is at least 8. For
			// example, 4,000 on a bet of 500 takes that path, while 3,500 gives 7 and is added
			// normally with a 1.5 second pause.
			if ((float)BonusWin / (float)SlotBet.instance.TotalBet >= 8.0f) // BigWin
			{
				float t = GameManager.instance.GetBigWinTime(BonusWin);
				GameManager.instance.ShowBigWin(BonusWin, 1);
				// The stop button is enabled after 0.5 seconds, and only when the big-win display
				// lasts 3 seconds or more.
				if (t >= 3.0f)
				{					
					gameObject.AddTween(new TweenDelay(0.5f).EndEvent(delegate
					{
						SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
						Extension.SetActive(WinManager.instance.StopButton, true);
					}));
				}
				// Coin application time is the big-win time minus lastDelaytime, with a minimum of
				// 0.5 seconds.
				UserInfoManager.Point.ApplyNewCoin(Mathf.Max(t - WinManager.instance.lastDelaytime, 0.5f));
				// In bankrupt mode this adds TotalWin plus JackpotWin; otherwise it adds the coin
				// counter's current value plus BonusWin.
				if (IsBankruptMode)
				{
					AddCoin(SpinResult.TotalWin + SpinResult.JackpotWin, t - WinManager.instance.lastDelaytime, false);
				}
				else
				{
					AddCoin(WinCoin.instance.GetCoin() + BonusWin, t - WinManager.instance.lastDelaytime, false);
				}
				yield return WaitOrSkip(t);
				GameManager.instance.StopBigWin();
				WinCoin.instance.Stop();
				UserInfoManager.Point.ApplyNewCoin(0f);
				// Waits one more second after the big win, plus lastDelaytime when events were
				// skipped.
				yield return new WaitForSeconds(!bSkipEvent ? 1.0f : (WinManager.instance.lastDelaytime + 1.0f)); // Base Delay
			}
			else
			{
				UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
				if (IsBankruptMode)
				{
					AddCoin(SpinResult.TotalWin + SpinResult.JackpotWin, 0.01f, false);
				}
				else
				{
					AddCoin(WinCoin.instance.GetCoin() + BonusWin, 0.01f, false);
				}
				yield return new WaitForSeconds(1.5f);
			}
		}

		// Awarded free spins set IsEnterFreespin, stop the symbols and switch to the bonus reel
		// music.
		if (BaseSlotManager.Get.SpinResult.FreeSpin > 0)
        {
            IsEnterFreespin = true;
            Singleton<BaseSlotMachine>.Get.StopSymbols();
            GameManager.SoundBg(Singleton<BaseSlotMachine>.Get.SOUND_BONUSREEL_BG, true);
        }
        yield break;
    }

	public   void   ShowJackpotUI( bool   show )
    {
		JackpotUI.SetActive ( show );
    }

    protected void ApplyCoinBigWinGFF()
    {
        // The normal and jackpot wins are combined, so 2,000 plus 10,000 gives 12,000 for both the
        // big-win length and the coins added.
        long iWinCoin = SpinResult.NormalWin;

        if(SpinResult.JackpotWin > 0)
            iWinCoin += SpinResult.JackpotWin;

        float bigwintime = GameManager.instance.GetBigWinTime(iWinCoin);
        GameManager.instance.ShowBigWin(iWinCoin, 1);
        if (bigwintime >= 3.0f)
        {
            gameObject.AddTween(new TweenDelay(0.5f).EndEvent(delegate
            {
                SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                Extension.SetActive(WinManager.instance.StopButton, true);
            }));
        }
        // The profile animation runs only outside bankrupt mode, while AddCoin always runs.
        if (!IsBankruptMode)
        {
            Profile.instance.UpdateCoinAnimation(UserInfoManager.Point.Coin + iWinCoin, Mathf.Max(bigwintime - WinManager.instance.lastDelaytime, 0.5f));
        }
        AddCoin(iWinCoin, bigwintime - WinManager.instance.lastDelaytime, false);
    }

    protected void ApplyCoinNormalBonus()
    {
        // Credits TotalWin only when the free spin is not a big win; big wins are credited by
        // ApplyCoinBigWin in the queue.
        if ((BaseSlotManager.Get.SpinResult.TotalWin > 0) && (!Singleton<BasePrizeManager>.Get.IsBigWin()))
        {
			UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
			AddCoin(BaseSlotManager.Get.SpinResult.TotalWin, 0.5f, false);
		}
    }

    protected override IEnumerator HitEventBigWin()
	{
        // Folds in the jackpot win the same way as ApplyCoinBigWinGFF, so the display time matches
        // the amount credited.
        long FinalWin = SpinResult.NormalWin;

        if (SpinResult.JackpotWin > 0)
            FinalWin += BaseSlotManager.Get.SpinResult.JackpotWin;

        if (Singleton<BasePrizeManager>.Get.IsPrize())
		{
            Singleton<BasePrizeManager>.Get.PlayPrizeSymbol();
		}
		float t = GameManager.instance.GetBigWinTime(FinalWin);
		yield return WaitOrSkip(t);
		GameManager.instance.StopBigWin();
		WinCoin.instance.Stop();
		if (!IsBankruptMode)
		{			
			Profile.instance.UpdateCoinAnimation(UserInfoManager.Point.Coin + FinalWin, 0);
		}
		yield return new WaitForSeconds(!bSkipEvent ? 1.0f : (WinManager.instance.lastDelaytime + 1.0f)); //이부분은 base딜레이이므로 하드코딩	
		((GreatFortuneFirecrackerJackpotManager)Singleton<BaseJackpotManager>.Get).StopHitWinners();
    }

    protected virtual IEnumerator HitEventBigWinBonus()
    {
        Singleton<BasePrizeManager>.Get.PlayPrizeSymbol();

        // Free-spin big-win timing uses TotalWin.
        float t = GameManager.instance.GetBigWinTime(BaseSlotManager.Get.SpinResult.TotalWin);
        yield return WaitOrSkip(t);
        GameManager.instance.StopBigWin();
        WinCoin.instance.Stop();
        UserInfoManager.Point.ApplyNewCoin(0f);
        yield return new WaitForSeconds(!bSkipEvent ? 1.0f : (WinManager.instance.lastDelaytime + 1.0f));
    }
    
    protected void ApplyCoinNormalGFF()
    {
        if (BaseSlotManager.Get.SpinResult.TotalWin > 0)
        {
            if (!Singleton<BasePrizeManager>.Get.IsBigWin())
            {
                if (SpinResult.NormalWin > 0)
                {
                    // The else branch is reached only when NormalWin equals TotalWin and
                    // JackpotWin is zero. For example, NormalWin 300 with TotalWin 500 adds 300,
                    // while NormalWin 300 with TotalWin 300 and no jackpot takes the else branch.
                    if (SpinResult.NormalWin != BaseSlotManager.Get.SpinResult.TotalWin
                        || SpinResult.NormalWin + BaseSlotManager.Get.SpinResult.JackpotWin != BaseSlotManager.Get.SpinResult.TotalWin)
                    {
                            AddCoin(SpinResult.NormalWin, 0.5f, false);                       
                    }
                    else
                    {
                        UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
                        AddCoin(BaseSlotManager.Get.SpinResult.TotalWin - Singleton<BaseJackpotManager>.Get.GetJackpotWin(), 0.5f, false);
                    }
                }
                else
                {
                    // With no NormalWin, this credits TotalWin minus the jackpot manager's jackpot
                    // win.
                    UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
                    AddCoin(BaseSlotManager.Get.SpinResult.TotalWin - Singleton<BaseJackpotManager>.Get.GetJackpotWin(), 0.5f, false);

                }
            }
            else if(SpinResult.NormalWin > 0)
            {
                // On big wins, NormalWin is added here only when it differs from TotalWin.
                if (SpinResult.NormalWin != BaseSlotManager.Get.SpinResult.TotalWin)
                {
                        AddCoin(SpinResult.NormalWin, 0.5f, false);
                }
            }

        }
    }

	public override void OnEndFreeSpin()
    {
        Sound.PauseBg();
        Singleton<GreatFortuneFirecrackerFreeSpinManager>.Get.EndFreeGame();
    }

    protected override IEnumerator OnFreeScatterHitEnter()
    {
        Singleton<BasePrizeManager>.Get.StopPrizeSymbol();
        Singleton<BaseSlotMachine>.Get.PlayScatterSymbols();
        Singleton<BasePrizeManager>.Get.WallSwitch(true);
        yield return new WaitForSeconds(freeScatterHitTime);
        Singleton<BasePrizeManager>.Get.StopPrizeSymbol();
        Singleton<GreatFortuneFirecrackerFreeSpinManager>.Get.ShowAddFreespin();
        SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.Get.SpinResult.FreeSpin);
        GameManager.SoundPlay(SOUND_BONUS_PLUS);
        // Holds the added-free-spins popup for AddFreePopupTime seconds (3 by default) before the
        // scatter hit ends.
        yield return new WaitForSeconds(AddFreePopupTime);
		OnEndScatterHit();
    }
}
