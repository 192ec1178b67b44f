/*
 * Drives one reel column of a slot machine. The reel's transform scrolls along dir, and each time
 * it passes half a symbol height OverLine triggers a snap back of one heightInterval, while
 * OnChangeAllSymbols shifts the symbol ids by one slot and feeds in the next value from reelStips.
 * ReelStart launches the ReelSpin coroutine, which eases in and then loops at loopSpeed until
 * ReelStop records a stop index. It then eases out so the column lands on the strip starting at
 * StopReelIndex. Along the way reelStopSoundSet picks a stop sound from the landing ids, and
 * BaseSlotManager is told when this reel and the last reel stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BaseReel : MonoBehaviour
{
	/// <summary>
	/// Phases stored in m_ReelingMode by ReelSpin: STOP during the start ease, READYTOSTOP while
	/// looping, and STOPPING once a stop request has been taken.
	/// </summary>
	public enum ReelMove
    {
		READYTOSTOP,
		STOPPING,
		STOP
    }

	[SerializeField]
	public GameObject speedReelBG;

	/// <summary>
	/// Symbol slots created by the machine, with symbols[0] placed on top; the per-symbol effect
	/// loops below skip index 0 and the last index.
	/// </summary>
	public BaseSymbol[] symbols;
	public int reelIndex;
	public Vector3 originalPos;
	/// <summary>
	/// Strip of symbol ids this reel scrolls through; reads go through Mathf.Repeat, so any int
	/// index wraps into range.
	/// </summary>
	public int[] reelStips;
	public float loopSpeed;
	public float heightInterval;
	[HideInInspector]
	public AnimationCurve startCurve;
	[HideInInspector]
	public AnimationCurve endCurve;

	protected Vector3 dir; //이동 방향
	protected Vector3 targetPos;
	public bool IsStopped; //멈춤 체킹.
	/// <summary>
	/// Strip position of the next id to feed in. It decrements while moving down and increments
	/// while moving up, so it drifts outside the strip and is wrapped only when read.
	/// </summary>
	protected int currentReelStripIndex;
	/// <summary>
	/// Strip index that symbols[0] shows once the reel has stopped, set by ReelStop.
	/// </summary>
	protected int StopReelIndex;

	//Sound
	public string reelStopSound;
	public string speedReelSound;

	protected int m_ReelingMode = (int)ReelMove.STOPPING;
	/// <summary>
	/// Starts true so that ReelStop refuses a stop index until ReelStart has cleared it.
	/// </summary>
	protected bool bStopping = true;
	
	protected int SpecialSymbol = -1;

	protected BaseSlotMachine.ReelDirection reelDirection;
	/// <summary>
	/// Counts symbol refreshes during the stop ease; ReelTranslate stops refreshing after
	/// symbols.Length of them.
	/// </summary>
	protected int stopCount = 0;

	public bool IsStopping
	{
		get
		{
			return bStopping;
		}
	}

	/// <summary>
	/// Resets every symbol and, if a speed background exists, shows it and hides it again after a
	/// 0.01-second tween delay.
	/// </summary>
	public void InitReel()
	{
		for (int i = 0; i < symbols.Length; i++)
		{
			symbols[i].InitSymbol();
		}

		if (speedReelBG != null)
		{
			speedReelBG.SetActive(true);
			gameObject.AddTween(new Tween[]
			{
				new TweenDelay(0.01f).EndEvent(delegate
				{
					speedReelBG.SetActive(false);
				})
			});
		}
	}

	public virtual void SetSpeedReelFree()
	{
		if (speedReelBG != null)
		{
			speedReelBG.transform.SetParent(null);
		}
	}

	public BaseSlotMachine.ReelDirection ReelDirection
	{
		get
		{
			return reelDirection;
		}
		set
		{
			// Uses heightInterval, so that must already be assigned; every value other than Down
			// scrolls upward.
			dir = (value != BaseSlotMachine.ReelDirection.Down) ? Vector3.up : Vector3.down;
			targetPos = new Vector3(transform.localPosition.x, transform.localPosition.y - (dir.y * heightInterval / 2.0f), transform.localPosition.z);
			reelDirection = value;
		}
	}

	/// <summary>
	/// Fills the opening display. symbols[0] takes the strip id at currentReelStripIndex, which
	/// then advances, and the others take values in order, wrapping; with 5 symbols and values
	/// {a,b,c}, symbols 1 to 4 show a, b, c, a.
	/// </summary>
	public void ReelInitDisplaySymbols(int[] values)
	{
		int valueIndex = 0;

		for (int i = 0; i < symbols.Length; i++)
		{
			if (i == 0)
			{
				symbols[i].ChangeSymbolIndex(reelStips[currentReelStripIndex], false);
				currentReelStripIndex++;
			}
			else
			{
				if (valueIndex >= values.Length)
				{
					valueIndex = 0;
				}
				symbols[i].ChangeSymbolIndex(values[valueIndex], false);

				valueIndex++;
			}
		}
	}

	public void ReelStart()
	{
		// Both flags are cleared before the coroutine starts, so a following ReelStop is accepted
		// and IsStopped reads false while spinning.
		bStopping = false;
		IsStopped = false;
		StartCoroutine(ReelSpin());
	}

	//True면 멈출 수 있는 상태로 판단하고 값을 할당해줌.
	public bool ReelStop(int value)
	{
		// Only the first stop request per spin is taken; later ones return false and keep the
		// first index.
		if (bStopping)
		{
			return false;
		}
		StopReelIndex = value;
		bStopping = true;
		return true;
	}

	/// <summary>
	/// Hooks yielded by ReelSpin at each phase; returning null just makes the coroutine wait one
	/// frame there.
	/// </summary>
	public virtual IEnumerator RountineStart()
	{
		return null;
	}
	public virtual IEnumerator RountineSpin()
	{
		return null;
	}
	public virtual IEnumerator RountineStopping()
	{
		return null;
	}
	public virtual IEnumerator RountineReturn()
	{
		return null;
	}
	public virtual IEnumerator RountineStop()
	{
		return null;
	}

	/// <summary>
	/// Samples startCurve once per frame until the time passes the last key, yielding previous
	/// minus current scaled value. The steps therefore sum to minus distace times the curve at the
	/// last sampled time.
	/// </summary>
	protected virtual IEnumerable<float> GetStartEaseValue(float distace)
	{
		float time = 0;
		float preP = 0;
		float curP = 0;
		float end = startCurve.keys[(startCurve.length - 1)].time;
		while (time < startCurve.keys[(startCurve.length - 1)].time)
		{
			time += Time.deltaTime;
			curP = distace * startCurve.Evaluate(time);
			yield return preP - curP;

			preP = curP;
		}
	}

	/// <summary>
	/// Starts from distace and ends with one extra step of whatever is left, so the steps always
	/// add up to exactly distace, whatever the frame times. E.g. distace 10 with curve samples 0.4
	/// then 0 yields 6, 4 and a final 0.
	/// </summary>
	protected virtual IEnumerable<float> GetEndEaseValue(float distace)
	{
		float time = 0;
		float preP = distace;
		float curP = 0;
		float end = endCurve.keys[(endCurve.length - 1)].time;
		while (time < end)
		{
			time += Time.deltaTime;
			curP = distace * endCurve.Evaluate(time);
			yield return preP - curP;

			preP = curP;
		}
		yield return preP;
	}

	/// <summary>
	/// Reel 속도조절.
	/// Coroutine ReelSpin 메인.
	/// </summary>
	/// <returns></returns>
	public virtual IEnumerator ReelSpin()
	{
		m_ReelingMode = (int)ReelMove.STOP;
		yield return RountineStart();
		// The start ease spans the height of all symbols; each step is applied one frame after it
		// is produced.
		foreach (float d in GetStartEaseValue(heightInterval * (float)symbols.Length))
		{
			float v = d;
			yield return null;
			ReelTranslate(v);
		}

		m_ReelingMode = (int)ReelMove.READYTOSTOP;
		yield return RountineSpin();

		while(true)
        {
			if (bStopping == true)
				break;

			// Constant loopSpeed units per second until ReelStop sets bStopping.
			ReelTranslate(loopSpeed * Time.deltaTime);
			yield return null;
		}

		yield return RountineStopping();

		m_ReelingMode = (int)ReelMove.STOPPING;

		// The stop sound is chosen now from StopReelIndex and played after the machine's
		// reelSoundDelay.
		StartCoroutine(sounddelay());

		stopCount = 0;

		HideSpeedReelBG();
		float lastStopOffset;
		// Offset back to originalPos plus symbols.Length symbol heights, so the ease ends at rest
		// after symbols.Length crossings, each feeding one strip id.
		if (reelDirection == BaseSlotMachine.ReelDirection.Down)
		{
			lastStopOffset = transform.localPosition.y - originalPos.y + (heightInterval * (float)symbols.Length);
		}
		else
		{
			lastStopOffset = originalPos.y - transform.localPosition.y + (heightInterval * (float)symbols.Length);
		}

		// Restarting from StopReelIndex makes the first symbols.Length shifts leave symbols[0]
		// onward showing strip[S], strip[S+1] and so on. Moving down, the first shift feeds
		// strip[S+N-1] into symbols[0] and the last shift feeds strip[S].
		currentReelStripIndex = StopReelIndex;
		foreach (float d2 in GetEndEaseValue(lastStopOffset))
		{
			float v2 = d2;
			yield return null;
			ReelTranslate(v2, true);
		}

		yield return null;

		IsStopped = true;
		//Sound 체크해서 출력
		BaseSlotManager.a.OnReelDown(reelIndex);
		yield return RountineStop();

		//Slot Stop되었는지 안되었는지 체크.
		if (reelIndex >= Singleton<BaseSlotMachine>.a.GetRowNum() - 1)
		{
			// Reached only by a reel whose index is at least rowNum - 1, so all-stopped is
			// reported when that reel finishes, whatever state the others are in.
			BaseSlotManager.a.OnReelStopAll();
		}
		
	}

	// 실제 움직이는 Func.
	protected void ReelTranslate(float v, bool bStop = false)
	{
		// Moves by v along dir, with a negative v moving against it, then snaps back one
		// heightInterval per OverLine crossing; the loop lets a large step cross several times.
		Vector3 localPosition = transform.localPosition;
		localPosition += dir * v;
		transform.localPosition = localPosition;
		while (OverLine())
		{
			localPosition = transform.localPosition;
			localPosition.y += ((reelDirection != BaseSlotMachine.ReelDirection.Down) ? (-heightInterval) : heightInterval);
			transform.localPosition = localPosition;
			// During the stop ease only the first symbols.Length crossings refresh symbols and
			// call ChangeSpecialSymbols with the count 0, 1 and so on; outside the stop ease every
			// crossing refreshes.
			if (!bStop || stopCount < symbols.Length)
			{
				OnChangeAllSymbols();
				if (bStop)
				{
					ChangeSpecialSymbols(stopCount);
					stopCount++;
				}
			}
		}
	}

	protected IEnumerator sounddelay()
	{
		reelStopSoundSet();
		yield return new WaitForSeconds(Singleton<BaseSlotMachine>.a.reelSoundDelay);
		GameManager.SoundPlay(reelStopSound);
	}

	//리소스 오류났을때 개별사운드 publics
	public virtual void JackpotSoundCheck(int _stopSymbolIndex)
	{
		reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_JACKPOT;
	}

	public virtual void ScatterSoundCheck(int _scattercount)
	{
		Singleton<BaseSlotMachine>.a.scattercount = _scattercount;
	}

	public virtual void WildSoundCheck(int _stopSymbolIndex)
	{
		// Ids 100 and 101 set the wild sound only when nothing is chosen yet, while jackpot ids
		// overwrite unconditionally, so within one stop a jackpot sound wins over wild.
		if (_stopSymbolIndex == 100 || _stopSymbolIndex == 101)
		{
			if (string.IsNullOrEmpty(reelStopSound))
				reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_WILD;
		}
	}

	public virtual void SymbolSoundCheck(int _stopSymbolIndex, int _reelStipsIndex)
	{

	}

	public virtual void ReelEndScatterSoundCheck()
	{
		// When the manager's IsScatterSound is false, the last reel drops a scatter stop sound,
		// leaving reelStopSound null.
		if (BaseSlotManager.a.IsScatterSound == false)
		{
			if ((reelIndex == Singleton<BaseSlotMachine>.a.reels.Length - 1)
				&& (reelStopSound == BaseSlotManager.a.SOUND_REELSTOP_SCATTER))
				reelStopSound = null;
		}
	}

	public virtual void ReelStopSoundCheck()
	{

	}

	public virtual void reelStopSoundSet()
	{
		reelStopSound = null;

		// Scans the strip entries that land in the visible rows, from StopReelIndex + hideColNum
		// up to StopReelIndex + colsNum - hideColNum exclusive, wrapped. E.g. S 28, colsNum 5,
		// hideColNum 1 and a 30-entry strip checks 29, 0 and 1. Ids below 0 count as jackpot, 200
		// as scatter, and other ids from 100 as wild.
		for (int i = StopReelIndex + Singleton<BaseSlotMachine>.a.hideColNum; i < StopReelIndex + Singleton<BaseSlotMachine>.a.colsNum - Singleton<BaseSlotMachine>.a.hideColNum; i++)
		{

			int stopSymbolIndex = reelStips[(int)Mathf.Repeat((float)i, (float)reelStips.Length)];

			//jack pot
			if (stopSymbolIndex < 0)
			{
				JackpotSoundCheck(stopSymbolIndex);
			}
			else if (stopSymbolIndex == 200) //scatter
			{
				ScatterSoundCheck(Singleton<BaseSlotMachine>.a.scattercount);
			}
			else if (stopSymbolIndex >= 100) //if wild and wild with 2x
			{
				WildSoundCheck(stopSymbolIndex);
			}
			SymbolSoundCheck(stopSymbolIndex, i);

		}

		// Falls back to the plain stop sound when no special id set one.
		if (string.IsNullOrEmpty(reelStopSound))
			reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_STOP;

		ReelEndScatterSoundCheck();
		ReelStopSoundCheck();

		// Copies the result onto the machine's reel entry at reelIndex.
		Singleton<BaseSlotMachine>.a.reels[reelIndex].reelStopSound = reelStopSound;
	}

	protected virtual void ChangeSpecialSymbols(int count)
	{ }

	public virtual void ShowSpeedReelBG()
	{
		if (speedReelBG != null)
		{
			speedReelBG.SetActive(true);
			GameManager.SoundPlay(speedReelSound);
		}
	}

	public virtual void HideSpeedReelBG()
	{
		if (speedReelBG != null)
		{
			if (speedReelBG.activeSelf == true)
			{
				speedReelBG.SetActive(false);
				Sound.Stop(speedReelSound);
			}
		}
	}

	protected virtual bool OverLine()
	{
		bool result = false;
		// Down crosses at local y at or below -heightInterval/2 and Up at or above
		// +heightInterval/2, measured from y 0, where the machine places every reel.
		switch (reelDirection)
		{
			case BaseSlotMachine.ReelDirection.Down:
				result = (transform.localPosition.y <= -heightInterval / 2.0f);
				break;
			case BaseSlotMachine.ReelDirection.Up:
				result = (transform.localPosition.y >= heightInterval / 2.0f);
				break;
		}
		return result;
	}

	protected int getReelStrip(int index)
	{
		// Wraps any index into the strip, e.g. -1 on a 30-entry strip reads entry 29.
		return reelStips[(int)Mathf.Repeat((float)index, (float)reelStips.Length)];
	}

	public virtual void OnChangeAllSymbols()
	{
		// After one crossing the column shifts one slot. Moving down, each symbol copies its upper
		// neighbour and symbols[0] takes the entry symbols.Length - 1 past currentReelStripIndex;
		// moving up, each copies its lower neighbour and the last takes the entry at
		// currentReelStripIndex. Only the newly fed symbol gets the flag true.
		BaseSlotMachine.ReelDirection ourReelDirection = reelDirection;
		switch (ourReelDirection)
		{
			case BaseSlotMachine.ReelDirection.Down:
				for (int i = symbols.Length - 1; i > 0; i--)
				{
					symbols[i].ChangeSymbolIndex(symbols[i - 1].GetCurrentIndex(), false);
				}
				symbols[0].ChangeSymbolIndex(getReelStrip(currentReelStripIndex + symbols.Length - 1), true);
				currentReelStripIndex--;
				break;
			case BaseSlotMachine.ReelDirection.Up:
				for (int j = 0; j < symbols.Length - 1; j++) //마지막 symbol 제외
				{
					symbols[j].ChangeSymbolIndex(symbols[j + 1].GetCurrentIndex(), false);
				}
				symbols[symbols.Length - 1].ChangeSymbolIndex(getReelStrip(currentReelStripIndex), true);
				currentReelStripIndex++;
				break;
		}
	}

	public virtual void PlaySymbols(int[] targets)
	{
		// targets is read from index 0 for symbols[1], so it needs symbols.Length - 2 entries;
		// values above 0 switch that symbol to Prize.
		int target = 0;
		for (int j = 1; j < symbols.Length - 1; j++)
		{
			if (targets[target] > 0)
			{
				symbols[j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
			}
			target++;
		}
	}

	public virtual void StopSymbols()
	{
		for (int j = 1; j < symbols.Length - 1; j++)
		{
			symbols[j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
		}
	}

    public virtual void PlayJackpotSymbols()
    {
        for (int j = 1; j < symbols.Length - 1; j++)
        {
            if (isJackpotSymbol(symbols[j]))
            {
                symbols[j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
            }
        }
    }

    public virtual bool isJackpotSymbol(BaseSymbol symbol)
    {
        // Negative ids count as jackpot, the same test reelStopSoundSet uses.
        if (symbol.GetCurrentIndex() < 0)
        {
            return true;
        }
        return false;
    }

    public virtual void PlayScatterSymbols()
	{
		for (int j = 1; j < symbols.Length - 1; j++)
		{
            if (isScatterSymbol(symbols[j]))
            {
                symbols[j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
            }
		}
	}

    public virtual bool isScatterSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() == 200)
        {
            return true;
        }
        return false;
    }

    public virtual void PlayIncreaseFreeCount()
	{
		for (int j = 1; j < symbols.Length - 1; j++)
		{
			if (isScatterSymbol(symbols[j]))
			{
				symbols[j].PlayIncreaseFreeCount();
			}
		}
	}

    public virtual void PlayNotableSymbol()
    {
        for (int j = 1; j < symbols.Length - 1; j++)
        {
            if (isNotableSymbol(symbols[j]))
            {
                symbols[j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Notable);
            }
        }
    }

    public virtual bool isNotableSymbol(BaseSymbol symbol)
    {
        // Id 0 counts as notable; isUnuseSymbol applies the same test.
        if (symbol.GetCurrentIndex() == 0)
        {
            return true;
        }
        return false;
    }

    public virtual void PlayUnuseSymbol()
    {
        for (int j = 1; j < symbols.Length - 1; j++)
        {
            if (isUnuseSymbol(symbols[j]))
            {
                symbols[j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Unuse);
            }
        }
    }

    public virtual bool isUnuseSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() == 0)
        {
            return true;
        }
        return false;
    }


    public Vector3[] GetSymbolsPosition()
    {
        Vector3[] array = new Vector3[symbols.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = symbols[i].GetPosition();
        }
        return array;
    }

	public virtual void MySpecialNumber() { }

}
