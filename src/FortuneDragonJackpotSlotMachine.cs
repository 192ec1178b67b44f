/*
 * Runs the machine-wide side of this slot. It hands its curves to every reel, sets the first
 * screen, starts the reels in turn, and in ReelEnd stops them in order, inserting a random delay
 * show on speed reels. RandomDelayReel picks one of three delay routines, and ReelEnd waits on the
 * DelayReelOver flag each routine sets at its end before stopping that reel. The reels read
 * DelayType, bExtra, IsdelayReelStopSound, ThirdPlayCounter, SecondPlayCounter and stopstipsindex
 * from here to choose their motion and stop sounds.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortuneDragonJackpotSlotMachine : BaseSlotMachine
{
	[Header("ExtraReelCurve")]
	public AnimationCurve ExtraCurve;

	[Header("AfterReelCurve")]
	public AnimationCurve AfterCurve;

	public FortuneDragonJackpotSlotMachine.DebugType DelayReelDebug;

	public bool isExtraSpeedReel;

	public bool bExtra;

	private bool DelayReelOver;

	public bool NowSlowReel;

	public int DelayType;

	public bool IsdelayReelStopSound;

	private int RandomStop;

	private int RealPlayCounter;
	public int ThirdPlayCounter;
	public AnimationCurve ThirdTickTokCurve;

	private List<IEnumerator> DelayReelList = new List<IEnumerator>();

	/// <summary>
	/// Starting symbols with one row per reel. ReelInitDisplaySymbols indexes it by reel, so it
	/// needs at least as many rows as there are reels.
	/// </summary>
	public int[][] initSymbolIndexesFDJ = new int[][]
	{
		new int[]
		{
			0,
			12,
			0,
			11,
			0,
			0
		},
		new int[]
		{
			1,
			0,
			100,
			0,
			2,
			0
		},
		new int[]
		{
			0,
			11,
			0,
			12,
			0,
			0
		}
	};
	/// <summary>
	/// Reels 0 to 2 by three rows of notable stop symbols. Each reel's reelSoundSet fills it, and
	/// checkLastReelSoundSecond reads it.
	/// </summary>
	public int[,] stopstipsindex = new int[3, 3];

	public float ExtraShoTimeTerm = 6f;

	[Header("Seconddelay variable")]
	public int SecondPlayCounter = 4;

	public float SecondLoopSpeed = 60f;

	public float secondRollTimer = 1f;

	public float secondStopTimer = 0.5f;

	private bool bFirstStop = true;

	[Header("Thirddelay variable")]
	public int ThirdPlayCounterMIN = 5;

	public int ThirdPlayCounterMAX = 7;

	public float ThirdStopTimer = 0.5f;

	// overrides BaseSlotMachine
	protected override void AdditionalSetting(JToken jData)
	{
		BaseSlotManager.a.JackpotSeed = (int)jData["jackpot_seed"];
	}

	// overrides BaseSlotMachine
	public override void InitSlotMachine()
	{
		base.InitSlotMachine();
		// Every reel is cast to FortuneDragonJackpotReels, so each must be that type.
		for (int i = 0; i < reels.Length; i++)
		{
			((FortuneDragonJackpotReels)reels[i]).AfterCurve = AfterCurve;
			((FortuneDragonJackpotReels)reels[i]).ExtraCurve = ExtraCurve;
			((FortuneDragonJackpotReels)reels[i]).ThirdTickTokCurve = ThirdTickTokCurve;
		}
		// Debug mode is set to RANDOM after init, overriding the inspector value.
		DelayReelDebug = DebugType.RANDOM;
	}

	// overrides BaseSlotMachine
	public override void ReelInitDisplaySymbols(int[][] values)
	{
		for (int i = 0; i < reels.Length; i++)
		{
			((FortuneDragonJackpotReels)reels[i]).ReelInitDisplaySymbolsCustom(initSymbolIndexesFDJ[i]);
		}
	}

	// overrides BaseSlotMachine
	public override void SpinStart()
	{
		// Read before the reels start so that ReelStart and each reel's start curve see this
		// spin's value.
		bExtra = ((Slot13.SpinResponse)BaseSlotManager.a.SpinResult).ExtraShow;
		IsRun = true;
		bSpinSkip = false;
		StopSymbols();
		jackpotcount = 0;
		scattercount = 0;
		StartCoroutine(ReelStart());
	}

	// overrides BaseSlotMachine
	protected override IEnumerator ReelStart()
	{
		isExtraSpeedReel = false;
		if (bExtra)
		{
			((FortuneDragonJackpotSlotManager)BaseSlotManager.a).ShowSlotEffect(FortuneDragonJackpotSlotManager.ReelAnim.Delay04, 0f);
		}
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].ReelStart();
			// Waits addStartTime between reel starts unless the spin is skipped or the gap is
			// zero.
			if (!bSpinSkip && addStartTime > 0f)
			{
				yield return new WaitForSeconds(addStartTime);
			}
		}
	}

	// overrides BaseSlotMachine
	protected override IEnumerator ReelEnd()
	{
		// Reset so that reels stopping without a delay pass the DelayType <= 0 test in
		// RountineStop.
		DelayType = 0;
		((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SlotEffectSound(targetIndexs);
        // Clears the symbol table before the reels record this spin's stops.
        reelSoundSet();
        if (bExtra)
		{
			// In an extra spin, the reels keep spinning for ExtraShoTimeTerm first. Each speed
			// reel outside free spins then gets a delay show only when the 0 to 9 roll is above 3,
			// which is six chances in ten; otherwise the manager is told the delay was skipped.
			yield return new WaitForSeconds(ExtraShoTimeTerm);
			for (int i = 0; i < reels.Length; i++)
			{
				int bExtraDelay = UnityEngine.Random.Range(0, 10);
				if (BaseSlotManager.a.SpinResult.SpeedReel[i] != 0 && !BaseSlotManager.a.IsFreeSpinMode)
				{
					if (bExtraDelay > 3)
					{
						isExtraSpeedReel = true;
						yield return new WaitForSeconds(reelStopTimeTerm);
						DelayReelOver = false;
						RandomDelayReel(i);
						yield return new WaitUntil(() => DelayReelOver);
						if (DelayType == 2)
						{
							((FortuneDragonJackpotReels)reels[i]).ThirdOver();
						}
						yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => bSpinSkip == false);
					}
					else
					{
						((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SetisExtraDelayReelSkip(true);
					}
				}
				// In the extra branch, ReelStop is called once, with no retry.
				reels[i].ReelStop(targetIndexs[i] - 1);
			}
		}
		else
		{
			for (int i = 0; i < reels.Length; i++)
			{
				if (BaseSlotManager.a.SpinResult.SpeedReel[i] != 0 && !BaseSlotManager.a.IsFreeSpinMode)
				{
					yield return new WaitForSeconds(reelStopTimeTerm);
					DelayReelOver = false;
					RandomDelayReel(i);
					yield return new WaitUntil(() => DelayReelOver);
					if (DelayType == 2)
					{
						((FortuneDragonJackpotReels)reels[i]).ThirdOver();
					}
				}
				else if (i != 0)
				{
					yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => bSpinSkip == false);
				}
				// After a mode-2 delay, ThirdDelay has already stopped the reel. Otherwise
				// ReelStop is retried each frame until it accepts.
				if (DelayType != 2 || BaseSlotManager.a.SpinResult.SpeedReel[i] == 0 || BaseSlotManager.a.IsFreeSpinMode)
				{
					while (!reels[i].ReelStop(targetIndexs[i] - 1))
					{
						yield return null;
					}
				}
			}
		}
		NowSlowReel = false;
	}

	public void RandomDelayReel(int index)
	{
		NowSlowReel = false;
		bExtra = false;
		// Rolls 0 to 99: below 30 gives mode 0 (30 in 100), 30 to 64 gives mode 1 (35 in 100), and
		// 65 and above gives mode 2 (35 in 100). bExtra is also cleared.
		DelayType = UnityEngine.Random.Range(0, 100);
		if (DelayType < 30)
		{
			DelayType = 0;
		}
		else if (DelayType < 65 )
		{
			DelayType = 1;
		}
		else
		{
			DelayType = 2;
		}
		switch (DelayType)
		{
		case 0:
			NowSlowReel = true;
			IsdelayReelStopSound = true;
			StartCoroutine(FirstDelay(index));
			break;
		case 1:
			StartCoroutine(SecondDelay(index));
			break;
		case 2:
			StartCoroutine(ThirdDelay(index));
			break;
		}
	}

	/// <summary>
	/// Mode 0: the reel's stop is not skipped, its slow-down runs for addStopTime, and then the
	/// flag lets ReelEnd stop it.
	/// </summary>
	private IEnumerator FirstDelay(int index)
	{
		((FortuneDragonJackpotReels)reels[index]).IsSkipReelStop = false;
		((FortuneDragonJackpotSlotManager)BaseSlotManager.a).ShowSlotEffect(FortuneDragonJackpotSlotManager.ReelAnim.Delay01, 0f);
		reels[index].ShowSpeedReelBG();
		yield return new WaitForSeconds(addStopTime);
		((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SetDelayReel(false);
		DelayReelOver = true;
		yield break;
	}

	private IEnumerator SecondDelay(int index)
	{
		RealPlayCounter = 0;
		bFirstStop = true;
		// Mode 1 raises the loop speed to SecondLoopSpeed, fake-stops and restarts the reel
		// SecondPlayCounter times at random positions, then restores the saved speed.
		float OriginalLoopSpeed = loopSpeed;
		loopSpeed = SecondLoopSpeed;
		while (RealPlayCounter < SecondPlayCounter)
		{
			RandomStop = UnityEngine.Random.Range(0, normalReelStrips[index].Length);
			// Only the first fake stop rerolls until its strip position does not hold 100.
			if (bFirstStop)
			{
				while (((FortuneDragonJackpotReels)reels[index]).GetCurrentStopReelStrip(RandomStop) == 100)
				{
					RandomStop = UnityEngine.Random.Range(0, normalReelStrips[index].Length);
				}
			}
			if (((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY != null)
			{
				Sound.Stop(((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY);
			}
			GameManager.SoundPlay(((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY2, false);
			((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY = ((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY2;
			yield return SecondDelaySpin(index);
			if (((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY != null)
			{
				Sound.Stop(((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY);
			}
			RealPlayCounter++;
			bFirstStop = false;
		}
		// Reset to 0 so the reel's real stop passes the DelayType <= 0 test in RountineStop.
		DelayType = 0;
		((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SetDelayReel(false);
		DelayReelOver = true;
		loopSpeed = OriginalLoopSpeed;
		yield break;
	}

	/// <summary>
	/// One fake stop: stop at RandomStop, wait secondStopTimer, restart, then roll for
	/// secondRollTimer.
	/// </summary>
	private IEnumerator SecondDelaySpin(int index)
	{
		((FortuneDragonJackpotSlotManager)BaseSlotManager.a).ShowSlotEffect(FortuneDragonJackpotSlotManager.ReelAnim.Delay02, 0f);
		reels[index].ReelStop(RandomStop);
		GameManager.SoundPlay(((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY2STOP, false);
		yield return new WaitForSeconds(secondStopTimer);
		reels[index].ReelStart();
		yield return new WaitForSeconds(secondRollTimer);
		yield break;
	}

	private IEnumerator ThirdDelay(int index)
	{
		// Integer Random.Range excludes the max, so the defaults 5 and 7 give 5 or 6 steps.
		ThirdPlayCounter = UnityEngine.Random.Range(ThirdPlayCounterMIN, ThirdPlayCounterMAX);
		int stopIndex = targetIndexs[index] - 1 + ThirdPlayCounter;
		// If the position two past the stop is not 100, the stop and the step count both move one
		// further. For example, target 10 with 5 steps gives stop 14, or 15 with 6 steps.
		if (((FortuneDragonJackpotReels)reels[index]).GetCurrentStopReelStrip(stopIndex + 2) != 100)
		{
			stopIndex++;
			ThirdPlayCounter++;
		}
		RealPlayCounter = 0;
		// Each ThirdTickTok step then moves the reel one symbol, with ThirdStopTimer between
		// steps.
		reels[index].ReelStop(stopIndex);
		while (RealPlayCounter < ThirdPlayCounter)
		{
			yield return new WaitForSeconds(ThirdStopTimer);
			((FortuneDragonJackpotSlotManager)BaseSlotManager.a).ShowSlotEffect(FortuneDragonJackpotSlotManager.ReelAnim.Delay03, 0f);
			yield return ((FortuneDragonJackpotReels)reels[index]).ThirdTickTok();
			RealPlayCounter++;
		}
		if (((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY != null)
		{
			Sound.Stop(((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SOUND_DELAY);
		}
		((FortuneDragonJackpotSlotManager)BaseSlotManager.a).SetDelayReel(false);
		DelayReelOver = true;
		yield return null;
		yield break;
	}

	public void reelSoundSet()
	{
		// Starts each spin's table from all zeros.
		stopstipsindex = new int[3, 3];
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				stopstipsindex[i, j] = 0;
			}
		}
	}

	/// <summary>
	/// Debug choices for the delay show; InitSlotMachine always sets RANDOM.
	/// </summary>
	[Serializable]
	public enum DebugType
	{
		RANDOM,
		SLOW,
		RESPIN,
		TIKTOK
	}
}
