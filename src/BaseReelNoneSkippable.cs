/*
 * Reel whose stop runs one of two ways, chosen by IsSkipReelStop. When true, it uses BaseReel's
 * curve-based stop. When false, it keeps scrolling from the current strip position until the strip
 * reaches StopReelIndex, at NoneSkipReelSpeed and slowing near the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseReelNoneSkippable : BaseReel
{
	public bool IsSkipReelStop = true;

	[SerializeField]
	protected float NoneSkipReelSpeed = 20f;


	[SerializeField]
	protected int MIN_STOP_INDEX = 1;

	/// <summary>
	/// Yields per-frame steps at NoneSkipReelSpeed units per second while the remaining distance
	/// exceeds speed × stopTime / 2. Otherwise it shrinks stopTime by the frame time, not below
	/// 0.1, and scales the step by stopTime / 2. The last step is the exact remainder, so the steps
	/// sum to distace; with speed 20 the slow branch starts once 20 or less remains.
	/// </summary>
	protected virtual IEnumerable<float> GetNonSkipEndEaseValue(float distace)
	{
		float curP = 0;
		float stopTime = 2;
		while (true)
		{
			if (distace > (NoneSkipReelSpeed * stopTime / 2))
			{
				curP = Time.deltaTime * NoneSkipReelSpeed;
			}
			else
			{
				stopTime -= Time.deltaTime;
				if (stopTime < 0.1f)
				{
					stopTime = 0.1f;
				}
				curP = Time.deltaTime * NoneSkipReelSpeed * stopTime / 2;
			}

			if (distace >= curP)
			{
				yield return curP;
			}
			else
			{
				yield return distace;
				yield break;
			}
			
			distace -= curP;
		}
	}

	protected sealed override IEnumerable<float> GetEndEaseValue(float distace)
	{
		if (IsSkipReelStop)
		{
			foreach (var item in base.GetEndEaseValue(distace))
			{
				yield return item;
			}
		}
		else
		{
			foreach (var item in GetNonSkipEndEaseValue(distace))
			{
				yield return item;
			}
		}
		yield break;
	}

	/// <summary>
	/// Counts strip steps from the current index to StopReelIndex in the travel direction, adding a
	/// full strip length when the gap is zero, reversed or below MIN_STOP_INDEX. With a 30-entry
	/// strip, moving down from 5 to 20 gives 15, and moving up from 25 to 20 gives 25.
	/// </summary>
	private int GetStopIndexInterval()
	{
		if (IsSkipReelStop)
		{
			return 0;
		}
		
		// The index drifts past the strip ends while spinning, so it is wrapped before comparing.
		currentReelStripIndex = (int)Mathf.Repeat(currentReelStripIndex, reelStips.Length);

		if (ReelDirection == BaseSlotMachine.ReelDirection.Down)
		{
			if (currentReelStripIndex <= StopReelIndex || currentReelStripIndex - StopReelIndex < MIN_STOP_INDEX)
			{
				return currentReelStripIndex + reelStips.Length - StopReelIndex;
			}

			return currentReelStripIndex - StopReelIndex;
		}
		else
		{
			if (currentReelStripIndex >= StopReelIndex || StopReelIndex - currentReelStripIndex < MIN_STOP_INDEX)
			{
				return StopReelIndex + reelStips.Length - currentReelStripIndex;
			}

			return StopReelIndex - currentReelStripIndex;
		}
	}

	/// <summary>
	/// 멈출 때 멈추지 않는 try
	/// </summary>
	/// <returns></returns>
	public override IEnumerator ReelSpin()
	{
		// Unlike the base spin, every step uses ReelTranslate without the stop flag, so all
		// crossings refresh symbols and ChangeSpecialSymbols is not called; m_ReelingMode is also
		// not set to STOP here.
		yield return RountineStart();

		foreach (float distace in GetStartEaseValue(heightInterval * (float)symbols.Length))
		{
			float temp = distace;
			yield return null;
			ReelTranslate(temp);
		}

		m_ReelingMode = (int)ReelMove.READYTOSTOP;

		yield return RountineSpin();


		while (true)
		{
			if (bStopping == true)
			{
				break;
			}

			ReelTranslate(loopSpeed * Time.deltaTime);
			yield return null;
		}

		yield return RountineStopping();

		m_ReelingMode = (int)ReelMove.STOPPING;

		StartCoroutine(sounddelay());

		stopCount = 0;

		float endReelMoveLength;
		{
			if (IsSkipReelStop == true)
			{
				if (reelDirection == BaseSlotMachine.ReelDirection.Down)
				{
					endReelMoveLength = transform.localPosition.y - originalPos.y + ((float)symbols.Length) * heightInterval;
				}
				else
				{
					endReelMoveLength = originalPos.y - transform.localPosition.y + ((float)symbols.Length) * heightInterval;
				}

				currentReelStripIndex = StopReelIndex;
				HideSpeedReelBG();
			}
			else
			{
				// Back to originalPos plus the strip gap and one column of heights, so symbols[0]
				// lands on StopReelIndex without resetting currentReelStripIndex; the speed
				// background stays on until this longer run ends.
				if (reelDirection == BaseSlotMachine.ReelDirection.Down)
				{
					endReelMoveLength = transform.localPosition.y - originalPos.y;
				}
				else
				{
					endReelMoveLength = originalPos.y - transform.localPosition.y;
				}
				endReelMoveLength += (float)(heightInterval * (GetStopIndexInterval() + symbols.Length));
			}
		}

		foreach (float distace in GetEndEaseValue(endReelMoveLength))
		{
			float temp = distace;
			yield return null;

			ReelTranslate(temp);
		}

		if (IsSkipReelStop == false)
		{
			HideSpeedReelBG();
		}

		yield return null;

		

		IsStopped = true;
		BaseSlotManager.a.OnReelDown(reelIndex);

		yield return RountineStop();

		if (reelIndex >= Singleton<BaseSlotMachine>.a.GetRowNum() - 1)
		{
			BaseSlotManager.a.OnReelStopAll();
		}
	}


}
