/*
 * Singleton base for a slot machine that builds the reel and symbol objects, loads reel strips
 * from the enter-game JSON and drives spins. HandleEnterSlot stores the strips, builds the reels
 * through InitSlotMachine, and sets up pot, bet and the first display in a fixed order. SpinStart
 * then starts the reels one after another, and SpinEnd hands the stopping to the subclass's
 * ReelEnd. The other methods fan per-symbol effects out to every reel or look up symbols by id
 * across all reels.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseSlotMachine : Singleton<BaseSlotMachine>
{
    public enum ReelDirection
    {
        Down,
        Up
    }

    /// <summary>
    /// Number of reels, laid out along x.
    /// </summary>
    public int rowNum; //Reel num.
    public int colsNum; //Reel당 심볼 개수.

	[Tooltip("여백:실제Col= colnum-hideColNum*2")]
	public int hideColNum = 1;

    public BaseSymbol symbolObject;
    public BaseReel reelObject;
    public float widthInterval;
    public float heightInterval;
    public BaseSlotMachine.ReelDirection reelDirection;
    public AnimationCurve startCurve;
    public AnimationCurve endCurve;
    public float loopSpeed;

	//***** skip key설정 관련
	[SerializeField]
	protected bool bStartSkip = true;

	/// <summary>
	/// Opening display: each reel reads its own row, so there must be at least as many rows as
	/// reels; symbols[0] of each reel comes from its strip instead.
	/// </summary>
	public int[][] initSymbolIndexes = new int[][]
	{
		new int[] 
		{ -1, //jackpot symbol
		200, //scatter symbol
		1
		},
        new int[]
		{
		11,11,12
		},
        new int[]
		{
		100, //wild
		100,
		100
		},
        new int[]
		{
		13,3,14
		},
        new int[]
		{
		-1, 200, 4
		},
	};
	//*****
	public float reelStopTimeTerm;
	public float addStopTime;

	public int isSpeedMode = 1;
	
	public float addStartTime;

	public bool isSpeedReel;

	public BaseReel[] reels;
	public int[][] normalReelStrips;
	public int[][] bonusReelStrips;
	public int[][] bonusReel2Strips;

	public int scattercount = 0;

	//Scatter Sound
	public string hitscattersound;
    public string SOUND_BONUSREEL_BG;
    public float reelSoundDelay;

	protected int[] targetIndexs;

	[HideInInspector]
	public bool IsRun;
    public bool startspin = false;
	/// <summary>
	/// Set by SpinSkip and cleared by SpinStart; while it is set, ReelStart stops waiting between
	/// reels.
	/// </summary>
	protected bool bSpinSkip;

	public int jackpotcount = 0;

	/// <summary>
	/// True once the last reel has accepted a stop request, not once it has finished moving; it is
	/// also true before that reel's first start.
	/// </summary>
	public bool IsLastReelStop { 
		get { 
			return reels[reels.Length - 1].IsStopping; 
		} 
	}

	/// <summary>
	/// Spaces reels widthInterval apart around x 0 and symbols heightInterval apart with symbols[0]
	/// on top, using integer halves. E.g. rowNum 5 and widthInterval 2 give x -4, -2, 0, 2, 4,
	/// while rowNum 4 gives -4 to 2.
	/// </summary>
	public virtual void InitSlotMachine()
	{
		reels = new BaseReel[rowNum];
		for (int i = 0; i < rowNum; i++)
		{
			BaseReel BaseReel = UnityEngine.Object.Instantiate<BaseReel>(reelObject, base.transform);
			reels[i] = BaseReel;
			reels[i].transform.localPosition = new Vector3((float)i * widthInterval - widthInterval * (rowNum / 2), 0f, 0f);
			reels[i].gameObject.SetActive(true);
			reels[i].symbols = new BaseSymbol[colsNum];
			for (int j = 0; j < colsNum; j++)
			{
				reels[i].symbols[j] = UnityEngine.Object.Instantiate<BaseSymbol>(symbolObject, reels[i].transform);
				reels[i].symbols[j].transform.localPosition = new Vector3(0f, heightInterval * (colsNum / 2) - (float)j * heightInterval, 0f);
				reels[i].symbols[j].gameObject.SetActive(true);
				reels[i].symbols[j].SetReelNum(i);
			}
		}

		// Needs normalReelStrips saved beforehand, with at least rowNum rows.
		ChangeReelStrips(true);
		for (int k = 0; k < reels.Length; k++)
		{
			reels[k].reelIndex = k;
			reels[k].originalPos = reels[k].transform.localPosition;
			reels[k].loopSpeed = loopSpeed;
			// heightInterval is assigned before ReelDirection because the direction setter reads
			// it.
			reels[k].heightInterval = heightInterval;
			reels[k].startCurve = startCurve;
			reels[k].endCurve = endCurve;
			reels[k].InitReel();
			reels[k].ReelDirection = reelDirection;
		}
	}

	/// <summary>
	/// Slot 초기 출력. reels[index][0] + reelstrip
	/// </summary>
	/// <param name="values"></param>
	public virtual void ReelInitDisplaySymbols(int[][] values)
	{
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].ReelInitDisplaySymbols(values[i]);
		}
	}

	public virtual void BonusReelModeSet(JToken jData)
	{
		if (jData.Contains("bonus_reel"))
		{
			Singleton<BaseSlotMachine>.a.SaveBonusReelStrip(this.GetReelStrips(jData, "bonus_reel"));
		}

		if (jData.Contains("bonus_reel2"))
		{
			Singleton<BaseSlotMachine>.a.SaveBonusReel2Strip(this.GetReelStrips(jData, "bonus_reel2"));
		}

	}

	protected virtual void AdditionalSetting(JToken jData)
	{
		
	}

	//HandleEnterSlot
	//AdditionalSetting
	//reelsetting
	//BonusReelModeSet
	//init
	//Progressive
	//Bitmap
	//Bet
	//LoadPlayProperty
	//MultiPot
	//Multijackpot SlotBet
	//hotlink
	//InitSymbolIndex

	//<Spin 시 갱신되는 정보>
	//Progressive
	//MultiPot

	/// <summary>
	/// enterGame시 호출해서 reelsetting.
	/// </summary>
	/// <param name="jData"></param>
	public void HandleEnterSlot(JToken jData)
	{
		// Strips must be saved before InitSlotMachine hands them to the reels, and the reels must
		// exist before the first symbols are drawn at the end. The keys pot, bet_table, line_num
		// and linked_p_jackpot are read unconditionally; the others are read only when present.
		AdditionalSetting(jData);

		Singleton<BaseSlotMachine>.a.SaveNormalReelStrip(this.GetReelStrips(jData, "reel"));

		BonusReelModeSet(jData);

		Singleton<BaseSlotMachine>.a.InitSlotMachine();
		BaseSlotManager.a.SpinResult.Progressive = (long)jData["pot"];

		if (jData.Contains("bitmap"))
		{
			Singleton<BasePrizeManager>.a.SetBitmap(jData["bitmap"].ToObject<int[][][]>());
		}
		SlotBet.UpdateBet(jData["bet_table"].ToObject<long[]>(), (int)jData["line_num"]);
		BaseSlotManager.a.LoadPlayProperty();

		if (jData.Contains("multi_pot_ratio"))
		{
			UserInfoManager.instance.SetMultiPotRatio(jData["multi_pot_ratio"].ToObject<float[]>());
			UserInfoManager.instance.SetMultiPotMin(jData["multi_pot_min"].ToObject<int[]>());
		}

		BaseSlotManager.a.UpdateOnProgressive(true);
		BaseSlotManager.a.OnChangeStateReady();

		Social.instance.IsHotLink = (int)jData["linked_p_jackpot"] == 1;

		Singleton<BaseSlotMachine>.a.ReelInitDisplaySymbols(initSymbolIndexes);
	}

	private int[][] GetReelStrips(JToken jData, string key)
	{
		int[][] array = jData[key].ToObject<int[][]>();
		return array;
	}

	public virtual void SpinStart()
	{
		IsRun = true;
		bSpinSkip = false;
		//특정 Symbols의 Render 끔.
		StopSymbols();
		jackpotcount = 0;
		scattercount = 0;

		StartCoroutine(ReelStart());
	}

	protected virtual IEnumerator ReelStart()
	{
		// Starts reels in index order, waiting addStartTime between them unless a skip is
		// requested; a skip arriving mid-loop makes the remaining reels start without delay.
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].ReelStart();
			if (bSpinSkip == false && addStartTime > 0f)
			{
				yield return new WaitForSeconds(addStartTime);
			}
		}
	}

	protected abstract IEnumerator ReelEnd();

	public void SpinEnd()
	{
		// IsRun lets ReelEnd start at most once per spin; repeated SpinEnd or SpinSkip calls start
		// no second one.
		if (IsRun == false)
		{
			return;
		}
		IsRun = false;
		StartCoroutine(ReelEnd());
	}

	public void SpinSkip()
	{
		bSpinSkip = true;

		SpinEnd();
	}

	public void SetTargetIndxes(int[] values)
	{
		targetIndexs = values;
	}

	public void ControlSymbols(int symbolIndex, Action<BaseSymbol> action)
	{
		foreach (BaseSymbol item in GetSymbols(symbolIndex))
		{
			action(item);
		}
	}

	public IEnumerable<BaseSymbol> GetSymbols(int symbolIndex)
	{
		for (int i = 0; i < reels.Length; i++)
		{
			// Only symbols from index 1 to the second-to-last are checked, reel by reel, the same
			// rows the per-reel effects use.
			for (int j = 1; j < reels[i].symbols.Length - 1; j++)
			{
				if (reels[i].symbols[j].GetCurrentIndex() == symbolIndex)
				{
					yield return reels[i].symbols[j];
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Spin의 결과로 target으로 data가 들어옴.
	/// </summary>
	/// <param name="targets"></param>
	public virtual void PlaySymbols(int[][] targets)
	{
		for (int i = 0; i < reels.Length; i++)
        {
			//play symbols in line 
			reels[i].PlaySymbols(targets[i]);
		}
	}

	public virtual void StopSymbols()
	{
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].StopSymbols();
		}
	}

	public virtual void PlayJackpotSymbols()
	{
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].PlayJackpotSymbols();
		}
	}

	public virtual void PlayScatterSymbols()
	{
        GameManager.SoundPlay(hitscattersound);

        for (int i = 0; i < reels.Length; i++)
		{
            reels[i].PlayScatterSymbols();
        }
	}

	public virtual void PlayIncreaseFreeCount()
	{
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].PlayIncreaseFreeCount();
		}
	}

	public virtual void ChangeReelStrips(bool normal, int mode = 1)
	{
		for (int i = 0; i < reels.Length; i++)
		{
			// normal true picks the normal strips; otherwise mode 1 picks the first bonus set and
			// any other mode picks the second.
			if (normal == true)
			{
				reels[i].reelStips = normalReelStrips[i];
			}
			else if(mode == 1)
			{
				reels[i].reelStips = bonusReelStrips[i];
			}
			else
			{
				reels[i].reelStips = bonusReel2Strips[i];
			}
		}
	}

	public void SaveNormalReelStrip(int[][] values)
	{
		normalReelStrips = values;
	}

	public void SaveBonusReelStrip(int[][] values)
	{
		bonusReelStrips = values;
	}

	public void SaveBonusReel2Strip(int[][] values)
	{
		bonusReel2Strips = values;
	}

	public int GetRowNum()
	{
		return rowNum;
	}

	public virtual Vector3 GetSymbolPosition(int reel, int sym)
	{
		return reels[reel].symbols[sym].transform.position;
	}
}
