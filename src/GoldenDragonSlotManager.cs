/*
 * Drives a slot game's spin lifecycle on top of BaseSlotManager. It copies per-spin multipliers
 * into GoldenDragonFreespinManager and counts qualifying symbols as each reel stops, which paces
 * the end of the spin and the music fade. It also fills two win queues whose coroutines show
 * prize, jackpot, multiplier, big-win and scatter presentations and credit coins. Win labels go
 * through GDMultiHitManager, which is hidden again at spin start, jackpot, scatter and free-spin
 * end. Entering free spins waits until Selected becomes true, converts wilds, then switches to
 * free-spin mode and starts a spin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GoldenDragonSlotManager : BaseSlotManager<Slot6.SpinResponse> {

	public TMPro.TextMeshPro JackpotText;

	[SerializeField]
	private float m_ScatterAllWinTimer;

	[NonSerialized]
	public bool Selected = false;

	[SerializeField]
	GoldenDragonBonusSlot m_BonusSlot;

	const string SOUND_BONUS_WILD_HIT = "006_SFX_wild_1_6";

	const string SOUND_SCATTER_HIT = "006_SFX_Scatter_Hit_1";

	[SerializeField]
	private float m_ScatterNotableTimer = 1.5f;

	public string SOUND_REEL_BG = "006_SFX_Reel_Spin_1";
	public string SOUND_BONUS_INTRO = "006_SFX_Bonus_intro_1";
	public string SOUND_BONUS_INTRO_REELSTART = "006_SFX_Bonus_reel";
	public string SOUND_BONUS_INTRO_REELSELECT = "006_SFX_Bonus_reel_2";
	public string SOUND_BONUS_OUT_POPUP = "006_SFX_Bonus_out_1";
	/// <summary>
	/// Last value passed to the jackpot tween, so each update counts from where the previous one
	/// was heading; the first update starts from 0.
	/// </summary>
	private long preJackpotValue = 0L;

	/// <summary>
	/// Counted per spin by OnReelDown and read by ReelEndDelay; LastScatter is set only when the
	/// fifth reel adds to the count.
	/// </summary>
	private int ScatterCounter = 0;
	private bool LastScatter = false;

	public override void UpdateOnProgressive(bool bSpinResponse = true)
	{
		if (SlotBet.instance == null)
		{
			return;
		}

		var progVal = SpinResult.Progressive;
		var totalBet = SlotBet.instance.TotalBet;
		var pot = UserInfoManager.instance.GetSinglePot(totalBet, progVal);
		
		JackpotText.gameObject.KillTween();
		// Tweens over 2 seconds from preJackpotValue to the new pot, which is computed from the
		// total bet and the server's progressive value.
		JackpotText.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue, System.Convert.ToInt64(pot), 2.0f));
		
		preJackpotValue = pot;
	}

	public override void OnSpinRequestCallback()
	{
		// GoldenDragonSymbols reads WildMultiplier and ScatterMultiplier when choosing symbol
		// variants, and HasWildMulty and HasScatterMulty read them when deciding win steps.
		Singleton<GoldenDragonFreespinManager>.instance.MultiplierID = SpinResult.bonus_wheel.multiplier;
		Singleton<GoldenDragonFreespinManager>.instance.WildMultiplier = SpinResult.wild_multiplier;
		Singleton<GoldenDragonFreespinManager>.instance.ScatterMultiplier = SpinResult.scatter_multiplier;
	}

	public override void OnReelDown(int index)
	{
		var isScatter = false;

		// Only rows 1 to 4 of the stopped reel are checked for symbol index 200; row 0 is skipped.
		for (int i = 1; i < 5; i++)
		{
			if (Singleton<BaseSlotMachine>.instance.reels[index].symbols[i].GetCurrentIndex() == 200)
			{
				isScatter = true;
			}
		}

		// A stop of reel 0 resets the count and the LastScatter flag for the new spin.
		if (index == 0)
		{
			ScatterCounter = 0;
			LastScatter = false;
		}
		
		if (index == 0)
		{
			if (isScatter)
			{
				//Reel 1
				Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol();
				ScatterCounter++;
			}
		}
		
		if (index == 1)
		{
			if (isScatter)
			{
				//Reel 2
				Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol();
				ScatterCounter++;
			}
		}
		
		if (index == 2)
		{
			if (isScatter)
			{
				//Reel 3
				Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol();
				ScatterCounter++;
			}

		}

		// Reel 3 counts only when an earlier reel already counted, and reel 4 only when at least
		// two did; e.g. hits on reels 0, 2, 3 and 4 give counts 1, 2, 3 and 4, while hits only on
		// reels 3 and 4 leave the count at 0.
		if (index == 3)
		{
			if (ScatterCounter > 0)
			{
				if (isScatter)
				{
					//Reel 4
					Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol();
					ScatterCounter++;
				}
			}
		}

		if (index == 4)
		{
			if (ScatterCounter > 1)
			{

				if (isScatter)
				{
					//Reel 5
					Singleton<BaseSlotMachine>.instance.reels[index].PlayNotableSymbol();
					ScatterCounter++;
					LastScatter = true;
				}
			}
		}

		//Ball
		Singleton<GoldenDragonBalls>.instance.RaiseBallCount(ScatterCounter);

	}

	public override void OnReelStopAll()
	{
		StartCoroutine(ReelEndDelay());
		if (!IsFreeSpinMode)
		{
			StartCoroutine(FadeBGM());
		}
	}

	IEnumerator ReelEndDelay()
	{
		// The extra pause happens only when the count reached at least 3 and the last reel
		// contributed, which gives the notable-symbol animation time before the win state starts.
		if (ScatterCounter >= 3 && LastScatter == true)
		{
			yield return new WaitForSeconds(m_ScatterNotableTimer);
		}

		OnChangeState((IsFreeSpinMode ? GameState.FREE_WIN : GameState.WIN));
	}

	IEnumerator FadeBGM()
	{
		float volume = 1;

		yield return new WaitForSeconds(0.4f);

		// With FadeBGMdelaytime set to 1 in StateInit, the volume falls from 1 to 0 in about one
		// second after the 0.4 s delay. The loop stops early if the reels run again, a jackpot is
		// active or the game leaves the SLOT state.
		while (!Singleton<BaseSlotMachine>.instance.IsRun && volume > 0f && !Singleton<BaseJackpotManager>.instance.IsJackpot && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
		{
			volume -= Time.deltaTime / FadeBGMdelaytime;
			Sound.ChangeVolume(volume);
			yield return null;
		}
		// The music is paused only when no spin is running and no jackpot is active, so a new spin
		// or a jackpot keeps it playing.
		if (!Singleton<BaseSlotMachine>.instance.IsRun && !Singleton<BaseJackpotManager>.instance.IsJackpot)
		{
			Sound.PauseBg();
		}
	}

	protected override void StateInit()
	{
		base.StateInit();
		Singleton<BaseSlotMachine>.instance.SOUND_BONUSREEL_BG = "006_BGM_Bonus_1";
		Singleton<BaseSlotMachine>.instance.reelSoundDelay = ReelStopSoundDelaySeconds;
		IsScatterSound = true;
		FadeBGMdelaytime = 1;

		// The reel background track is started and immediately paused, and OnSpinStart resumes it.
		GameManager.SoundBg(SOUND_REEL_BG);
		Sound.PauseBg();
	}

	public override void OnSpinStart()
	{
		base.OnSpinStart();

		if (!IsFreeSpinMode)
		{
			// Pausing, resuming and resetting the volume to 1 undoes any fade that FadeBGM left
			// from the previous spin.
			Sound.PauseBg();
			Sound.ResumeBg();
			Sound.ChangeVolume(1);
		}

		GDMultiHitManager.instance.HideMultiHit();

	}

	public override void OnEndFreeSpin()
	{
		base.OnEndFreeSpin();
		m_BonusSlot.ShowResult();
		GDMultiHitManager.instance.HideMultiHit();
	}

	public override void SetHitEvent()
	{
		// Each entry pairs a condition with a coroutine and, for some, a coin callback. Entries
		// are added in this order, so the normal queue runs prize, jackpot, scatter multiplier,
		// big win, then scatter.
		NormalWinQueue.Add(new QueueEvent(() => Singleton<BasePrizeManager>.instance.IsPrize(), HitEventWin, () =>
		{
			ApplyCoinNormalOriginalWin();
		}));
		NormalWinQueue.Add(new QueueEvent(() => Singleton<BasePrizeManager>.instance.IsJackpot(), HitEventJackpot, () => ApplyCoinJackpot()));
		NormalWinQueue.Add(new QueueEvent(() => HasScatterMulty(), HitEventMultiplier));
		NormalWinQueue.Add(new QueueEvent(() => Singleton<BasePrizeManager>.instance.IsBigWin(), HitEventBigWin, () => ApplyCoinBigWin()));
		NormalWinQueue.Add(new QueueEvent(() => Singleton<BasePrizeManager>.instance.IsPrizeScatter(), HitEventScatter));

		// BooYah always returns true, so CheckMulty is always queued first in the free queue and
		// sets freeWinPrizeTime, the wait that OnFreeWinPrizeEnter uses.
		FreeWinQueue.Add(new QueueEvent(() => BooYah(), CheckMulty));
		FreeWinQueue.Add(new QueueEvent(() => Singleton<BasePrizeManager>.instance.IsPrize(), OnFreeWinPrizeEnter, ApplyCoinNormalOriginalWin));
		FreeWinQueue.Add(new QueueEvent(() => HasWildMulty(), HitEventMultiplier));
		FreeWinQueue.Add(new QueueEvent(() => Singleton<BasePrizeManager>.instance.IsJackpot(), HitEventJackpot, () => ApplyCoinJackpot()));
		FreeWinQueue.Add(new QueueEvent(() => Singleton<BasePrizeManager>.instance.IsBigWin(), HitEventBigWin, () => ApplyCoinBigWin()));
	}

	void ApplyCoinNormalOriginalWin()
	{
		if (BaseSlotManager.instance.SpinResult.TotalWin > 0L)
		{
			if (Singleton<BasePrizeManager>.instance.IsBigWin() == false)
			{
				// Outside a big win, a normal win that differs from the total is credited alone;
				// otherwise the total minus any jackpot win is credited. E.g. total 500, normal
				// 500, jackpot 0 credits 500, while total 1500, normal 500 credits 500. In a big
				// win, only a differing normal win is credited here.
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
			else
			{
				if (SpinResult.NormalWin > 0 && SpinResult.NormalWin != BaseSlotManager.instance.SpinResult.TotalWin)
				{
					AddCoin(SpinResult.NormalWin);
				}
			}
		}
	}

	bool HasWildMulty()
	{
		if (!Singleton<BasePrizeManager>.instance.IsPrize())
		{
			return false;
		}
		// True only with a prize, a total above the normal win and a multiplier above 1; e.g.
		// normal 500, total 1000 and WildMultiplier 2 give true, while total 500 gives false
		// whatever the multiplier.
		if (BaseSlotManager.instance.SpinResult.TotalWin - SpinResult.NormalWin <= 0L)
		{
			return false;
		}
		return Singleton<GoldenDragonFreespinManager>.instance.WildMultiplier > 1;

	}

	bool HasScatterMulty()
	{
		if (!Singleton<BasePrizeManager>.instance.IsPrize())
		{
			return false;
		}
		if (BaseSlotManager.instance.SpinResult.TotalWin - SpinResult.NormalWin <= 0L)
		{
			return false;
		}
		return Singleton<GoldenDragonFreespinManager>.instance.ScatterMultiplier > 1;

	}

	bool BooYah()
	{
		return true;
	}

	IEnumerator CheckMulty()
	{
		if (HasWildMulty() == true)
		{
			// When HasWildMulty holds, the free queue's multiplier step also runs, so the prize
			// display here is held for 1.5 s instead of 3 s.
			freeWinPrizeTime = 1.5f;
		}
		else
		{
			freeWinPrizeTime = 3.0f;
		}

		yield return null;
	}

	protected override IEnumerator HitEventJackpot()
	{
		GDMultiHitManager.instance.HideMultiHit();
		
		Singleton<BasePrizeManager>.instance.StopPrizeSymbol();
		Singleton<BasePrizeManager>.instance.WallSwitch(true);
		Singleton<BaseJackpotManager>.instance.PlayJackpotSymbols();

		// ShowJackpotUI's return value picks the wait: jackpotShowTime when it returns true,
		// jackpotTime otherwise.
		yield return WaitOrSkip(!Singleton<BaseJackpotManager>.instance.ShowJackpotUI() ? jackpotTime : jackpotShowTime);
	}

	protected override IEnumerator OnFreeWinPrizeEnter()
	{
		// Duration 0 makes GDMultiHitManager show NormalWin on its next Update with no counting.
		GDMultiHitManager.instance.ShowNormalHit(0L, SpinResult.NormalWin, 0f);
		
		Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
		yield return WaitOrSkip(freeWinPrizeTime);
	}
	protected override IEnumerator HitEventWin()
	{
		GDMultiHitManager.instance.ShowNormalHit(0L, SpinResult.NormalWin, 0f);
		
		Singleton<BasePrizeManager>.instance.PlayPrizeSymbol();
		yield return WaitOrSkip(winPrizeTime);

		// An extra 0.4 s gap is added when a multiplier step is expected to follow in the same
		// queue.
		if (HasScatterMulty() || (IsFreeSpinMode && HasWildMulty()))
		{
			yield return new WaitForSeconds(0.4f);
		}
	}
	protected override IEnumerator HitEventScatter()
	{
		GDMultiHitManager.instance.HideMultiHit();
		
		Singleton<BasePrizeManager>.instance.StopPrizeSymbol();
		Singleton<BaseJackpotManager>.instance.StopJackpotSymbols();
		Singleton<BasePrizeManager>.instance.WallSwitch(true);
		Singleton<BaseSlotMachine>.instance.PlayScatterSymbols();

		yield return WaitOrSkip(scatterHitTime);
		Singleton<BasePrizeManager>.instance.WallSwitch(false);
		Singleton<BaseSlotMachine>.instance.StopSymbols();
		// The free-spin entry flag is raised only after the scatter display wait finishes and the
		// symbols are stopped.
		IsEnterFreespin = true;
	}
	protected override IEnumerator HitEventRespin()
	{
		yield return HitEventMultiplier();
	}
	protected override IEnumerator HitEventMultiplier()
	{
		if (!IsFreeSpinMode)
		{
			Singleton<BasePrizeManager>.instance.StopPrizeSymbol();
		}
		
		Singleton<BasePrizeManager>.instance.WallSwitch(true);
		
		GameManager.SoundPlay(SOUND_SCATTER_HIT);
		
		// The double negative reduces to "not a big win and a prize". In that case the label
		// counts from NormalWin up to TotalWin over 1 second and coins are applied; a big win
		// hides the label instead.
		if (!Singleton<BasePrizeManager>.instance.IsBigWin() != false && Singleton<BasePrizeManager>.instance.IsPrize())
		{
			GDMultiHitManager.instance.ShowMultiHit(SpinResult.NormalWin, BaseSlotManager.instance.SpinResult.TotalWin, 1f);
			ApplyCoinMulty();
		}
		else
		{
			GDMultiHitManager.instance.HideMultiHit();
		}

		if (!IsFreeSpinMode)
		{
			((GoldenDragonSlotMachine)Singleton<BaseSlotMachine>.instance).PlayScatterMulty();
		}

		// Big wins hold this step for a fixed 1.5 s; other wins use the serialized
		// m_ScatterAllWinTimer.
		float realtimer = 0;

		if (Singleton<BasePrizeManager>.instance.IsBigWin())
		{
			realtimer = 1.5f;
		}
		else
		{
			realtimer = m_ScatterAllWinTimer;
		}

		yield return new WaitForSeconds(realtimer);

		Singleton<BasePrizeManager>.instance.WallSwitch(false);
		if (!Singleton<BasePrizeManager>.instance.IsBigWin() && Singleton<BasePrizeManager>.instance.IsPrize())
		{
			GDMultiHitManager.instance.HideMultiHit();
			
		}
		// In free spins the prize symbols keep playing through this step and are stopped here
		// unless the win is big; in normal mode they were already stopped at the start.
		if (!Singleton<BasePrizeManager>.instance.IsBigWin() && IsFreeSpinMode)
		{
			Singleton<BasePrizeManager>.instance.StopPrizeSymbol();
		}
		
	}

	public void FreeSelectSpinEnd()
	{
		m_BonusSlot.ReelEndAll();
	}

	public void BonusNotable(int index)
	{
		m_BonusSlot.NotableSymbols(index);
	}

	protected override IEnumerator OnFreeEnterEnter()
	{
		m_FreespinWins = 0L;

		Selected = false;

		WinCoin.instance.Clear();

		Singleton<BaseJackpotManager>.instance.StopJackpotSymbols();
		Singleton<BasePrizeManager>.instance.StopPrizeSymbol();

		// isSpeedMode 1 selects the Bonus strips; any other value selects Bonus_r.
		if (Singleton<BaseSlotMachine>.instance.isSpeedMode == 1)
		{
			Singleton<BaseSlotMachine>.instance.ChangeReelStrips(false, (int)ReelType.Bonus);
		}
		else
			Singleton<BaseSlotMachine>.instance.ChangeReelStrips(false, (int)ReelType.Bonus_r);

		GameManager.SoundPlay(((GoldenDragonSlotManager)BaseSlotManager.instance).SOUND_BONUS_INTRO);
		GameManager.SoundPlay(((GoldenDragonSlotManager)BaseSlotManager.instance).SOUND_BONUS_INTRO_REELSTART);


		Singleton<GoldenDragonBonusSlot>.instance.Show();


		// Waits until other code sets Selected to true. Selected is reset to false above, so a
		// stale true from an earlier entry cannot skip this wait.
		yield return new WaitUntil(() => Selected);

		yield return new WaitForSeconds(3);

		{
			GameManager.SoundPlay(SOUND_BONUS_WILD_HIT);
			
			((GoldenDragonSlotMachine)Singleton<BaseSlotMachine>.instance).ChangeWildToBonus();
			
			yield return new WaitForSeconds(freeEnterTime);

			OnEnterFreeSpin();

			SpinButton.instance.SetMode(SpinButtonMode.FREE_SPIN);
			SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.instance.SpinResult.FreeSpin);
			// IsFreeSpinMode is set before the SPIN_START change, so OnSpinStart treats the new
			// spin as a free spin, and GoldenDragonSymbols swaps in multiplier wilds from then on.
			IsFreeSpinMode = true;

			OnChangeState(GameState.SPIN_START);
		}

		yield break;
	}

}
