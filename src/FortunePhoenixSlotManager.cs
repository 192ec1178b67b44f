/*
 * Drives one slot game's state flow across base spins, free spins and a respin mode that locks
 * special symbols, using Unity coroutines for each state. Spin start requests a result from the
 * server; the reply's arrays (respin map, link maps, ratios, jackpot types) are pushed into
 * overlay and line managers, and reel stop callbacks move the flow into the matching win state.
 * Each win state runs a queue of checks, and each event that passes applies coins and runs its
 * animation coroutine in order. Several public bool flags are cleared here and awaited until other
 * components set them, so those components must set them or the coroutine waits forever.
 * OldLinkSymbol carries the previous respin lock map between respin spins to detect newly locked
 * cells.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;

public class FortunePhoenixSlotManager : BaseSlotManager<Slot16.SpinResponse>
{
	/// <summary>
	/// Entry i is paired with preJackpotValue[i] and the i-th value from GetMultiPot, so it must
	/// not hold more than five texts.
	/// </summary>
	public TextMeshPro[] JackpotText;
	[Header("FortunePhoenix Sound Effect")]
	const string payoutsound = "016_fx_simbol_03";
	const string SOUND_REEL_BG = "016_reel_01";


	const string SOUND_WILD_HIT = "016_fx_wild_01";
	const string SOUND_WILD_HIT2 = "016_fx_wild_02";

	const string SOUND_LINEDRAW = "016_fx_simbol_04";
	const string SOUND_LINENUMBER = "016_fx_simbol_05";

	const string SOUND_FREESPINMODE_FIRE = "016_fx_bonus_fire";
	const string SOUND_FREESPINMODE_ENTER = "016_fx_intro";
	const string SOUND_FREESPINMODE_ENTER_FEATHER = "016_fx_bonus_feather";
	const string SOUND_FREESPINMODE_END = "016_fx_result";

	const string SOUND_RESPINSYMBOL_HIT = "016_fx_simbol_03";

    [SerializeField]
    private GameObject BonusSpinEffect;

	public float respinsounddelay = 0.08f;
	public float scattersounddelay = 0.29f;
	public string SOUND_LINELOCK = "016_fx_simbol_06";
	public string SOUND_LINEFILL = "016_fx_simbol_07";
	public string SOUND_LINEREFRESH = "016_fx_simbol_05";
	public string SOUND_LINEFULLREFRESH = "016_fx_bonus_fire";
	public string SOUND_LINEJACKPOT = "016_fx_simbol_08";
	public string SOUND_FREESPINMODE_CLICK = "016_fx_click";
	public string SOUND_RESPINSYMBOL_NOMAL = "016_fx_simbol_01";
	public string SOUND_RESPINSYMBOL_RESPINMODE = "016_fx_simbol_02";
	public string SOUND_JACKPOTRESULT = "016_fx_jackpot_result";
	public string SOUND_JACKPOTRESULT_TWEENDOWN = "016_fx_jackpot_result_2";
	public string SOUND_JACKPOTRESULT_MEGA = "016_fx_jackpot_result_3";
	public string SOUND_JACKPOTRESULT_BGM = "016_fx_jackpot_result_4";
	public string SOUND_INDICATORNUM = "016_fx_respin";




	/// <summary>
	/// These values are cast to GameState and registered next to the base states, so they share one
	/// key space with them.
	/// </summary>
	public enum FPGameState
	{
		RESPIN_ENTER = 256,
		RESPIN_WIN,
		RESPIN_EXIT
	}


	/// <summary>
	/// Counts scatters already highlighted in the current spin; reset when reel 0 stops.
	/// </summary>
	int ScatterCounter = 0;
    /// <summary>
    /// Highest row (0 to 2) that held a respin symbol on the reel that last stopped, or -1 when
    /// none did.
    /// </summary>
    int RespinCounter = 0;
    public bool IsFirstTime = false;

	public bool isRespinMode = false;
	/// <summary>
	/// Respin lock map from the previous respin step, compared with the new result to find newly
	/// locked cells; null until the first lock is recorded.
	/// </summary>
	int[,] OldLinkSymbol = null;
	/// <summary>
	/// These flags are cleared by this class and awaited in coroutines; other components must set
	/// them to true to let the waiting coroutine continue.
	/// </summary>
	public bool LockOver;
	public bool RatioRefreshOver;
	public bool RespinPayOver;
	public bool Selected;
	public bool SelectedEnd;



	/// <summary>
	/// Respin events run in list order, each only when its check returns true.
	/// </summary>
	protected List<QueueEvent> RespinWinQueue = new List<QueueEvent>();
	public float RespinHitTime = 4.0f;
	/// <summary>
	/// Per row, counts how many reels stopped so far in this spin held a respin symbol in that row.
	/// </summary>
	int[] RespinActionLine = new int[3];


	/// <summary>
	/// Last jackpot values shown, used as the start of the next counter tween; the first update
	/// therefore counts up from zero.
	/// </summary>
	long[] preJackpotValue = new long[5]
	{
		0, 0, 0, 0, 0
	};
	/// <summary>
	/// Extra wait, in seconds, before the first free spin's reels stop, giving the bonus effect
	/// time to play.
	/// </summary>
	public float FirstTimeReelTimer = 1.4f;


	static System.Action amm;
	public bool FirstJackpotEnd = false;


    /// <summary>
    /// Fetches the pot values for the current total bet and progressive point, then tweens each
    /// jackpot text from its previous value to the new one over 2 seconds; any running tween is
    /// killed first so two counters never fight over one text.
    /// </summary>
    public override void UpdateOnProgressive(bool bSpinResponse = true)
    {

        if (SlotBet.instance == null)
        {
            return;
        }

        long progrssivePoint = BaseSlotManager.instance.SpinResult.Progressive;
        Debug.Log(progrssivePoint);
        long bet = SlotBet.instance.TotalBet;

        long[] curJackpotValue = UserInfoManager.instance.GetMultiPot(bet, progrssivePoint);
        for (int i = 0; i < JackpotText.Length; ++i)
        {
            JackpotText[i].gameObject.KillTween();
            JackpotText[i].gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[i], curJackpotValue[i], 2f));

        }
        // Stored so the next update starts each tween where this one ends.
        preJackpotValue = curJackpotValue;

    }

    /// <summary>
    /// Called as each reel stops; in respin mode it only highlights a newly linked cell, otherwise
    /// it tracks scatters and respin symbols across reels 0 to 4.
    /// </summary>
    public override void OnReelDown(int index)
	{
// Reset per reel so a stale row from an earlier reel is never reused.
RespinCounter = -1;
		if (isRespinMode)
		{
			// In respin mode the index encodes one cell as row*5+column; index 7 maps to row 1,
			// column 2. Only cells newly linked this spin and not locked before are highlighted.
			if (SpinResult.Respin_IsNewLink[index / 5, index % 5] > 0 && OldLinkSymbol[index / 5, index % 5] <= 0)
			{
				((FortunePhoenixReels)BaseSlotMachine.instance.reels[index]).PlayNotableSymbolRespin();
			}
			return;
		}
		bool bhaveScatter = false;
		bool bhaveRespin = false;

		// Reel 0 stopping marks the start of a new spin, so per-spin counters are cleared here.
		if (index == 0)
		{
			ScatterCounter = 0;

			for (int i = 0; i < RespinActionLine.Length; ++i)
			{
				RespinActionLine[i] = 0;
			}
		}

		// Symbols 1 to 3 are the visible rows, mapped to rows 0 to 2; index 200 marks a scatter
		// and anything above 200 counts as a respin symbol.
		for (int i = 1; i < 4; ++i)
		{
			if (BaseSlotMachine.instance.reels[index].symbols[i].GetCurrentIndex() == 200)
			{
				bhaveScatter = true;
			}
			if (BaseSlotMachine.instance.reels[index].symbols[i].GetCurrentIndex() > 200)
			{
				RespinActionLine[i - 1]++;
                RespinCounter = i - 1;
                bhaveRespin = true;

            }
		}

		// Scatter highlights chain over reels 0, 2 and 4: reel 2 is highlighted only if reel 0
		// was, and reel 4 only if both were.
		if (ScatterCounter == 0 && index == 0)
		{
			if (bhaveScatter)
			{
				BaseSlotMachine.instance.reels[index].PlayNotableSymbol();

				ScatterCounter++;

			}
		}

		if (ScatterCounter == 1 && index == 2)
		{
			if (bhaveScatter)
			{
				BaseSlotMachine.instance.reels[index].PlayNotableSymbol();

				ScatterCounter++;
			}
		}

		if (index == 4 && ScatterCounter == 2)
		{
			if (bhaveScatter)
			{
				BaseSlotMachine.instance.reels[index].PlayNotableSymbol();
			}
		}

		if (bhaveRespin && !isRespinMode)
		{
			// index minus the row count is the number of stopped reels missing that row's symbol,
			// minus one; at reel 2 with a count of 1 the result is 1 and it highlights, at reel 3
			// with a count of 1 it is 2 and it does not.
			if (index - RespinActionLine[RespinCounter] < 2)
			{
				((FortunePhoenixReels)BaseSlotMachine.instance.reels[index]).PlayNotableSymbolRespin();
			}
		}
	}

	/// <summary>
	/// Returns the first row (scanning row by row) holding a respin symbol, plus one; the offset
	/// matches the reel symbol slots, where slot 1 is row 0.
	/// </summary>
	int FindRespinLine()
	{
		int line = 0;
		for (int i = 0; i < SpinResult.Respin_IsRespinSymbol.GetLength(0); ++i)
		{
			line = i;
			for (int j = 0; j < SpinResult.Respin_IsRespinSymbol.GetLength(1); ++j)
			{
				if (SpinResult.Respin_IsRespinSymbol[i, j] > 0)
				{
					return line + 1;
				}
			}
		}
		return line;
	}
	/// <summary>
	/// Marks with 1 each of the five reels whose symbol in the respin line has index 201 or more;
	/// the result feeds the overlay gather animation.
	/// </summary>
	int[] MakeGatherArray()
	{
		int[] arr = new int[5];
		int line = FindRespinLine();
		for (int j = 0; j < arr.Length; ++j)
		{
			if (BaseSlotMachine.instance.reels[j].symbols[line].GetCurrentIndex() >= 201)
			{
				arr[j] = 1;
			}
		}
		return arr;
	}
	/// <summary>
	/// Converts the server's integer respin map into flags, one per cell, keeping the same
	/// dimensions.
	/// </summary>
	bool[,] GetRespinMap()
	{
		bool[,] rt = new bool[SpinResult.Respin_IsRespinSymbol.GetLength(0), SpinResult.Respin_IsRespinSymbol.GetLength(1)];

		for (int i = 0; i < rt.GetLength(0); ++i)
		{
			for (int j = 0; j < rt.GetLength(1); ++j)
			{
				rt[i, j] = SpinResult.Respin_IsRespinSymbol[i, j] > 0;
			}
		}

		return rt;
	}

	bool[,] GatherRespinMap()
	{
		bool[,] rt = new bool[SpinResult.Respin_IsRespinSymbol.GetLength(0), SpinResult.Respin_IsRespinSymbol.GetLength(1)];

		for (int i = 0; i < rt.GetLength(0); ++i)
		{
			for (int j = 0; j < rt.GetLength(1); ++j)
			{
				rt[i, j] = SpinResult.Respin_IsRespinSymbol[i, j] > 0;
			}
		}

		return rt;
	}
	/// <summary>
	/// Starts a spin: updates modes and coins, sends the spin request, starts the reels, waits for
	/// the reply, then keeps the reels running for at least spinDuration before stopping them.
	/// </summary>
	protected override IEnumerator OnSpinStartEnter()
	{
		BaseSlotMachine.instance.startspin = true;
		if (IsFreeSpinMode)
		{
			BaseJackpotManager.instance.StopJackpotSymbols();
			BasePrizeManager.instance.StopPrizeSymbol();
			// Shows the remaining count minus one because the spin starting now uses one of them.
			SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.instance.SpinResult.FreeSpin - 1);
		}
		else
		{
			StopCoroutine("ShowInactivityWarning");
			HideInactivityWarning();
			if (IsBankruptMode == false)
			{
				// Respin steps do not charge a bet; only normal, non-bankrupt spins take the total
				// bet here.
				if(!isRespinMode)
					UserInfoManager.Point.CoinOut(SlotBet.instance.TotalBet);
				WinCoin.instance.Clear();
			}
			if (!isRespinMode)
			{
				// Pausing and resuming restarts the base background music, which was paused at the
				// end of the previous flow, at full volume.
				Sound.PauseBg();
				Sound.ResumeBg();
				Sound.ChangeVolume(1.0f);
			}

		}
        
        if (isRespinMode)
        {
            // Reels already locked in the respin map are skipped, so only free cells spin.
            FortunePhoenixIndicator.instance.SetLeftSpin(SpinResult.RemainingRespinCount - 1);
            ((FortunePhoenixSlotMachine)BaseSlotMachine.instance).SetSkipReel(SpinResult.Respin_IsRespinSymbol);
        }
        // Cleared before the request so the wait loop below blocks until this spin's reply sets
        // it.
        isCallback = false;
		BaseSlotUI.instance.OnSpinStart();
		BaseJackpotManager.instance.StopJackpotSymbols();
		BaseJackpotManager.instance.HideJackpotUI();
		BasePrizeManager.instance.StopPrizeSymbol();

		Profile.instance.UpdatePoint(-1);

		SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);

		DebugUI.Clear();
		OnSpinStart();

        if (IsFirstTime && IsFreeSpinMode)
        {
            BonusSpinEffect.SetActive(true);
            GameManager.SoundPlay(SOUND_FREESPINMODE_ENTER_FEATHER);
        }
        
        // The callback stores the reply and sets reel targets, prizes, jackpot and respin maps
        // before raising isCallback; anything reading spinResponse must run after that flag is
        // true.
        NetworkManager.instance.Spin<Slot16.SpinResponse>(
			UserInfoManager.instance.CurrentSlotInfo.Uuid, SlotBet.instance.Bet, IsBankruptMode == true ? 1 : 0
			, null, spinType
			, new System.Action<Slot16.SpinResponse>((jData) =>
		   {
				spinResponse = jData;
				BaseSlotMachine.instance.SetTargetIndxes(spinResponse.ReelStop);
				
				// Respin mode needs its own target indexes on top of the normal reel stops.
				if (isRespinMode)
				{
					((FortunePhoenixSlotMachine)BaseSlotMachine.instance).SetRespinTargetIndxes();
				}

				BasePrizeManager.instance.CreatPrizeList(spinResponse);
				BaseJackpotManager.instance.SetJackpot();
				

				if (IsFreeSpinMode)
				{
					AddFreeWins();
				}

				if (isRespinMode)
				{
					DoRespinSetup();
				}

				isCallback = true;
				OnSpinRequestCallback();
			})
			, debug_StopIndexs
			);


		BaseSlotMachine.instance.SpinStart();
        
		yield return null;

		float processTime = 0f;
		// processTime measures how long the reply took, so later delays subtract it instead of
		// adding to it.
		while (isCallback == false)
		{
			processTime += Time.deltaTime;
			yield return null;
		}

		if (IsFreeSpinMode == false && IsBankruptMode == false)
		{
			// Enables the stop button once stopButtonEnableTime has passed since the request,
			// unless the last reel has already stopped.
			gameObject.AddTween(new TweenDelay(stopButtonEnableTime - processTime)
								.EndEvent(() =>
							   {
								   if (BaseSlotMachine.instance.IsLastReelStop == false)
									   SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
							   })
							);
		}

        // IsFirstTime is set on free spin entry and cleared here, so the longer wait happens once
        // per free spin round.
        if (IsFirstTime && IsFreeSpinMode)
        {
            yield return (new WaitForSeconds(FirstTimeReelTimer));
            IsFirstTime = false;
        }


        // Keeps the reels running for the rest of spinDuration; with a duration of 2 and a reply
        // after 0.5 seconds it waits 1.5 more.
        if (processTime < spinDuration)
			yield return new WaitForSeconds(spinDuration - processTime);


		BaseSlotMachine.instance.SpinEnd();
    }




	/// <summary>
	/// Registers a coroutine for each base and respin state, sets reel sound and fade timing, then
	/// loads the base background music paused until a spin starts.
	/// </summary>
	protected override void StateInit()
	{
		AddState((int)GameState.READY, OnReadyEnter);
		AddState((int)GameState.SPIN_START, OnSpinStartEnter);
		AddState((int)GameState.WIN, OnCheckWinPrizeEnter);



		AddState((int)GameState.FREE_ENTER, OnFreeEnterEnter);
		AddState((int)GameState.FREE_WIN, OnFreeCheckWinPrizeEnter);
		AddState((int)GameState.FREE_EXIT, OnFreeExitEnter);

		AddState((int)FPGameState.RESPIN_ENTER, OnRespinEnterEnter);
		AddState((int)FPGameState.RESPIN_WIN, OnRespinCheckWinPrizeEnter);
		AddState((int)FPGameState.RESPIN_EXIT, OnRespinExitEnter);

		BaseSlotMachine.instance.reelSoundDelay = ReelStopSoundDelaySeconds;
		FadeBGMdelaytime = 1.5f;
		IsScatterSound = false;

		GameManager.SoundBg(SOUND_REEL_BG);
		Sound.PauseBg();
	}

	/// <summary>
	/// Builds the three win queues; in each, events are checked in the order added.
	/// </summary>
	public override void SetHitEvent()
	{
		NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsPrize, HitEventWin, ApplyCoinNormal));
		NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
		NormalWinQueue.Add(new QueueEvent(isPrizeScatter, HitEventScatter, null));


		FreeWinQueue.Add(new QueueEvent(HasExpandWIld, HitEventInit, null));
		FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormal));
		FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));

		// The last two respin events are exclusive: a respin win below 8 times the total bet plays
		// the normal win, 8 or more plays the big win.
		RespinWinQueue.Add(new QueueEvent(HasNewLockRespin, RespinLock, null));
		RespinWinQueue.Add(new QueueEvent(HasEndPrize, RespinPay, null));
		RespinWinQueue.Add(new QueueEvent(HasEndNoBigWin, HitEventNormalRespin, ApplyCoinNormalRespin));
		RespinWinQueue.Add(new QueueEvent(HasEndBigWin, HitEventBigWinRespin, ApplyCoinBigWinRespin));

	}

	/// <summary>
	/// Besides reporting a hit, this switches respin mode on when respins remain, which later
	/// routes the flow into RESPIN_ENTER. In free spins any scatter counts; otherwise at least
	/// three are needed.
	/// </summary>
	bool isPrizeScatter()
	{
		if (SpinResult.RemainingRespinCount > 0)
		{
			isRespinMode = true;
			return true;
		}
		else
		{
			if (IsFreeSpinMode)
			{
				if (SpinResult.ScatterCount > 0)
					return true;
			}

				if (SpinResult.ScatterCount >= 3)
					return true;
		}
		return false;
	}

	bool NewLockRespinTmp()
	{
		for (int i = 0; i < SpinResult.Respin_IsNewLink.GetLength(0); ++i)
		{
			for (int j = 0; j < SpinResult.Respin_IsNewLink.GetLength(1); ++j)
			{
				if (SpinResult.Respin_IsNewLink[i, j] > 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true if any row at the given second-dimension index of the normal-spin respin map is
	/// positive; always false in respin mode or when the map is absent.
	/// </summary>
	public bool HasNormalRatio(int line)
	{
		if (isRespinMode)
		{
			return false;
		}
		if (SpinResult.Normal_IsRespinSymbol == null)
		{
			return false;
		}

		for (int i = 0; i < SpinResult.Normal_IsRespinSymbol.GetLength(0); ++i)
		{
			if (SpinResult.Normal_IsRespinSymbol[i, line] > 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// With no earlier lock map, any new link counts as a new lock; otherwise any cell that differs
	/// from the stored map does.
	/// </summary>
	bool HasNewLockRespin()
	{
		if (OldLinkSymbol == null)
		{
			for (int i = 0; i < SpinResult.Respin_IsNewLink.GetLength(0); ++i)
			{
				for (int j = 0; j < SpinResult.Respin_IsNewLink.GetLength(1); ++j)
				{
					if (SpinResult.Respin_IsNewLink[i, j] > 0)
					{
						return true;
					}
				}
			}

			return false;
		}

		for (int i = 0; i < OldLinkSymbol.GetLength(0); ++i)
		{
			for (int j = 0; j < OldLinkSymbol.GetLength(1); ++j)
			{
				if (OldLinkSymbol[i, j] != SpinResult.Respin_IsRespinSymbol[i, j])
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Per reel column (index modulo 5): returns 1 if a cell is newly linked, 2 if all three rows
	/// were already locked, else 0. Needs OldLinkSymbol set before it is called.
	/// </summary>
	public int IsNewLockRespinReelSound(int reelIndex)
	{
		int sameCount = 0;

		for (int i = 0; i < 3; ++i)
		{
			if (SpinResult.Respin_IsNewLink[i, reelIndex % 5] > 0 && OldLinkSymbol[i, reelIndex % 5] <= 0)
			{
				return 1;
			}

			if (OldLinkSymbol[i, reelIndex % 5] > 0)
			{
				sameCount++;
			}
		}

		if (sameCount == 3)
		{
			return 2;
		}
		return 0;
	}

	bool HasEndPrize()
	{
		return SpinResult.RespinWin > 0;
	}

	bool HasEndNoBigWin()
	{
		// The cast to float before dividing keeps the fraction; a win of 750 on a bet of 100 gives
		// 7.5, below the threshold of 8.
		return SpinResult.RespinWin > 0 && (float)(BaseSlotManager.instance.SpinResult.TotalWin / (float)SlotBet.instance.TotalBet) < 8;
	}

	bool HasEndBigWin()
	{
		return SpinResult.RespinWin > 0 && (float)(BaseSlotManager.instance.SpinResult.TotalWin / (float)SlotBet.instance.TotalBet) >= 8;
	}

	/// <summary>
	/// Stores the current lock map, locks overlays, then, when any link is new, draws the link line
	/// and shows the ratio refresh, waiting on LockOver and then RatioRefreshOver.
	/// </summary>
	IEnumerator RespinLock()
	{
		OldLinkSymbol = SpinResult.Respin_IsRespinSymbol;
		LockOver = false;
		RatioRefreshOver = false;
		LockOverlay();
		// Without new links the line and ratio animations are skipped; the overlays above are
		// still locked.
		if (!NewLockRespinTmp())
		{
			yield break;
		}
		
		GameManager.SoundPlay(SOUND_LINEDRAW);
		FortunePhoenixLockLineManager.instance.ShowDrawLine();
		yield return new WaitUntil(() => { return LockOver; });

		// A filled board uses the full refresh, which also takes the fill ratio.
		if (!SpinResult.Respin_Fill)
		{
			FortunePhoenixOverlayManager.instance.ShowRefresh(SpinResult.Respin_ratio);
		}
		else
		{
			FortunePhoenixOverlayManager.instance.ShowFullRefresh(SpinResult.Respin_ratio, SpinResult.Respin_FillRatio);
		}

		yield return new WaitUntil(() => { return RatioRefreshOver; });
		yield return null;
	}
	/// <summary>
	/// Shows the respin total and waits until RespinPayOver is set by the overlay flow.
	/// </summary>
	IEnumerator RespinPay()
	{
		RespinPayOver = false;
		FortunePhoenixOverlayManager.instance.RespinWinResult(SpinResult.RespinWin);
		yield return new WaitUntil(() => { return RespinPayOver; });
	}

	/// <summary>
	/// Counts up the win less any jackpot part, and applies the new coin total at once only when no
	/// jackpot was won.
	/// </summary>
	protected void ApplyCoinNormalRespin()
	{
		if (BaseSlotManager.instance.SpinResult.TotalWin > 0 && BasePrizeManager.instance.IsBigWin() == false)
		{
			if (BaseJackpotManager.instance.GetJackpotWin() <= 0)
			{
				UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
			}
			AddCoin(BaseSlotManager.instance.SpinResult.TotalWin - BaseJackpotManager.instance.GetJackpotWin(), 0.5f);
		}
	}
	IEnumerator HitEventNormalRespin()
	{
		// The payout end sound is set only for this event's duration and cleared afterwards.
		SOUND_PAYOUT_END = payoutsound;
		FortunePhoenixOverlayManager.instance.ShowBigwin(0.5f);
		yield return new WaitForSeconds(winPrizeTime);
		SOUND_PAYOUT_END = null;
	}

	/// <summary>
	/// Waits for the big win time or a skip, stops all big win effects, applies the coin total at
	/// once and then pauses, longer when the event was skipped.
	/// </summary>
	protected IEnumerator HitEventBigWinRespin()
	{
		float bigwintime = GameManager.instance.GetBigWinTime(BaseSlotManager.instance.SpinResult.TotalWin);
		yield return WaitOrSkip(bigwintime);
		GameManager.instance.StopBigWin();
		WinCoin.instance.Stop();

		FortunePhoenixOverlayManager.instance.SkipBigwin();

		UserInfoManager.Point.ApplyNewCoin(0);

		yield return new WaitForSeconds(bSkipEvent ? WinManager.instance.lastDelaytime + 1 : 1);
	}

	/// <summary>
	/// Starts the big win display and coin count; its duration is the big win time minus the last
	/// delay.
	/// </summary>
	void ApplyCoinBigWinRespin()
	{
		float bigwintime = GameManager.instance.GetBigWinTime(BaseSlotManager.instance.SpinResult.TotalWin);
		GameManager.instance.ShowBigWin(BaseSlotManager.instance.SpinResult.TotalWin);

		// Only big wins lasting 3 seconds or more enable the stop button, half a second after the
		// start.
		if (bigwintime >= 3)
		{
			gameObject.AddTween(new TweenDelay(0.5f)
												.EndEvent(() =>
												{
													SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
													WinManager.instance.StopButton.SetActive(true);
												}));
		}

		// The coin apply time never drops below 0.5 seconds; a big win time of 5 with a last delay
		// of 1 gives 4.
		UserInfoManager.Point.ApplyNewCoin(Mathf.Max(bigwintime - WinManager.instance.lastDelaytime, 0.5f));
		AddCoin(BaseSlotManager.instance.SpinResult.TotalWin, bigwintime - WinManager.instance.lastDelaytime);
		FortunePhoenixOverlayManager.instance.ShowBigwin(bigwintime - WinManager.instance.lastDelaytime);
	}

	/// <summary>
	/// Locks an overlay on each cell whose respin flag is positive, passing column first and row
	/// second.
	/// </summary>
	void LockOverlay()
	{
		for (int i = 0; i < SpinResult.Respin_IsRespinSymbol.GetLength(0); ++i)
		{
			for (int j = 0; j < SpinResult.Respin_IsRespinSymbol.GetLength(1); ++j)
			{
				if (SpinResult.Respin_IsRespinSymbol[i, j] > 0)
				{
					FortunePhoenixOverlayManager.instance.LockOverlay(j, i);
				}
			}
		}
	}

	IEnumerator OnRespinWinPrizeEnter()
	{
		BasePrizeManager.instance.PlayPrizeSymbol();
		yield return WaitOrSkip(freeWinPrizeTime);
	}

	/// <summary>
	/// True when any reel has a positive expanding wild value in the free spin result.
	/// </summary>
	bool HasExpandWIld()
	{
		for (int i = 0; i < SpinResult.Bonus_ExtensionWild.Length; ++i)
		{
			if (SpinResult.Bonus_ExtensionWild[i] > 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Plays the first wild sound and expands wilds, then the second sound after 0.5 seconds,
	/// ending 1 second later.
	/// </summary>
	protected override IEnumerator HitEventInit()
	{
		yield return null;
		GameManager.SoundPlay(SOUND_WILD_HIT);
		FortunePhoenixWildManager.instance.ExpandWild(SpinResult.Bonus_ExtensionWild);
		yield return new WaitForSeconds(0.5f);
		GameManager.SoundPlay(SOUND_WILD_HIT2);
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Handles the trigger spin: either gathers the respin line into respin mode, or shows the free
	/// spin selection and waits for the player's choice.
	/// </summary>
	protected override IEnumerator HitEventScatter()
	{
		BasePrizeManager.instance.StopPrizeSymbol();
		BaseJackpotManager.instance.StopJackpotSymbols();

		// isPrizeScatter, which runs earlier in the same queue, sets this flag when respins
		// remain.
		if (isRespinMode)
		{
			((FortunePhoenixSlotMachine)BaseSlotMachine.instance).PlayRespinSymbols(FindRespinLine());
			FortunePhoenixOverlayManager.instance.SetGatherArray(MakeGatherArray());
			DoRespinSetup();

			GameManager.SoundPlay(payoutsound);
			yield return new WaitForSeconds(1.9f);
			GameManager.SoundPlay(payoutsound);
			yield return new WaitForSeconds(1.1f);


			((FortunePhoenixSlotMachine)BaseSlotMachine.instance).StopRespinSymbols(FindRespinLine());
			FortunePhoenixOverlayManager.instance.MoveLockOverlay();
			// Stores the starting lock map so the first respin step can detect which cells became
			// locked.
			OldLinkSymbol = SpinResult.Respin_IsRespinSymbol;
			yield break;
		}
		else
		{
			// Both flags are cleared so the waits below block until the selection popup sets them.
			Selected = false;
			SelectedEnd = false;


			BasePrizeManager.instance.WallSwitch(true);
			BaseSlotMachine.instance.PlayScatterSymbols();

			yield return WaitOrSkip(isRespinMode == false ? scatterHitTime : RespinHitTime);

			BasePrizeManager.instance.WallSwitch(false);
			BaseSlotMachine.instance.StopSymbols();
			StartCoroutine(FadeBGM());

			GameManager.SoundPlay(SOUND_FREESPINMODE_FIRE);
			GameManager.SoundPlay(SOUND_FREESPINMODE_ENTER, true);
			FortunePhoenixFreespinManager.instance.ShowSelectPopup();
			yield return new WaitForSeconds(1.67f);
			// Selected is raised by the selection popup; the fixed wait first lets the popup intro
			// play.
			yield return new WaitUntil(() => { return Selected; });

			Sound.Stop(SOUND_FREESPINMODE_ENTER);

			// The chosen count is written to both the free spin and the remaining respin counters.
			BaseSlotManager.instance.SpinResult.FreeSpin = FortunePhoenixFreespinManager.instance.GetFreeSpins();
			SpinResult.RemainingRespinCount = FortunePhoenixFreespinManager.instance.GetFreeSpins();
			if (!isRespinMode)
				IsEnterFreespin = true;
			else
			{
				OldLinkSymbol = SpinResult.Respin_IsRespinSymbol;
				FortunePhoenixOverlayManager.instance.SetGatherArray(MakeGatherArray());
				DoRespinSetup();

				DoLockOverlay();
			}

			// SelectedEnd marks the end of the popup flow; the bonus music is started only if it
			// is not already playing.
			yield return new WaitUntil(() => { return SelectedEnd; });

			if (Sound.GetBgName() != BaseSlotMachine.instance.SOUND_BONUSREEL_BG)
				GameManager.SoundBg(BaseSlotMachine.instance.SOUND_BONUSREEL_BG);

			yield break;
		}
	}

	/// <summary>
	/// Pushes every respin map from the current result into the overlay and line managers; the fill
	/// ratio map is sent only when the board is filled.
	/// </summary>
	public void DoRespinSetup()
	{
		FortunePhoenixOverlayManager.instance.SetRespinMap(SpinResult.Respin_IsRespinSymbol);
		FortunePhoenixOverlayManager.instance.SetRatioMap(SpinResult.Respin_ratio);

		if (SpinResult.Respin_Fill)
		{
			FortunePhoenixOverlayManager.instance.SetRatioResultMap(SpinResult.Respin_FillRatio);
		}

		FortunePhoenixOverlayManager.instance.SetRespinLinkMap(SpinResult.Respin_IsLink);
		FortunePhoenixLockLineManager.instance.SetLineMap(SpinResult.Respin_IsLink);

		FortunePhoenixOverlayManager.instance.SetRespinNewLinkMap(SpinResult.Respin_IsNewLink);
		FortunePhoenixOverlayManager.instance.SetRespinJackpotMap(SpinResult.Respin_JackpotType);
		FortunePhoenixOverlayManager.instance.SetGatherLine(FindRespinLine());
	}

	public void DoLockOverlay()
	{
		FortunePhoenixOverlayManager.instance.MoveLockOverlay();

	}


	/// <summary>
	/// Hides the bonus effect, fades the music and plays the free spin result sequence.
	/// </summary>
	public override void OnEndFreeSpin()
	{
        BonusSpinEffect.SetActive(false);
        StartCoroutine(FadeBGM());

		StartCoroutine(StartFreeEnd());
	}

	public override void OnEnterFreeSpin()
	{
		IsFirstTime = true;
	}

	/// <summary>
	/// Shows the free spin result for 4 seconds, then reloads the base background music paused
	/// until the next spin.
	/// </summary>
	IEnumerator StartFreeEnd()
	{
		IsEnterFreespin = false;
		GameManager.SoundPlay(SOUND_FREESPINMODE_END);
		FortunePhoenixFreespinManager.instance.ShowResult();
		yield return new WaitForSeconds(4f);
		GameManager.SoundBg(SOUND_REEL_BG);
		Sound.PauseBg();
	}

	/// <summary>
	/// Picks the win state when the reels stop: respin mode first, then free spin entry, else
	/// normal win.
	/// </summary>
	public override void OnReelStopAll()
	{
		if (IsFreeSpinMode == false && isRespinMode == false)
		{
			StartCoroutine(FadeBGM());
		}

		if (isRespinMode)
		{
			OnChangeState((GameState)FPGameState.RESPIN_WIN);
		}
		else
			OnChangeState(IsEnterFreespin == false ? GameState.WIN : GameState.FREE_WIN);
	}

	/// <summary>
	/// After a normal win check, respin mode set by the scatter event routes into respin entry;
	/// otherwise free spin entry or ready.
	/// </summary>
	protected override void OnCheckWinPrizeEnd()
	{
		if (isRespinMode)
		{
			OnChangeState((GameState)FPGameState.RESPIN_ENTER);
		}
		else
			OnChangeState(IsEnterFreespin == false ? GameState.READY : GameState.FREE_ENTER);
	}

	/// <summary>
	/// Enters respin mode: disables bet changes, switches to bonus music, gathers the locked
	/// symbols, swaps reels into respin layout, draws the link lines, then waits for the first
	/// jackpot refresh before returning to READY.
	/// </summary>
	protected IEnumerator OnRespinEnterEnter()
	{
		
		IsSetBetDisable = true;
		SpinButton.instance.SetMode(SpinButtonMode.NORMAL);

		if (IsBankruptMode == false)
		{
			WinCoin.instance.Clear();
		}

		BaseJackpotManager.instance.StopJackpotSymbols();
		BasePrizeManager.instance.StopPrizeSymbol();

		if (Sound.GetBgName() != BaseSlotMachine.instance.SOUND_BONUSREEL_BG)
			GameManager.SoundBg(BaseSlotMachine.instance.SOUND_BONUSREEL_BG);

		FortunePhoenixFreespinManager.instance.ShowRespinMode(true);
		yield return new WaitForSeconds(1f);

		FortunePhoenixOverlayManager.instance.Gathering();
		((FortunePhoenixSlotMachine)BaseSlotMachine.instance).SwapReels(false);
		((FortunePhoenixSlotMachine)BaseSlotMachine.instance).SetRespinMode(true);
		yield return new WaitForSeconds(1.0f);
		GameManager.SoundPlay(SOUND_LINEDRAW);

		FortunePhoenixLockLineManager.instance.ShowDrawLine();
		yield return new WaitForSeconds(freeEnterTime);

		FortunePhoenixOverlayManager.instance.StartRespinMode();
		yield return new WaitForSeconds(1.0f);
		// Cleared before the refresh starts so a stale true from an earlier round cannot end the
		// wait early.
		FirstJackpotEnd = false;
		FortunePhoenixOverlayManager.instance.FirstJackpotRefresh();
		yield return new WaitUntil(()=> {  return FirstJackpotEnd; });
		OnChangeState(GameState.READY);
	}

	/// <summary>
	/// Leaves respin mode: restores bet and spin button mode, shows the result, clears overlays and
	/// lines, swaps the normal reels back and reloads the base music paused.
	/// </summary>
	protected IEnumerator OnRespinExitEnter()
	{

        IsSetBetDisable = false;
		BasePrizeManager.instance.StopPrizeSymbol();
		// Cleared first so anything checking the mode during the 6 seconds of result display sees
		// normal play.
		isRespinMode = false;
		if (BaseSlotUI.instance.autoSpin)
		{
			SpinButton.instance.SetMode(SpinButtonMode.AUTO_SPIN);
		}
		else
		{
			SpinButton.instance.SetMode(SpinButtonMode.NORMAL);
		}
		StartCoroutine(FadeBGM());

		FortunePhoenixOverlayManager.instance.EndRespinMode();
		FortunePhoenixFreespinManager.instance.ShowResult(SpinResult.TotalWin);
		GameManager.SoundPlay(SOUND_FREESPINMODE_END);
		yield return new WaitForSeconds(2.0f);

		FortunePhoenixOverlayManager.instance.Clear();
		FortunePhoenixLockLineManager.instance.Clear();
		((FortunePhoenixSlotMachine)BaseSlotMachine.instance).SwapReels(true);
		((FortunePhoenixSlotMachine)BaseSlotMachine.instance).SetRespinMode(false);
        BaseSlotMachine.instance.ChangeReelStrips(true, 1);

		yield return new WaitForSeconds(4.0f);
		Profile.instance.UpdateExp(false);
		GameManager.SoundBg(SOUND_REEL_BG);
		Sound.PauseBg();
		SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
		
		
        
		OnChangeState(GameState.READY);
    }

	/// <summary>
	/// Same test as HasNewLockRespin, limited to one column.
	/// </summary>
	bool HasNewLockRespinLast(int index)
	{
		if (OldLinkSymbol == null)
		{
			for (int i = 0; i < SpinResult.Respin_IsNewLink.GetLength(0); ++i)
			{
				if (SpinResult.Respin_IsNewLink[i, index] > 0)
				{
					return true;
				}
			}

			return false;
		}

		for (int i = 0; i < OldLinkSymbol.GetLength(0); ++i)
		{
			if (OldLinkSymbol[i, index] != SpinResult.Respin_IsRespinSymbol[i, index])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Evaluates one respin step: runs the respin event queue, waits for level-up handling and the
	/// minimum time between spins, then ends respin mode on a pay or returns to READY for the next
	/// respin.
	/// </summary>
	protected IEnumerator OnRespinCheckWinPrizeEnter()
	{
		IsEnterFreespin = false;
		ResetWinCoin();

		// A new lock on the last skipped reel gets one extra second so its highlight can finish
		// before symbols stop.
		if (HasNewLockRespinLast(((FortunePhoenixSlotMachine)BaseSlotMachine.instance).TheLastSkipReel))
		{
			yield return (new WaitForSeconds(1f));
		}
		BaseSlotMachine.instance.StopSymbols();
		float timeLap = Time.time;

		// Coins are applied before each event's animation runs, so counters move while it plays.
		foreach (var qevent in RespinWinQueue)
		{
			if (qevent.IsHit.Invoke() == true)
			{
				bSkipEvent = false;
				SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
				if (qevent.ApplyCoin != null)
					qevent.ApplyCoin.Invoke();
				yield return qevent.eventRountine.Invoke();
			}
		}
		Profile.instance.UpdatePoint(-1);
		Profile.instance.UpdateExp(false);
		bool bNext = false;
		if (IsBankruptMode == false)
		{
			GameManager.instance.CheckLevelUp(true, () =>
			{
				bNext = true;
				Profile.instance.UpdateExp(false);
			});
		}
		else
			bNext = true;

		// In bankrupt mode there is no level-up check, so the wait ends at once.
		while (bNext == false)
		{
			yield return null;
		}

		// Pads the step to minimumNextSpinTime measured from the start of the queue.
		yield return (new WaitForSeconds(minimumNextSpinTime - (Time.time - timeLap)));

		// A positive respin win marks the end of the respin round.
		if (!HasEndPrize())
		{
			OnChangeState(GameState.READY);
		}
		else
		{
			OnChangeState((GameState)FPGameState.RESPIN_EXIT);
		}
	}

	/// <summary>
	/// Prepares for the next spin and decides whether it starts by itself (free spins, auto spin,
	/// bankrupt mode) or waits for the player.
	/// </summary>
	protected override IEnumerator OnReadyEnter()
	{
		{
			// Auto spin is turned off when a respin round is active outside bankrupt mode, so each
			// respin is started by hand.
			if (BaseSlotUI.instance.autoSpin && isRespinMode && IsBankruptMode == false)
			{
				BaseSlotUI.instance.autoSpin = false;
				SpinButton.instance.SetMode(SpinButtonMode.NORMAL);
			}
			

			// Removes this spin's progressive increase before the jackpot display is refreshed
			// from the result.
			SpinResult.Progressive -= SpinResult.ProgressiveDelta;
			SpinResult.ProgressiveDelta = 0;

			if (IsBankruptMode && SpinResult.BankruptRemainingCount <= 0 && IsFreeSpinMode == false)
			{
				OnEndBankrupt();
			}

			UpdateOnProgressive();
			Profile.instance.UpdatePoint(-1);

			UserInfoManager.Point.ApplyNewCoin(0);


			if (IsFreeSpinMode)
			{

				// While free spins remain the next one starts after 0.4 seconds; at zero the free
				// spin exit state runs.
				if (BaseSlotManager.instance.SpinResult.FreeSpin > 0)
				{

					BasePrizeManager.instance.StopPrizeSymbol();
					yield return new WaitForSeconds(0.4f);
					OnChangeState(GameState.SPIN_START);
				}

				else
					OnChangeState(GameState.FREE_EXIT);
			}
			else
			{



				SpinButton.instance.SetState(SpinButtonState.START_ENABLED);
				// If the UI is not idle, the inactivity warning starts and no spin is started from
				// here.
				if (BaseSlotUI.instance.OnStateNone() == false)
				{
					StartCoroutine("ShowInactivityWarning");
					yield break;
				}



				if (BaseSlotUI.instance.autoSpin)
				{
					BasePrizeManager.instance.StopPrizeSymbol();

					yield return new WaitForSeconds(autoSpinTime);

					BaseSlotManager.instance.OnSpinButton();
				}
				else if (IsBankruptMode)
				{
					BasePrizeManager.instance.StopPrizeSymbol();
					yield return new WaitForSeconds(BankrutpAutoSpinTime);

					if (!isRespinMode)
					{
						SpinButton.instance.UpdateBankruptInfo(SpinResult.BankruptRemainingCount - 1);
					}

					BaseSlotManager.instance.OnSpinButton();
				}
				else
				{
					StartCoroutine("ShowInactivityWarning");
				}


			}
		}
		


	}



	/// <summary>
	/// Lowers the background volume from 1 to 0 over FadeBGMdelaytime seconds (1.5 as set in
	/// StateInit) while the reels are idle, no jackpot is shown and the slot scene is active.
	/// </summary>
	IEnumerator FadeBGM()
	{
		float volume = 1;

		//디폴트화면으로 돌아갈때...또는 잭팟나올때 멈추는게 우선.
		while ((BaseSlotMachine.instance.IsRun == false && volume > 0 && BaseJackpotManager.instance.IsJackpot == false
			   && GameManager.instance.CurrentState == GameManager.GameState.SLOT))
		{
			volume -= Time.deltaTime / FadeBGMdelaytime;
			Sound.ChangeVolume(volume);
			yield return null;
		}
		// Pauses the music only if the fade ended without a new spin or jackpot; a spin starting
		// mid-fade leaves it playing.
		if (BaseSlotMachine.instance.IsRun == false && BaseJackpotManager.instance.IsJackpot == false)
			Sound.PauseBg();
	}
}
