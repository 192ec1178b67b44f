/*
 * Runs each round of a slot game in which each of nine symbols carries its own bet credit, on top
 * of the base slot manager's state flow. A normal spin charges the bet, sends SymbolBet to the
 * server and waits for the response. While ExtraRespinCount is positive, a spin instead replays
 * the next stop index from the last response, with no charge and no new request.
 * OnSpinRequestCallback reads the respin and ratio data. After the reels stop, the queue built in
 * SetHitEvent chooses between ending jackpot-ready, showing jackpot-ready, starting a respin and
 * paying out. JackpotReady, WasJackpotReady and ExtraRespinCount carry state from one spin to the
 * next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Slot12;
using TMPro;

public class SweetieGangxiSlotManager : BaseSlotManager<Slot12.SpinResponse>
{

	#region slotdata
	[SerializeField]
	protected TextMeshPro jackpotText;
	[SerializeField]
  	private Animator[] m_SlotSideEff;

	/// <summary>
	/// One credit per symbol, addressed by id in SetSlotbet. The array is sent with every server
	/// spin and saved by SavePlayProperty.
	/// </summary>
	public int[] SymbolBet = new int[9] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	public bool IsExtraSquares;
	public bool IsExtraRespin;
	/// <summary>
	/// Respins still to play. OnSpinRequestCallback sets it to the length of ReelStop, and
	/// OnSpinStartEnter lowers it by one after each spin while it is positive.
	/// </summary>
	public int ExtraRespinCount;
	public bool JackpotReady;
	/// <summary>
	/// Set by SetSideEff to true when the side effects last switched to jackpot. FailJackpot reads
	/// it.
	/// </summary>
	public bool WasJackpotReady;
	public float RespinStartTerm = 2f;
	/// <summary>
	/// Start value of the jackpot text tween. UpdateOnProgressive tweens from it to the new pot and
	/// then stores the pot here.
	/// </summary>
	private long preJackpotValue;

	[Header("SweetieGangxi Sound Effect")]
  	private string SOUND_REEL_BG;
  	private string[] SOUND_REEL = new string[3] {
		"012_spin_1",
		"012_spin_2",
		"012_spin_3"
	};
	private string SOUND_REEL_STOP = "012_stop_";
	private string SOUND_REEL_STOPNOJACPOT = "012_stop_3";
	public string SOUND_GANGXI = "012_voice_";
  	private int SoundReelStopIndex;
	#endregion

	#region CommonFunctions
	protected override void StateInit()
    {
    	base.StateInit();

		SOUND_REEL_BG = SOUND_REEL[0];
		BaseSlotMachine.instance.reelSoundDelay = ReelStopSoundDelaySeconds;
		FadeBGMdelaytime = 1f;
		IsScatterSound = false;
		IsCoinEndOnePlay = false;
		SoundReelStopIndex = 0;

		// The track is started and paused at once, so OnSpinStart can simply resume it when the
		// names match.
		GameManager.SoundBg(SOUND_REEL_BG, true);
		Sound.PauseBg();
	}

    public override void OnEnterBankrupt()
    {
    	if (UserInfoManager.instance.currentBankruptOffer.SymbolBet != null && UserInfoManager.instance.currentBankruptOffer.SymbolBet.Length > 0)
    	{
    		Singleton<SweetieGangxiCreditsManager>.Instance.SetCredit(UserInfoManager.instance.currentBankruptOffer.SymbolBet);
    	}
    	base.OnEnterBankrupt();
    }

	public override void OnReelStopAll()
	{
    	// HitEventWin uses this counter to alternate stop sounds. A count of 1 gives "012_stop_2",
    	// and a count of 2 gives "012_stop_1".
    	SoundReelStopIndex++;

		StartCoroutine(FadeBGM());
		OnChangeState(GameState.WIN);
	}

  	private IEnumerator FadeBGM()
	{
		float volume = 1f;

    	yield return new WaitForSeconds(0.4f);

		// Each frame the volume falls by deltaTime / FadeBGMdelaytime, so with a delay of 1 the
		// fade lasts about one second. The fade stops early if a new spin runs, a jackpot plays or
		// the game leaves the SLOT state.
		while (!BaseSlotMachine.instance.IsRun && volume > 0f && !BaseJackpotManager.instance.IsJackpot && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
		{
			volume -= Time.deltaTime / FadeBGMdelaytime;
			Sound.ChangeVolume(volume);

			yield return null;
		}

		// The track is paused only if no spin or jackpot has taken over, so an interrupted fade
		// leaves the new music playing.
		if (!BaseSlotMachine.instance.IsRun && !BaseJackpotManager.instance.IsJackpot)
		{
			Sound.PauseBg();
		}
	}

	protected override IEnumerator OnSpinStartEnter()
	{
		BaseSlotMachine.instance.startspin = true;

		SoundChangeBg(0);

		if (IsFreeSpinMode)
		{
			BaseJackpotManager.instance.StopJackpotSymbols();
			BasePrizeManager.instance.StopPrizeSymbol();
			SpinButton.instance.UpdateInSlotInfo(SpinResult.FreeSpin - 1);
		}
		else if (ExtraRespinCount <= 0)
		{
			StopCoroutine("ShowInactivityWarning");
			HideInactivityWarning();

			if (!IsBankruptMode)
			{
				UserInfoManager.Point.CoinOut(BaseSlotUI<MultipleSlotUI>.instance.TotalBetting());
				WinCoin.instance.Clear();
			}
		}

		// Cleared before the request. The wait loop below polls it until the response callback
		// sets it.
		isCallback = false;

		BaseSlotUI.instance.OnSpinStart();
		Singleton<SweetieGangxiCreditsManager>.Instance.SetButtonInteractable(false);

		BaseJackpotManager.instance.StopJackpotSymbols();
		BaseJackpotManager.instance.HideJackpotUI();
		BasePrizeManager.instance.StopPrizeSymbol();

		Profile.instance.UpdatePoint(-1);

		SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);

		DebugUI.Clear();

		OnSpinStart();

		if (ExtraRespinCount <= 0)
		{
			var uuid = UserInfoManager.instance.CurrentSlotInfo.Uuid;
			var totalBetting = SlotBet.instance.Bet;
			var isBankruptMode = ((IsBankruptMode == false) ? 0 : 1);
			var symbolBet = SymbolBet;
			var spin = spinType;
			var initResult = debug_StopIndexs;

			// The callback stores the response, sets the reel targets and the prize and jackpot
			// data, and then runs OnSpinRequestCallback, which sets ExtraRespinCount for the
			// following spins.
			NetworkManager.instance.Spin<SpinResponse>(uuid, totalBetting, isBankruptMode, symbolBet, spin, (SpinResponse jData) =>
			{
				spinResponse = jData;
				BaseSlotMachine.instance.SetTargetIndxes(spinResponse.ReelStop);

				BasePrizeManager.instance.CreatPrizeList(spinResponse);
				BaseJackpotManager.instance.SetJackpot();

				if (IsFreeSpinMode)
					AddFreeWins();

				isCallback = true;

				OnSpinRequestCallback();
			}, initResult);
		}
		else
		{
			// A respin reuses the stored response instead of making a request.
			SetReelStopPost();
		}

		BaseSlotMachine.instance.SpinStart();
		if (ExtraRespinCount <= 0)
		{
			Singleton<SweetieGangxiCreditSlotManager>.Instance.Spin();
		}

		yield return null;

		// processTime measures how long the server took and is subtracted from the timings below,
		// so the spin lasts about the same overall. For example, with spinDuration 2 and a reply
		// after 0.5 s, the code waits 1.5 s more. During respins it stays 0.
		float processTime = 0f;

		if (ExtraRespinCount <= 0)
		{
			while (isCallback == false)
			{
				processTime += Time.deltaTime;
				yield return null;
			}
		}

		if (!IsFreeSpinMode)
		{
			gameObject.AddTween(new TweenDelay(stopButtonEnableTime - processTime).EndEvent(() =>
			{
				// The stop button is not re-enabled if the last reel has already stopped.
				if (!BaseSlotMachine.instance.IsLastReelStop)
				{
					SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
				}
			}));
		}

		if (processTime < spinDuration)
		{
			yield return new WaitForSeconds(spinDuration - processTime);
		}

		BaseSlotMachine.instance.SpinEnd();

		// The count is lowered only after SetReelStopPost has used the value from before the
		// decrement.
		if (ExtraRespinCount > 0)
		{
			ExtraRespinCount--;
		}
	}

	private void SetReelStopPost()
	{
		// Picks the entry at Length - ExtraRespinCount. With three stops this gives index 0 for a
		// count of 3, then 1, then 2. The count must lie between 1 and Length.
		BaseSlotMachine.instance.SetTargetIndxes(new int[] { SpinResult.ReelStop[SpinResult.ReelStop.Length - ExtraRespinCount] });
	}

	/// <summary>
	/// Changes one entry, pushes the whole array to the UI and refreshes the pot.
	/// UpdateOnProgressive's default also re-enables the credit buttons.
	/// </summary>
	public void SetSlotbet(int id, int credit)
	{
		SymbolBet[id] = credit;
		BaseSlotUI<MultipleSlotUI>.instance.SetSlotbet(SymbolBet);
		UpdateOnProgressive();
	}

	public void SetSlotbet(int[] bet)
	{
		// Stores the caller's array itself rather than a copy, so later changes to that array show
		// up here. The pot is not refreshed.
		SymbolBet = bet;
		BaseSlotUI<MultipleSlotUI>.instance.SetSlotbet(SymbolBet);
	}

	public override void OnSpinRequestCallback()
	{
		IsExtraSquares = SpinResult.ExtraSquares;
		IsExtraRespin = SpinResult.ExtraMultiSpin;
		if (IsExtraRespin)
		{
			// Reel 0 is told how many respins are coming.
			ExtraRespinCount = SpinResult.ReelStop.Length;
			((SweetieGangxiReels)BaseSlotMachine.instance.reels[0]).SetRespinCount(ExtraRespinCount);
		}
		else
		{
			// Resetting to zero keeps a stale count from turning the next spin into a respin.
			ExtraRespinCount = 0;
		}

		// Credit slots 0 and 1 receive the major and minor ratios.
		Singleton<SweetieGangxiCreditSlotManager>.Instance.SetTargetIndex(0, SpinResult.MajorRatio);
		Singleton<SweetieGangxiCreditSlotManager>.Instance.SetTargetIndex(1, SpinResult.MinorRatio);
	}
	#endregion

	//For jackpot ready
	private bool SetJackpotReady()
	{
		// Returns true if any stop value equals 3 or 15. An empty ReelStop gives false.
		for (int i = 0; i < SpinResult.ReelStop.Length; i++)
		{
			if (SpinResult.ReelStop[i] == 3 || SpinResult.ReelStop[i] == 15)
			{
				return true;
			}
		}

		return false;
	}

	#region sideEffect
    public override void OnSpinStart()
    {
        SetSideEff(!JackpotReady);
		Singleton<SweetieGangxiCreditsManager>.Instance.JackpotReadyAnimation(JackpotReady);

        if (JackpotReady)
		{
			SoundChangeBg(1);
		}
		else
		{
			SoundChangeBg(0);
		}

		((SweetieGangxiSlotMachine)BaseSlotMachine.instance).SetReelAction(BaseSlotUI.instance.autoSpin ? SweetieGangxiSlotMachine.ReelActions.AUTOSPIN : SweetieGangxiSlotMachine.ReelActions.NORMAL);

		// A respin takes priority over jackpot-ready here, and EXTRA1 replaces the reel action
		// chosen just above.
		if (ExtraRespinCount > 0)
		{
			Singleton<SweetieGangxiGangxi>.Instance.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.Extra1, 0);
			((SweetieGangxiSlotMachine)BaseSlotMachine.instance).SetReelAction(SweetieGangxiSlotMachine.ReelActions.EXTRA1);
            Singleton<SweetieGangxiCreditsManager>.Instance.RespinReadyAnimation();
		}
		else if (JackpotReady)
		{
			Singleton<SweetieGangxiGangxi>.Instance.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.JackpotReady);
		}
		else
		{
			Singleton<SweetieGangxiGangxi>.Instance.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.Spin);
		}

		Sound.PauseBg();
		// A matching track is resumed rather than restarted, and a different one is started fresh.
		if (SOUND_REEL_BG == Sound.GetBgName())
		{
			Sound.ResumeBg();
			Sound.ChangeVolume(1f);
		}
		else
		{
			GameManager.SoundBg(SOUND_REEL_BG, true);
		}

		IsCoinEndOnePlay = false;
    }

	public override void OnEnterSlotCompletely()
	{
		Singleton<SweetieGangxiGangxi>.Instance.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.Intro);
	}

	public override void UpdateOnProgressive(bool bSpinResponse = true)
	{
		long progressive = SpinResult.Progressive;
		long totalBetting = ((MultipleSlotUI)BaseSlotUI.instance).TotalBetting();
		// The pot is computed from the total bet and the server's progressive value, then tweened
		// over 0.6 s.
		long pot = UserInfoManager.instance.GetSinglePot(totalBetting, progressive);
		jackpotText.gameObject.AddTween(new TweenTextMeshPro(preJackpotValue, pot, 0.6f));
		preJackpotValue = pot;

		// Only on the response path does this also play the idle animation (unless a jackpot hit)
		// and re-enable the credit buttons that OnSpinStartEnter disabled.
		if (bSpinResponse)
        {
			if (!BasePrizeManager.instance.IsJackpot())
			{
				Singleton<SweetieGangxiGangxi>.Instance.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.Idle);
			}
			Singleton<SweetieGangxiCreditsManager>.Instance.SetButtonInteractable(true);
        }
		
	}
	#endregion

	protected override void OnEnterWinPrize()
	{
		//Lost JackpotReady chance
		if (JackpotReady)
		{
			// JackpotReady stays set only while the stops still include 3 or 15.
			if (!SetJackpotReady())
			{
				JackpotReady = false;
			}
		}
	}

	/// <summary>
	/// Entries are added in this order: jackpot-ready failure, jackpot-ready, respin, prize,
	/// jackpot, big win, scatter. Each entry has a condition, a coroutine and an optional coin
	/// action.
	/// </summary>
	public override void SetHitEvent()
	{
		NormalWinQueue.Add(new QueueEvent(
			() => { return FailJackpot(); },
			() => NotJackpot(),
			null));

		NormalWinQueue.Add(new QueueEvent(
			() => { return JackpotReady; },
			() => DoJackpotReady(),
			null));

		NormalWinQueue.Add(new QueueEvent(
			() => { return ExtraRespinCount > 0; },
			() => Respin(),
			null));

		NormalWinQueue.Add(new QueueEvent(
			() => { return BasePrizeManager.instance.IsPrize(); },
			() => HitEventWin(),
			() => ApplyCoinNormal()));

		NormalWinQueue.Add(new QueueEvent(
			() => { return BasePrizeManager.instance.IsJackpot(); },
			() => HitEventJackpot(),
			() => ApplyCoinJackpotGangxi()));

		NormalWinQueue.Add(new QueueEvent(
			() => { return BasePrizeManager.instance.IsBigWin(); },
			() => HitEventBigWin(),
			() => ApplyCoinBigWinFortuneCash()));

		NormalWinQueue.Add(new QueueEvent(
			() => { return BasePrizeManager.instance.IsPrizeScatter(); },
			() => HitEventScatter(),
			null));
	}

	IEnumerator Respin()
	{
		GameManager.SoundPlay(SOUND_REEL_STOPNOJACPOT, false);

		// After RespinStartTerm seconds (2 by default), re-entering SPIN_START runs
		// OnSpinStartEnter with ExtraRespinCount still positive, which makes it a respin.
		yield return new WaitForSeconds(RespinStartTerm);
		OnChangeState(GameState.SPIN_START);
	}

	bool FailJackpot()
	{
		// True when the side effects were showing jackpot but the result holds no jackpot.
		return WasJackpotReady && !BasePrizeManager.instance.IsJackpot();
	}

	IEnumerator NotJackpot()
	{
		Singleton<SweetieGangxiCreditsManager>.Instance.JackpotReadyAnimation(false);
		SetSideEff(true);
		yield break;
	}

	IEnumerator DoJackpotReady()
	{
		Singleton<SweetieGangxiGangxi>.Instance.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.Idle);
		// JackpotReady is true whenever this entry runs, so the side effects switch to jackpot.
		SetSideEff(!JackpotReady);
		yield break;
	}

	#region HitEvent
	protected override IEnumerator HitEventWin()
	{
		GameManager.SoundPlay(SOUND_REEL_STOP + (int)(Mathf.Repeat(SoundReelStopIndex, 2) + 1), false);
		Singleton<SweetieGangxiGangxi>.Instance.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.Win);

		Singleton<SweetieGangxiCreditsManager>.Instance.JackpotReadyAnimation(false);

		BasePrizeManager.instance.PlayPrizeSymbol();

		yield return WaitOrSkip(winPrizeTime);
	}

	protected override IEnumerator HitEventJackpot()
	{
		// JackpotReady is cleared once the jackpot pays.
		JackpotReady = false;
		Singleton<SweetieGangxiCreditsManager>.Instance.JackpotReadyAnimation(true);
		Singleton<SweetieGangxiGangxi>.Instance.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.Jackpot);

		BasePrizeManager.instance.WallSwitch(true);
		BaseJackpotManager.instance.PlayJackpotSymbols();

		IsCoinEndOnePlay = true;
		// The wait is jackpotShowTime when the jackpot UI is shown and jackpotTime otherwise.
		yield return WaitOrSkip(BaseJackpotManager.instance.ShowJackpotUI() ? jackpotShowTime : jackpotTime);
	}

	protected override IEnumerator HitEventBigWin()
	{
		Singleton<SweetieGangxiGangxi>.Instance.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.Jackpot);

		var bigwintime = GameManager.instance.GetBigWinTime(SpinResult.TotalWin + SpinResult.JackpotWin);
		yield return WaitOrSkip(bigwintime);
		GameManager.instance.StopBigWin();
		WinCoin.instance.Stop();
		UserInfoManager.Point.ApplyNewCoin(0);
		// A skipped big win waits lastDelaytime + 1 s, otherwise 1 s.
		yield return new WaitForSeconds(bSkipEvent == true ? WinManager.instance.lastDelaytime + 1f : 1);
	}

	void ApplyCoinBigWinFortuneCash()
	{
		var bigwintime = GameManager.instance.GetBigWinTime(SpinResult.TotalWin + SpinResult.JackpotWin);
		GameManager.instance.ShowBigWin(SpinResult.TotalWin + SpinResult.JackpotWin);
		// When the big win lasts 3 s or more, the stop controls appear after 0.5 s.
		if (bigwintime >= 3f)
		{
			gameObject.AddTween(new TweenDelay(0.5f).EndEvent(() => 
			{
				SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
				WinManager.instance.StopButton.SetActive(true);
			}));
		}
		// The coin time is clamped to at least 0.5 s. For example, bigwintime 5 and lastDelaytime
		// 1 give 4 s.
		UserInfoManager.Point.ApplyNewCoin(Mathf.Max(bigwintime - WinManager.instance.lastDelaytime, 0.5f));
		AddCoin(SpinResult.TotalWin + SpinResult.JackpotWin, (bigwintime - WinManager.instance.lastDelaytime));
	}

	void ApplyCoinJackpotGangxi()
	{
		// When the result is also a big win, the big-win action already adds TotalWin +
		// JackpotWin, so nothing is added here.
		if (!BasePrizeManager.instance.IsBigWin())
		{
			UserInfoManager.Point.ApplyNewCoin(2f);
            AddCoin(SpinResult.JackpotWin, !BasePrizeManager.instance.IsBigWin() ? 2f : 0.01f);
		}
	}
	#endregion

	void SetSideEff(bool normal)
	{
		// During respins, requests to return to normal are ignored, so the jackpot effects stay
		// on.
		if (ExtraRespinCount > 0 && normal == true)
		{
			return;
		}

		for (int i = 0; i < m_SlotSideEff.Length; i++)
		{
            m_SlotSideEff[i].Play(SideAnim(normal));
        }

        ((SweetieGangxiReels)BaseSlotMachine.instance.reels[0]).SetIsJeckpot(!normal);

		WasJackpotReady = !normal;
	}

    string SideAnim(bool normal)
    {
        if (normal)
        {
            return "Idle";
        }

        return "Jackpot";
    }

	public void SoundChangeBg(int mode, bool play = false)
	{
		// mode indexes SOUND_REEL, so it must be 0 to 2. Without play, this only selects the track
		// for the next resume.
		SOUND_REEL_BG = SOUND_REEL[mode];
		if (play)
		{
			Sound.PauseBg();
			if (SOUND_REEL_BG == Sound.GetBgName())
			{
				Sound.ResumeBg();
				Sound.ChangeVolume(1f);
			}
			else
			{
				GameManager.SoundBg(SOUND_REEL_BG, true);
			}
		}
	}

    #region Preserve&Load
    public class GangxiSlotPlayProperty : BaseSlotManager.SlotPlayProperty
    {
		public int[] Symbol;
	}
    

	public override void SavePlayProperty()
    {
		GangxiSlotPlayProperty record = new GangxiSlotPlayProperty();
		record.Bet = SlotBet.instance.Bet;
		record.Symbol = SymbolBet;

		// The file is keyed by the slot id.
		FileIO.Serialize("slotdata" + UserInfoManager.instance.CurrentSlotInfo.Id, record);
	}

	public override void LoadPlayProperty()
	{
			// The bet is rebuilt from CurrentBettingDepth, not from a saved record. Entry 1 must
			// be nonzero. For example, depth [100, 10] gives a bet of 100 * 9 / 10 = 90 with
			// integer division, and each of the nine credits is set to 10.
			SlotBet.instance.SetBet(UserInfoManager.instance.CurrentBettingDepth[0] * 9 / UserInfoManager.instance.CurrentBettingDepth[1]);
			int[] arr = {1, 1, 1, 1, 1, 1, 1, 1, 1};
			for(int i = 0; i < arr.Length; i++)
			{
				arr[i] = UserInfoManager.instance.CurrentBettingDepth[1];
			}

			SetSlotbet(arr);
			
			Singleton<SweetieGangxiCreditsManager>.Instance.SetCredit(arr);
	}
    #endregion
}
