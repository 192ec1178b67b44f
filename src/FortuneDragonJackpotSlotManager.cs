/*
 * Runs one spin-to-payout cycle of a three-reel jackpot slot. StateInit starts the
 * intro-then-ambience music. OnSpinStartEnter charges the bet, sends the spin request and keeps
 * the reels spinning for at least spinDuration. The reel callbacks track whether a delayed reel is
 * pending, and OnReelStopAll moves to WIN or FREE_WIN only when none is. Sound choice takes two
 * steps: SlotEffectSound(int[]) stores the stop indexes and fills finalSound, then
 * SlotEffectSound(ReelAnim), reached through ShowSlotEffect, reads those stored indexes to pick
 * the win sound.
 */
using System.Collections;
using UnityEngine;

public class FortuneDragonJackpotSlotManager : BaseSlotManager<Slot13.SpinResponse>
{
	/// <summary>
	/// ShowSlotEffect passes these names to Animator.Play through ToString, so each name must match
	/// an animator state.
	/// </summary>
	public enum ReelAnim
	{
		Intro = 0,
		Idle = 1,
		ReelStart = 2,
		Prize = 3,
		Jackpot = 4,
		Delay01 = 5,
		Delay02 = 6,
		Delay03 = 7,
		Delay04 = 8,
		Action01 = 9,
		Action02 = 10,
		Action03 = 11
	}

	[SerializeField]
	protected TMPro.TextMeshPro jackpotText;

	[Header("FortuneDragonJackpot Sound Effect")]
	public float scattersounddelay;

	private const string SOUND_INTRO_BG = "013_bgm_intro";

	private const string SOUND_REEL_SOUND = "013_bgm_ambience";

	public string SOUND_SYMBOL_7 = "013_simbol_02";

	private const string SOUND_PAYOUT_NOTSEVEN = "013_simbol_0";

	public string SOUND_DELAYSTOP = "013_reel_05_";

	/// <summary>
	/// Cleared to null at each spin start. Delay01 or Delay04 then sets it to the loop now playing,
	/// so OnReelStop and SlotEffectSound know which sound to stop.
	/// </summary>
	public string SOUND_DELAY = string.Empty;

	private const string SOUND_DELAY1 = "013_reel_04";

	public string SOUND_DELAY2 = "013_reel_02_1";

	public string SOUND_DELAY2STOP = "013_reel_02_2";

	private const string SOUND_DELAY4 = "013_reel_03";

	private const string SOUND_DELAY3 = "013_reel_05";

	private string SOUND_777_HIT = "013_simbol_05";

	public int delaysoundcount;

	public Animator SlotEffect;

	/// <summary>
	/// Reset when reel 0 lands. It goes up for a wild on reel 0, or for a speed-reel flag when reel
	/// 1 lands.
	/// </summary>
	private int ScatterCounter;

	/// <summary>
	/// While true, OnReelStopAll does not move to the win state.
	/// </summary>
	public bool isSTDelayReel;

	public bool isExtraDelayReelSkip;

	/// <summary>
	/// Stays true until the first spin starts, so UpdateOnProgressive does not play the Idle
	/// animation before any spin.
	/// </summary>
	private bool bFirst = true;

	[Header("When BigWin, PrizeTime")]
	public float BigwinPrizeHitTime = 0.5f;

	/// <summary>
	/// Written by SlotEffectSound(int[]) and read later by SlotEffectSound(ReelAnim), so the first
	/// call must come before a Prize or Jackpot effect.
	/// </summary>
	private int[] stopindex = new int[3];

	public int[] finalSound = new int[3];

	/// <summary>
	/// Start value for the next jackpot counter tween, so each update counts up from the last shown
	/// figure.
	/// </summary>
	private long preJackpotValue;

	/// <summary>
	/// Plays the sound first, then starts the animator state on layer 0 at the given normalized
	/// time.
	/// </summary>
	public void ShowSlotEffect(ReelAnim anim, float time = 0f)
	{
		SlotEffectSound(anim);
		SlotEffect.Play(anim.ToString(), 0, time);
	}

	protected override void StateInit()
	{
		base.StateInit();
		JackpotManager.instance.SOUND_SCATTER_HIT = null;
		Singleton<BaseSlotMachine>.Instance.reelSoundDelay = ReelStopSoundDelaySeconds;
		FadeBGMdelaytime = 0.7f;
		IsMutableBGM = false;
		IsScatterSound = false;
		IsCoinEndOnePlay = false;
		StartCoroutine(StartBGM());
	}

	/// <summary>
	/// The intro plays for 7.4 s and fades out over 0.6 s, then the ambience track starts looping.
	/// </summary>
	private IEnumerator StartBGM()
	{
		GameManager.SoundBg("013_bgm_intro");
		yield return new WaitForSeconds(7.4f);
		StartCoroutine(FadeEffect(0.6f, "013_bgm_intro"));
		yield return new WaitForSeconds(0.6f);
		GameManager.SoundBg("013_bgm_ambience", true);
	}

	public override void OnReelDown(int index)
	{
		bool hasWild = false;
		// Skips the first two and last two symbol objects, so only the middle rows are checked for
		// the wild code 100.
		for (int i = 2; i < Singleton<BaseSlotMachine>.Instance.reels[index].symbols.Length - 2; i++)
		{
			if (Singleton<BaseSlotMachine>.Instance.reels[index].symbols[i].GetCurrentIndex() == 100)
			{
				hasWild = true;
			}
		}
		if (index == 0)
		{
			// Landing reel 0 begins a new count for this spin.
			ScatterCounter = 0;
		}
		if (ScatterCounter == 0 && index == 0)
		{
			if (hasWild)
			{
				Singleton<BaseSlotMachine>.Instance.reels[index].PlayNotableSymbol();
				if (((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.Instance).isExtraSpeedReel)
				{
					GameManager.SoundPlay(BaseSlotManager.Instance.SOUND_REELSTOP_WILD);
				}
				ShowSlotEffect(ReelAnim.Action01);
				ScatterCounter++;
			}
		}
		else if (index == 1 && base.SpinResult.SpeedReel[2] != 0)
		{
			// Reel 1 plays its notable symbol and marks the reel as delayed when the response sets
			// SpeedReel[2].
			Singleton<BaseSlotMachine>.Instance.reels[index].PlayNotableSymbol();
			SetDelayReel(reel: true);
			ScatterCounter++;
		}
	}

	public void SetisExtraDelayReelSkip(bool reel)
	{
		isExtraDelayReelSkip = reel;
	}

	public void SetDelayReel(bool reel)
	{
		// Once the skip flag is set for this spin, later calls cannot change isSTDelayReel.
		if (!isExtraDelayReelSkip)
		{
			isSTDelayReel = reel;
		}
	}

	public override void OnReelStop(int index)
	{
		// When reel 2 (the last reel) stops, the delay loop saved in SOUND_DELAY is stopped.
		if (index == 2 && ((FortuneDragonJackpotSlotManager)BaseSlotManager.Instance).SOUND_DELAY != null)
		{
			Sound.Stop(((FortuneDragonJackpotSlotManager)BaseSlotManager.Instance).SOUND_DELAY);
		}
	}

	public override void OnReelStopAll()
	{
		if (!isSTDelayReel)
		{
			if (((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.Instance).bExtra)
			{
				// In extra mode the Delay04 loop may still be playing, so it is stopped before the
				// win state.
				Sound.Stop("013_reel_03");
			}
			OnChangeState((!IsFreeSpinMode) ? GameState.WIN : GameState.FREE_WIN);
		}
	}

	public override void UpdateOnProgressive(bool bSpinResponse = true)
	{
		if (!Singleton<BasePrizeManager>.Instance.IsPrize() && !bFirst && bSpinResponse)
		{
			ShowSlotEffect(ReelAnim.Idle);
		}
		if (!(SlotBet.instance == null))
		{
			long progressive = base.SpinResult.Progressive;
			long totalBet = SlotBet.instance.TotalBet;
			// Example: single pot 5000, JackpotSeed 100, TotalBet 50 gives 5000 + 100*50 = 10000
			// as the shown jackpot.
			long defaltValue = UserInfoManager.instance.GetSinglePot(totalBet, progressive) + JackpotSeed * SlotBet.instance.TotalBet;
			// Kills any tween still running, so two tweens never write to the same text.
			jackpotText.gameObject.KillTween();
			jackpotText.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue, defaltValue, 2f, null, null));
			preJackpotValue = defaltValue;
		}
	}

	protected override IEnumerator OnSpinStartEnter()
	{
		// Resets the per-spin flags before the reels start, so values from the last spin do not
		// carry over.
		isExtraDelayReelSkip = false;
		bFirst = false;
		IsCoinEndOnePlay = false;
		SOUND_DELAY = null;
		delaysoundcount = 1;
		((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.Instance).IsdelayReelStopSound = false;
		ShowSlotEffect(ReelAnim.ReelStart);
		Singleton<BaseSlotMachine>.Instance.startspin = true;
		if (IsFreeSpinMode)
		{
			Singleton<BaseJackpotManager>.Instance.StopJackpotSymbols();
			Singleton<BasePrizeManager>.Instance.StopPrizeSymbol();
			// Shows one fewer than the response's FreeSpin count, since this spin uses one.
			SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.Instance.SpinResult.FreeSpin - 1);
		}
		else
		{
			StopCoroutine("ShowInactivityWarning");
			HideInactivityWarning();
			// No coins are taken in bankrupt mode.
			if (!IsBankruptMode)
			{
				UserInfoManager.Point.CoinOut(SlotBet.instance.TotalBet);
				WinCoin.instance.Clear();
			}
		}
		isCallback = false;
		BaseSlotUI.Instance.OnSpinStart();
		Singleton<BaseJackpotManager>.Instance.StopJackpotSymbols();
		Singleton<BaseJackpotManager>.Instance.HideJackpotUI();
		Singleton<BasePrizeManager>.Instance.StopPrizeSymbol();
		Profile.instance.UpdatePoint(-1L);
		SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
		DebugUI.Clear();
		OnSpinStart();
		// Bankrupt mode is sent as 1, otherwise 0. The callback stores the response, sets the reel
		// targets, builds prizes and sets isCallback, which ends the wait loop below.
		NetworkManager.instance.Spin<Slot13.SpinResponse>(UserInfoManager.instance.CurrentSlotInfo.Uuid, SlotBet.instance.Bet, IsBankruptMode ? 1 : 0, null, spinType, delegate(Slot13.SpinResponse jData)
		{
			spinResponse = jData;
			Singleton<BaseSlotMachine>.Instance.SetTargetIndxes(spinResponse.ReelStop);
			Singleton<BasePrizeManager>.Instance.CreatPrizeList(spinResponse);
			Singleton<BaseJackpotManager>.Instance.SetJackpot();
			if (IsFreeSpinMode)
			{
				AddFreeWins();
			}
			isCallback = true;
			OnSpinRequestCallback();
		}, debug_StopIndexs);
		Singleton<BaseSlotMachine>.Instance.SpinStart();
		yield return null;
		float processTime = 0f;
		// processTime counts how long the server took to answer.
		while (!isCallback)
		{
			processTime += Time.deltaTime;
			yield return null;
		}
		if (!IsFreeSpinMode && !IsBankruptMode)
		{
			// Example: stopButtonEnableTime 1.0 and a reply after 0.3 s enables Stop 0.7 s later,
			// but only if the last reel has not already stopped.
			gameObject.AddTween(new TweenDelay(stopButtonEnableTime - processTime).EndEvent(delegate
			{
				if (!Singleton<BaseSlotMachine>.Instance.IsLastReelStop)
				{
					SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
				}
			}));
		}
		// Example: spinDuration 1.5 and a reply after 0.4 s waits 1.1 s more. A slower reply ends
		// the spin at once.
		if (processTime < spinDuration)
		{
			yield return new WaitForSeconds(spinDuration - processTime);
		}
		Singleton<BaseSlotMachine>.Instance.SpinEnd();
	}

	public override void SetHitEvent()
	{
		// Each entry holds a condition, its event coroutine and a coin-apply step (none for
		// scatter), added in this order.
		NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.Instance.IsPrize, HitEventWin, ApplyCoinNormal));
		NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.Instance.IsJackpot, HitEventJackpot, ApplyCoinJackpot));
		NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.Instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
		NormalWinQueue.Add(new QueueEvent(Singleton<BasePrizeManager>.Instance.IsPrizeScatter, HitEventScatter, null));
	}

	protected override IEnumerator HitEventWin()
	{
		if (!Singleton<BasePrizeManager>.Instance.IsJackpot())
		{
			ShowSlotEffect(ReelAnim.Prize);
		}
		else
		{
			ShowSlotEffect(ReelAnim.Jackpot);
		}
		Singleton<BasePrizeManager>.Instance.PlayPrizeSymbol();
		// Big wins and jackpots wait only BigwinPrizeHitTime here, while other wins use
		// winPrizeTime, once more in auto-spin.
		if (Singleton<BasePrizeManager>.Instance.IsBigWin() || Singleton<BasePrizeManager>.Instance.IsJackpot())
		{
			yield return new WaitForSeconds(BigwinPrizeHitTime);
		}
		else
		{
			if (BaseSlotUI.Instance.autoSpin)
			{
				yield return WaitOrSkip(winPrizeTime);
			}
			yield return WaitOrSkip(winPrizeTime);
		}
	}

	protected override IEnumerator HitEventJackpot()
	{
		// Waits jackpotShowTime when ShowJackpotUI returns true, else jackpotTime.
		yield return WaitOrSkip((!Singleton<BaseJackpotManager>.Instance.ShowJackpotUI()) ? jackpotTime : jackpotShowTime);
	}

	protected override IEnumerator HitEventBigWin()
	{
		float bigwintime = GameManager.instance.GetBigWinTime(BaseSlotManager.Instance.SpinResult.TotalWin);
		yield return WaitOrSkip(bigwintime);
		GameManager.instance.StopBigWin();
		WinCoin.instance.Stop();
		UserInfoManager.Point.ApplyNewCoin(0f);
		// If the event was skipped, the wait grows by WinManager's lastDelaytime.
		yield return new WaitForSeconds((!bSkipEvent) ? 1f : (WinManager.instance.lastDelaytime + 1f));
	}

	private void SlotEffectSound(ReelAnim anim)
	{
		// In extra mode the Delay04 loop is stopped before any new effect sound.
		if (((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.Instance).bExtra && SOUND_DELAY == "013_reel_03")
		{
			Sound.Stop("013_reel_03");
		}
		if (anim == ReelAnim.Prize || anim == ReelAnim.Jackpot)
		{
			bool hasSevenLine = false;
			int bestPrize = 0;
			for (int i = 0; i < Singleton<BasePrizeManager>.Instance.prizeList.Count; i++)
			{
				// With exactly two prize lines of equal win, bestPrize becomes -1 and the loop
				// below checks every line. Otherwise only the line with the highest win is
				// checked.
				if (Singleton<BasePrizeManager>.Instance.prizeList.Count == 2 && Singleton<BasePrizeManager>.Instance.prizeList[0].win == Singleton<BasePrizeManager>.Instance.prizeList[1].win)
				{
					bestPrize = -1;
				}
				else if (Singleton<BasePrizeManager>.Instance.prizeList[bestPrize].win < Singleton<BasePrizeManager>.Instance.prizeList[i].win)
				{
					bestPrize = i;
				}
			}
			for (int j = 0; j < Singleton<BasePrizeManager>.Instance.prizeList.Count; j++)
			{
				int wildCount = 0;
				int seven11Count = 0;
				int seven12Count = 0;
				if (bestPrize >= 0 && bestPrize != j)
				{
					continue;
				}
				for (int k = 0; k < 3; k++)
				{
					for (int l = 0; l < 5; l++)
					{
						if (Singleton<BasePrizeManager>.Instance.prizeList[j].bitmap[k][l] <= 0)
						{
							continue;
						}
						// Reads the strip symbol at this reel's stored stop index plus the row
						// offset l, for each cell the prize bitmap marks.
						int currentStopReelStrip = ((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.Instance).reels[k]).GetCurrentStopReelStrip(stopindex[k] + l);
						switch (currentStopReelStrip)
						{
						case 100:
							wildCount++;
							break;
						case 11:
							seven11Count++;
							break;
						case 12:
							seven12Count++;
							break;
						}
					}
				}
				// A seven line needs three matches of one seven code (11 or 12), with wilds
				// filling in and at least one real seven.
				if ((seven11Count > 0 && seven11Count + wildCount == 3) || (seven12Count > 0 && seven12Count + wildCount == 3))
				{
					hasSevenLine = true;
				}
			}
			if (!Singleton<BasePrizeManager>.Instance.IsJackpot())
			{
				if (hasSevenLine)
				{
					GameManager.SoundPlay(SOUND_777_HIT);
					return;
				}
				// Random.Range with int bounds excludes the upper one, so the suffix is 3 or 4.
				// Jackpots play no sound here.
				int randomIndex = UnityEngine.Random.Range(0, 2);
				GameManager.SoundPlay(("013_simbol_0" + (randomIndex + 3)));
			}
		}
		else if (anim == ReelAnim.Delay01)
		{
			// Starts the delay loop and keeps its name so OnReelStop can stop it.
			GameManager.SoundPlay("013_reel_04");
			SOUND_DELAY = "013_reel_04";
		}
		else if (anim == ReelAnim.Delay04)
		{
			GameManager.SoundPlay("013_reel_03");
			SOUND_DELAY = "013_reel_03";
		}
	}

	public void SlotEffectSound(int[] stopIndex)
	{
		stopindex = stopIndex;
		int[][] display = GetDisplay(stopIndex);
		int[][] bitMapIndexValue = ((FortuneDragonJackpotPrizeManager)Singleton<BasePrizeManager>.Instance).GetBitMapIndexValue();
		finalSound = new int[3];
		int maxWild = 0;
		int maxSeven11 = 0;
		int maxSeven12 = 0;
		for (int i = 0; i < bitMapIndexValue.Length; i++)
		{
			int wildCount = 0;
			int seven11Count = 0;
			int seven12Count = 0;
			bool wildRun = true;
			bool seven11Run = true;
			bool seven12Run = true;
			for (int j = 0; j < bitMapIndexValue[i].Length; j++)
			{
				// Rows are picked by each payline's per-reel index into the three-row display.
				int symbol = display[j][bitMapIndexValue[i][j]];
				// Each run counts only from reel 0 and stops at the first miss. IsSevne11 and
				// IsSevne12 also accept wilds, so seven runs include wilds.
				if (IsWild(symbol) && wildRun)
				{
					wildCount++;
				}
				else
				{
					wildRun = false;
				}
				if (IsSevne11(symbol) && seven11Run)
				{
					seven11Count++;
				}
				else
				{
					seven11Run = false;
				}
				if (IsSevne12(symbol) && seven12Run)
				{
					seven12Count++;
				}
				else
				{
					seven12Run = false;
				}
			}
			maxWild = Mathf.Max(maxWild, wildCount);
			maxSeven11 = Mathf.Max(maxSeven11, seven11Count);
			maxSeven12 = Mathf.Max(maxSeven12, seven12Count);
		}
		// Example: best runs of wild 1 and seven11 2 give finalSound {100, 7, 0}.
		for (int k = 0; k < 3; k++)
		{
			if (k < maxWild)
			{
				finalSound[k] = 100;
			}
			else if (k < maxSeven11 || k < maxSeven12)
			{
				finalSound[k] = 7;
			}
			else
			{
				finalSound[k] = 0;
			}
		}
	}

	private int[][] GetDisplay(int[] stopIndex)
	{
		int[][] display = new int[stopindex.Length][];
		for (int i = 0; i < display.Length; i++)
		{
			display[i] = new int[3];
			for (int j = 0; j < display[i].Length; j++)
			{
				// Rows are the three strip cells after the stop index, wrapped by Mathf.Repeat.
				// Strip length 20 with stop 19 reads cells 0, 1, 2.
				display[i][j] = Singleton<BaseSlotMachine>.Instance.reels[i].reelStips[(int)Mathf.Repeat(stopIndex[i] + 1 + j, Singleton<BaseSlotMachine>.Instance.reels[i].reelStips.Length)];
			}
		}
		return display;
	}

	private bool IsWild(int index)
	{
		return index == 100;
	}

	private bool IsSevne11(int index)
	{
		return index == 11 || IsWild(index);
	}

	private bool IsSevne12(int index)
	{
		return index == 12 || IsWild(index);
	}

	private IEnumerator FadeEffect(float Fadedelaytime, string name)
	{
		float volume = 1f;
		while (volume > 0f)
		{
			// Volume drops linearly from 1, reaching zero after about Fadedelaytime seconds.
			// Example: 0.6 s at 60 fps takes about 36 frames.
			volume -= Time.deltaTime / Fadedelaytime;
			Sound.ChangeVolume(volume, name);
			yield return null;
		}
	}
}
