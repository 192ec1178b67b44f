/*
 * Drives one reel of this machine. It fills the first screen of symbols, moves the reel along
 * animation curves when it starts and settles, slows the loop during a speed-reel phase, steps the
 * reel one symbol at a time in the third delay mode, and chooses which stop sound to play. The
 * machine copies its ExtraCurve, AfterCurve and ThirdTickTokCurve into each reel at init. The
 * machine also sets and reads state here, such as IsSkipReelStop, StopReelIndex and
 * GetCurrentStopReelStrip. Sound choice reads the spin result, the prize list, the manager's
 * finalSound, and the machine's DelayType and stopstipsindex table. realplaycounter carries a
 * count across calls until one of the sound branches resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortuneDragonJackpotReels : BaseReelNoneSkippable
{
	public AnimationCurve ExtraCurve;

	public AnimationCurve AfterCurve;

	public AnimationCurve ThirdTickTokCurve;

	/// <summary>
	/// Counts delay steps on this reel. ThirdTickTok resets it once it passes ThirdPlayCounter - 2,
	/// and ReelStopSoundCheck resets it once it passes SecondPlayCounter - 1.
	/// checkLastReelSoundThird also uses it as a strip offset.
	/// </summary>
	private int realplaycounter;

	/// <summary>
	/// Stop sound held back by ReelStopSoundCheck for reel 2, so that GetNonSkipEndEaseValue can
	/// play it when the reel reaches its stop point.
	/// </summary>
	private string delayReelStopSound = string.Empty;

	/// <summary>
	/// Seconds SlowDown takes to ramp the loop speed down.
	/// </summary>
	public float SlowDownTimer = 5f;

	/// <summary>
	/// Fraction of the machine's loop speed that SlowDown ends at. GetNonSkipEndEaseValue also uses
	/// it for the final approach speed.
	/// </summary>
	public float SlowDownScale = 0.15f;

	/// <summary>
	/// Kept so HideSpeedReelBG can stop the ramp early.
	/// </summary>
	private Coroutine slowDownRoutine;

	/// <summary>
	/// Slot 0 always gets symbol index 0, and the other slots take values in order, wrapping to the
	/// start when it runs out. For example, a 6-entry list over slots 1 to 7 gives slot 7 entry 0
	/// again.
	/// </summary>
	public void ReelInitDisplaySymbolsCustom(int[] values)
	{
		int num = 0;
		for (int i = 0; i < symbols.Length; i++)
		{
			if (i == 0)
			{
				symbols[i].ChangeSymbolIndex(0, false);
				if (reelIndex == 1)
				{
					currentReelStripIndex++;
				}
			}
			else
			{
				if (num >= values.Length)
				{
					num = 0;
				}
				symbols[i].ChangeSymbolIndex(values[num], false);
				num++;
			}
		}
	}

	// overrides BaseReelNoneSkippable
	public override bool isJackpotSymbol(BaseSymbol symbol)
	{
		// Index 100 is the only jackpot symbol, and isNotableSymbol below uses the same test.
		if (symbol.GetCurrentIndex() == 100)
		{
			return true;
		}
		return false;
	}

	// overrides BaseReelNoneSkippable
	public override bool isNotableSymbol(BaseSymbol symbol)
	{
		if (symbol.GetCurrentIndex() == 100)
		{
			return true;
		}
		return false;
	}

	// overrides BaseReel
	public override IEnumerator RountineStop()
	{
		// Marks the stop as skipped. The AfterRountine settle runs only when this reel has no
		// speed-reel flag or the machine's DelayType is 0 or lower. Nothing is returned for the
		// caller to run.
		IsSkipReelStop = true;
		if (BaseSlotManager.a.SpinResult.SpeedReel[reelIndex] == 0 || ((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).DelayType <= 0)
		{
			StartCoroutine(AfterRountine());
		}
		return null;
	}

	/// <summary>
	/// Settle after a stop: sets the strip index to StopReelIndex, offsets the reel from its
	/// current local position by AfterCurve each frame, then snaps it to originalPos.
	/// </summary>
	public IEnumerator AfterRountine()
	{
		float currentStopOffset;
		if (reelDirection == BaseSlotMachine.ReelDirection.Down)
		{
			var localPos = transform.localPosition;
			currentStopOffset = localPos.y - originalPos.y + heightInterval * symbols.Length;
		}
		else
		{
			currentStopOffset = originalPos.y - transform.localPosition.y + heightInterval * symbols.Length;
		}
		currentReelStripIndex = StopReelIndex;
		float time = 0f;
		// The loop runs until the time of the curve's last key, so a curve ending at 0.3 s plays
		// for about 18 frames at 60 fps.
		float end = AfterCurve.keys[AfterCurve.length - 1].time;
		Vector3 pos = transform.localPosition;
		while (time < end)
		{
			time += Time.deltaTime;
			transform.localPosition = pos + Vector3.up * AfterCurve.Evaluate(time);
			yield return 0;
		}
		transform.localPosition = originalPos;
	}

	// overrides BaseReel
	protected override IEnumerable<float> GetStartEaseValue(float distace)
	{
		// An extra spin (the machine's bExtra) uses ExtraCurve in place of startCurve.
		var startcurve = (!((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).bExtra) ? startCurve : ExtraCurve;
		float time = 0f;
		float preP = 0f;
		float curP = 0f;
		float end = startcurve.keys[startcurve.length - 1].time;
		// Each step yields the previous scaled value minus the current one, so the moves add up to
		// about minus distace times the curve's final value. With distace 10 and a curve ending at
		// 1, the total is -10.
		while (time < startcurve.keys[startcurve.length - 1].time)
		{
			time += Time.deltaTime;
			curP = distace * startcurve.Evaluate(time);
			yield return preP - curP;
			preP = curP;
		}
		yield break;
	}

	// overrides BaseReel
	public override IEnumerator RountineStopping()
	{
		// Records this reel's notable stop symbols into the machine's table as stopping begins.
		reelSoundSet();
		return null;
	}

	// overrides BaseReel
	public override void ShowSpeedReelBG()
	{
		// The base is not called; a gradual slow-down runs instead, and its handle is kept.
		slowDownRoutine = StartCoroutine(SlowDown());
	}

	IEnumerator SlowDown()
	{
		float timer = 0f;
		while (SlowDownTimer > timer)
		{
			// Speed falls linearly toward SlowDownScale of the machine's speed. With 5 s and 0.15,
			// at 2.5 s the factor is 1 - 0.5 * 0.85 = 0.575.
			loopSpeed = Singleton<BaseSlotMachine>.a.loopSpeed * (1f - timer / SlowDownTimer * (1f - SlowDownScale));
			timer += Time.deltaTime;
			yield return null;
		}
		// Pins the exact final fraction, since the last loop frame stops short of it.
		loopSpeed = Singleton<BaseSlotMachine>.a.loopSpeed * SlowDownScale;
	}

	// overrides BaseReel
	public override void HideSpeedReelBG()
	{
		// Stops SlowDown and brings loop speed back to the machine's speed before the base hides
		// the background.
		if (slowDownRoutine != null)
		{
			StopCoroutine(slowDownRoutine);
			slowDownRoutine = null;
		}
		Singleton<BaseSlotMachine>.a.reels[reelIndex].loopSpeed = Singleton<BaseSlotMachine>.a.loopSpeed;
		base.HideSpeedReelBG();
	}

	/// <summary>
	/// One third-mode step: picks and plays a stop sound, snaps the reel to originalPos, then moves
	/// it one symbol height along ThirdTickTokCurve.
	/// </summary>
	public IEnumerator ThirdTickTok()
	{
		// When the count passes ThirdPlayCounter - 2, the normal stop sound is used, the
		// winning-symbol check may override it, and the count resets. With ThirdPlayCounter 6,
		// this happens on the sixth call.
		if (realplaycounter > ((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).ThirdPlayCounter - 2)
		{
			reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_STOP;
			checkLastReelSoundThird();
			realplaycounter = 0;
		}
		else
		{
			// Earlier steps play numbered delay sounds using the manager's shared delaysoundcount.
			// The count is capped so the suffix never exceeds 7.
			if (((FortuneDragonJackpotSlotManager)BaseSlotManager.a).delaysoundcount > 7)
			{
				((FortuneDragonJackpotSlotManager)BaseSlotManager.a).delaysoundcount = 7;
			}
			string delaySound = ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAYSTOP;
			FortuneDragonJackpotSlotManager obj = (FortuneDragonJackpotSlotManager)BaseSlotManager.a;
			int num2;
			// num takes the count before the increment, so a count of 3 plays suffix 3 and leaves
			// 4.
			int num = (num2 = obj.delaysoundcount);
			obj.delaysoundcount = num2 + 1;
			this.reelStopSound = delaySound + num;
			realplaycounter++;
		}
		GameManager.SoundPlay(reelStopSound, false);

		StopCoroutine(AfterRountine());
		// Resetting first makes the offset exactly heightInterval, so each step moves one symbol
		// height.
		transform.localPosition = originalPos;
		float currentStopOffset = transform.localPosition.y - originalPos.y + heightInterval;
		foreach (var v2 in GetTickTokEaseValue(currentStopOffset))
		{
			float distance = (float)v2;
			// Yields before each move so every translation lands on its own frame.
			yield return null;
			ReelTranslate(distance, false);
		}
		yield break;
	}

	/// <summary>
	/// Unlike GetStartEaseValue, preP starts at distace and the last curve value is yielded after
	/// the loop. The steps therefore always sum to exactly distace.
	/// </summary>
	protected IEnumerable<float> GetTickTokEaseValue(float distace)
	{
		float time = 0f;
		float preP = distace;
		float curP = 0f;
		float end = ThirdTickTokCurve.keys[ThirdTickTokCurve.length - 1].time;
		while (time < end)
		{
			time += Time.deltaTime;
			curP = distace * ThirdTickTokCurve.Evaluate(time);
			yield return preP - curP;
			preP = curP;
		}
		yield return preP;
		yield break;
	}

	/// <summary>
	/// Ends a third-mode delay by clearing bStopping and calling the manager's OnReelStopAll.
	/// ReelEnd calls this after ThirdDelay finishes.
	/// </summary>
	public void ThirdOver()
	{
		bStopping = false;
		BaseSlotManager.a.OnReelStopAll();
	}

	// overrides BaseReelNoneSkippable
	protected override IEnumerable<float> GetNonSkipEndEaseValue(float distace)
	{
		// Final approach at a constant speed of SlowDownScale times the machine's loop speed. It
		// yields speed times frame time each frame, then the remainder. At speed 30 with 0.02 s
		// frames, it steps 0.6 until less than that is left.
		NoneSkipReelSpeed = Singleton<BaseSlotMachine>.a.loopSpeed * SlowDownScale;
		float curP = 0f;
		float stopTime = 2f;
		while (true)
		{
			curP = Time.deltaTime * NoneSkipReelSpeed;
			if (distace >= curP)
			{
				yield return curP;
			}
			else
			{
				yield return distace;
				// At the stop point, a pending held-back sound plays once, the flag is cleared,
				// and the manager's current delay sound is stopped.
				if (((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).IsdelayReelStopSound)
				{
					((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).IsdelayReelStopSound = false;
					GameManager.SoundPlay(delayReelStopSound, false);

					if (((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY != null)
					{
						Sound.Stop(((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY);
					}
				}
				break;
			}
			distace -= curP;
		}
		yield break;
	}

	/// <summary>
	/// Lets the machine and other reels read this reel's strip symbol at a position.
	/// </summary>
	public int GetCurrentStopReelStrip(int value)
	{
		return getReelStrip(value);
	}

	/// <summary>
	/// Walks the strip positions from StopReelIndex + hideColNum up to colsNum - hideColNum,
	/// wrapping with Mathf.Repeat. Only 100, 11 or 12 are written into this reel's row of the
	/// machine's table. With hideColNum 2 and colsNum 7, offsets 2, 3 and 4 land in columns 0, 1
	/// and 2.
	/// </summary>
	private void reelSoundSet()
	{
		for (int i = StopReelIndex + Singleton<BaseSlotMachine>.a.hideColNum; i < StopReelIndex + Singleton<BaseSlotMachine>.a.colsNum - Singleton<BaseSlotMachine>.a.hideColNum; i++)
		{
			int num = reelStips[(int)Mathf.Repeat((float)i, (float)reelStips.Length)];
			if (num == 100 || num == 11 || num == 12)
			{
				((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).stopstipsindex[reelIndex, i - StopReelIndex - 2] = num;
			}
		}
	}

	// overrides BaseReel
	public override void WildSoundCheck(int symbolIndex)
	{
		// Symbol 100 gets the wild stop sound in two cases: on reel 1 while reel 2 is a speed
		// reel, or when the manager's finalSound for this reel is 100.
		if (symbolIndex == 100 && (reelIndex == 1 && BaseSlotManager.a.SpinResult.SpeedReel[2] != 0 || ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).finalSound[reelIndex] == 100))
		{
			reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_WILD;
		}
	}

	// overrides BaseReel
	public override void SymbolSoundCheck(int _stopSymbolIndex, int _reelStipsIndex)
	{
		// Symbols 11 and 12 switch to SOUND_SYMBOL_7 only when finalSound for this reel is 7.
		if ((_stopSymbolIndex == 11 || _stopSymbolIndex == 12) && ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).finalSound[reelIndex] == 7)
		{
			reelStopSound = ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_SYMBOL_7;
		}
	}

	public override void ReelStopSoundCheck()
	{
		// Speed reels take the second-mode path on DelayType 1 or once counting has started. With
		// SecondPlayCounter 4, the fifth call checks reel 2's symbols and resets the count.
		if (BaseSlotManager.a.SpinResult.SpeedReel[reelIndex] != 0)
		{
			if (((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).DelayType == 1 || realplaycounter > 0)
			{
				if (realplaycounter > ((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).SecondPlayCounter - 1)
				{
					reelStopSound = ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY2STOP;
					checkLastReelSoundSecond();
					realplaycounter = 0;
				}
				else
				{
					reelStopSound = ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY2STOP;
					realplaycounter++;
				}
			}
			else if (((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).IsdelayReelStopSound && reelIndex == 2)
			{
				delayReelStopSound = reelStopSound;
				reelStopSound = null;
			}
		}
		else if (((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).bExtra)
		{
			if (Singleton<BasePrizeManager>.a.IsJackpot())
			{
				reelStopSound = null;
			}
			else
			{
				checkExtraSound();
			}
		}
	}

	/// <summary>
	/// Picks the highest-winning prize, or both prizes when exactly two tie. It then counts, within
	/// that prize's marked cells on reels 0 to 2, how many show 100, 11 or 12. A mix of 100 with
	/// 11, or of 100 with 12, totalling three gives reel 0 SOUND_SYMBOL_7 and silences the other
	/// reels. Otherwise the normal stop sound plays.
	/// </summary>
	private void checkExtraSound()
	{

		bool playSound = false;
		bool playBariSound = false;
		int num = 0;
		for (int i = 0; i < Singleton<BasePrizeManager>.a.prizeList.Count; i++)
		{
			// With exactly two equal wins, num becomes -1 so the second loop checks both prizes.
			if (Singleton<BasePrizeManager>.a.prizeList.Count == 2)
			{
				var prizeInfo = Singleton<BasePrizeManager>.a.prizeList[0];
				if (prizeInfo.win == Singleton<BasePrizeManager>.a.prizeList[1].win)
				{
					num = -1;
					continue;
				}
			}
			// num starts at 0 and moves only on a strictly larger win, so the earliest of several
			// equal top wins is kept.
			var prizeInfo2 = Singleton<BasePrizeManager>.a.prizeList[num];
			if (prizeInfo2.win < Singleton<BasePrizeManager>.a.prizeList[i].win)
			{
				num = i;
			}
		}
		for (int j = 0; j < Singleton<BasePrizeManager>.a.prizeList.Count; j++)
		{
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			if (num < 0 || (num >= 0 && num == j))
			{
				// bitmap is read as reel k by row l, and row l of reel k is taken from strip
				// position StopReelIndex + l + 1.
				for (int k = 0; k < 3; k++)
				{
					for (int l = 0; l < 5; l++)
					{
						if (Singleton<BasePrizeManager>.a.prizeList[j].bitmap[k][l] > 0)
						{
							if (((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).reels[k]).GetCurrentStopReelStrip(((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).reels[k]).StopReelIndex + l + 1) == 100)
							{
								num2++;
							}
							else if (((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).reels[k]).GetCurrentStopReelStrip(((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).reels[k]).StopReelIndex + l + 1) == 11)
							{
								num3++;
							}
							else if (((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).reels[k]).GetCurrentStopReelStrip(((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).reels[k]).StopReelIndex + l + 1) == 12)
							{
								num4++;
							}
						}
					}
				}
			}
			// Counts restart for every prize, so the three symbols must come from one prize. 11
			// and 12 are counted apart, so one 11 plus one 12 plus one 100 meets neither test.
			if (num2 == 3)
			{
				playSound = true;
			}
			else if ((num3 > 0 && num3 + num2 == 3) || (num4 > 0 && num4 + num2 == 3))
			{
				playBariSound = true;
			}
		}
		if (playBariSound)
		{
			if (reelIndex == 0)
			{
				reelStopSound = ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_SYMBOL_7;
			}
			else
			{
				reelStopSound = null;
			}
		}
		else
		{
			reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_STOP;
		}
	}

	/// <summary>
	/// For each of reel 2's three recorded symbols, any prize marking bitmap[2][i + 1] sets the
	/// wild sound for 100 or SOUND_SYMBOL_7 for 11 or 12. Later matches overwrite earlier ones.
	/// </summary>
	private void checkLastReelSoundSecond()
	{
		for (int i = 0; i < 3; i++)
		{
			if (((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).stopstipsindex[2, i] == 100)
			{
				for (int j = 0; j < Singleton<BasePrizeManager>.a.prizeList.Count; j++)
				{
					var prizeInfo = Singleton<BasePrizeManager>.a.prizeList[j];
					if (prizeInfo.bitmap[2][i + 1] > 0)
					{
						reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_WILD;
					}
				}
			}
			else if (((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).stopstipsindex[2, i] == 11 || ((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).stopstipsindex[2, i] == 12)
			{
				for (int k = 0; k < Singleton<BasePrizeManager>.a.prizeList.Count; k++)
				{
					if (Singleton<BasePrizeManager>.a.prizeList[k].bitmap[2][i + 1] > 0)
					{
						reelStopSound = ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_SYMBOL_7;
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs only on reel 2. For each cell a prize marks on reel 2, it reads the strip at
	/// StopReelIndex + k minus the current count, so the lookup shifts back one position per step,
	/// and sets the wild or SOUND_SYMBOL_7 sound.
	/// </summary>
	private void checkLastReelSoundThird()
	{
		if (reelIndex == 2)
		{
			for (int i = 0; i < Singleton<BasePrizeManager>.a.prizeList.Count; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					for (int k = 0; k < 5; k++)
					{
						if (Singleton<BasePrizeManager>.a.prizeList[i].bitmap[2][k] > 0)
						{
							if (((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).reels[2]).GetCurrentStopReelStrip(StopReelIndex + k - realplaycounter) == 100)
							{
								reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_WILD;
							}
							else if (((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).reels[2]).GetCurrentStopReelStrip(StopReelIndex + k - realplaycounter) == 11)
							{
								reelStopSound = ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_SYMBOL_7;
							}
							else if (((FortuneDragonJackpotReels)((FortuneDragonJackpotSlotMachine)Singleton<BaseSlotMachine>.a).reels[2]).GetCurrentStopReelStrip(StopReelIndex + k - realplaycounter) == 12)
							{
								reelStopSound = ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_SYMBOL_7;
							}
						}
					}
				}
			}
		}
	}
}
