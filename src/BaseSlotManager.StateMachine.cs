/*
 * Runs a slot round as an integer-keyed state machine covering ready, spin start, win check, and
 * free-spin enter, win and exit. A spin press moves READY to SPIN_START, and the subclass's spin
 * coroutine and reel callbacks end in OnReelStopAll, which picks WIN or FREE_WIN. Those states
 * walk a queue of hit events, each pairing a predicate, an optional coin action and a presentation
 * coroutine, then wait for level-up handling before going to READY or FREE_ENTER. Flags such as
 * IsFreeSpinMode, IsBankruptMode, IsEnterFreespin and bSkipEvent carry decisions between states.
 * Start must run StateInit before SetHitEvent fills the queues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SlotCommon;
using UnityEngine;

public abstract partial class BaseSlotManager : StateMachine<int>
{
    /// <summary>
    /// Read-only view of spinResponse; the win and ready states read the current spin through this
    /// property, mostly via the singleton.
    /// </summary>
    public SlotCommon.SpinResponse SpinResult { get { return spinResponse; } }
    protected SlotCommon.SpinResponse spinResponse;

    public int JackpotSeed = 0;

	public bool IsMutableBGM = true;
	public bool IsCoinLoopPlay = true;
	public bool IsCoinEndOnePlay = true;

	public float minimumNextSpinTime = 0.4f;
    public float bankrupycoinAddTime = 1f;
    public string SlotUIName = "GeneralSlotUI";

    public int SlotIndex
    {
        get
        {
            return UserInfoManager.instance.CurrentSlotIndex;
        }
    }

    public string AssetName
    {
        get
        {
            // Zero-pads the slot index to three digits, e.g. SlotIndex 7 gives "slot007"; Start
            // uses it as the asset bundle name for the camera prefab and controller.
            return string.Format("slot{0:000}", SlotIndex);
        }
    }

    protected abstract IEnumerator OnSpinStartEnter();

    public float spinDuration = 1.2f;

	/// <summary>
	/// Comma-separated trail of recent state changes, appended and trimmed in _ChageState.
	/// </summary>
	private string slotstateLog;
	public string SlotStateLog
	{
		get { return slotstateLog; } 
	}

    public float FadeBGMdelaytime = 0.5f;
	public float autoSpinTime = 0.15f;
    public float BankrutpAutoSpinTime = 0.15f;

    public float stopButtonEnableTime = 0.2f;
    public float freeEnterTime = 5.0f;
    public float freeExitTime = 11.0f;
    public float freeWinPrizeTime = 2.0f;
    public float freeScatterHitTime = 3.0f;

	[HideInInspector]
	public bool IsFreeSpinMode;
	protected bool IsEnterFreespin;

	protected string[] sound;
	public bool IsCameraAnimate = false;
	public bool is3DCamera = false;

	[HideInInspector]
	public string PreBgName;
	[HideInInspector]
	public float PreBgVolume;


	[Header("ReelStop Sound Effect")]
	public float ReelStopSoundDelaySeconds;
	public string SOUND_REELSTOP_STOP;
	public string SOUND_REELSTOP_JACKPOT;
	public string SOUND_REELSTOP_SCATTER;
	public string SOUND_REELSTOP_WILD;
	public bool IsScatterSound = false;

	[Header("Payout Sound")]
	public float loopSoundDelay;
	public string SOUND_PAYOUT;
	public string SOUND_PAYOUT_END;
	public string SOUND_BIGWIN;

    [HideInInspector]
    public bool IsBankruptMode = false;
	[HideInInspector]
	public bool IsSetBetDisable = false;
	[HideInInspector]
	public bool BankruptCoinAdded = false;

    /// <summary>
    /// Played in insertion order by OnCheckWinPrizeEnter; SetHitEvent adds prize, jackpot, big win,
    /// then scatter.
    /// </summary>
    protected List<QueueEvent> NormalWinQueue = new List<QueueEvent>();
    /// <summary>
    /// The free-spin counterpart, walked by OnFreeCheckWinPrizeEnter in the same order.
    /// </summary>
    protected List<QueueEvent> FreeWinQueue = new List<QueueEvent>();

    private Animator cameraAni;

	public bool bSkipEvent;

    public float winPrizeTime = 2.0f;

    [SerializeField]
    protected float jackpotTime = 4;

    [SerializeField]
    protected float jackpotShowTime = 5;

	public float NormalWinCoinTime = 1f;

    public float scatterHitTime = 3;

    protected int spinType;

	protected int[] debug_StopIndexs;

	[HideInInspector]
	public bool isCallback;

    public enum GameState
    {
        READY,
        SPIN_START,
        WIN,
        FREE_ENTER,
        FREE_WIN,
        FREE_EXIT
    }

    public class SlotPlayProperty
    {
        public long Bet;
    }

    /// <summary>
    /// One win presentation step: IsHit decides whether it plays, ApplyCoin (optional) runs first,
    /// then eventRountine is yielded.
    /// </summary>
    public struct QueueEvent
    {
        public Func<bool> IsHit;
        public EventRoutine eventRountine;
        public Action ApplyCoin;

        public QueueEvent(Func<bool> bHit, EventRoutine eventR, Action ac = null)
        {
            IsHit = bHit;
            eventRountine = eventR;
            ApplyCoin = ac;
        }

        public delegate IEnumerator EventRoutine();
    }

    /// <summary>
    /// Both overloads go through _ChageState so every transition is recorded in SlotStateLog.
    /// </summary>
    protected void OnChangeState(GameState state)
    {
		_ChageState ((int)state);
    }
		
    protected void OnChangeState(int state)
    {
        _ChageState( state);
    }
    
    private void _ChageState( int state)
    {
		// Once the log splits into more than 26 pieces, the first piece and its trailing comma are
		// cut off, keeping it to about the last 26 changes.
		if (slotstateLog != null && slotstateLog.Split(',').Length > 26) {
			slotstateLog = slotstateLog.Substring( slotstateLog.Split(',')[0].Length + 1 );
		}

		// Entry format is "id // name", e.g. state 1 adds ",1 // SPIN_START"; an id outside
		// GameState, possible through the int overload, prints as its number.
		slotstateLog = slotstateLog + ","  + state.ToString() + " // " + (GameState)state;
		ChangeState(state, false);
    }

	void Start ()
	{
		// The 3D path hides the scene camera, instantiates the slot's own 3D camera, moves it into
		// "SlotScene" when that scene is loaded and points the slot UI at it.
		GameObject camera = null;
		if (is3DCamera) {
			GameObject.Find ("SlotCamera").SetActive (false);

			camera = GameObject.Instantiate ( Singleton<AssetBundleManager>.instance.GetAsset<GameObject>(AssetName, "Prefabs/SlotCamera3D.prefab") );
			if (UnityEngine.SceneManagement.SceneManager.GetSceneByName ("SlotScene").IsValid ()) {
				UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene (camera, UnityEngine.SceneManagement.SceneManager.GetSceneByName ("SlotScene"));
			}

			BaseSlotUI.instance.SetTargetCamera (camera.GetComponent<Camera> ());
		} else {
			camera = GameObject.Find ("SlotCamera");
		}
		if (IsCameraAnimate == true) {
			cameraAni = camera.AddComponent<Animator> ();
			cameraAni.runtimeAnimatorController = Singleton<AssetBundleManager>.instance.GetAsset<RuntimeAnimatorController> (AssetName,  string.Format("{0:000}_camera.controller", SlotIndex));
			// With no controller found, camera animation is switched off so CameraAnimation does
			// nothing.
			if (cameraAni.runtimeAnimatorController == null) {
				IsCameraAnimate = false;

			}
		}
        
		// States must be registered before SetHitEvent; SetHitEvent reads
		// BasePrizeManager.instance, which must already exist.
		StateInit ();

        SetHitEvent();
    }

    public void CameraAnimation(string str)
    {
		// cameraAni is only set in Start when IsCameraAnimate is true, so this check also guards
		// against a missing animator.
		if (IsCameraAnimate == true) {
			cameraAni.Play (str);
		}
    }
    
    public void OnSpinButton()
    {
        // Presses outside READY are only logged.
        if (GetState() == (int)GameState.READY)
        {
			// A spin starts when coins cover the total bet, when bet checks are disabled, or in
			// bankrupt mode; e.g. 500 coins against a 1000 total bet outside bankrupt mode opens
			// the buy dialog instead.
			if (UserInfoManager.Point.Coin >= SlotBet.instance.TotalBet || IsSetBetDisable == true) {
				OnChangeState (GameState.SPIN_START);
				SpinButton.instance.SetState (SpinButtonState.STOP_DISABLED);
			} else {

				if (IsBankruptMode == true) {
					OnChangeState (GameState.SPIN_START);
					SpinButton.instance.SetState (SpinButtonState.STOP_DISABLED);
				} else {

					GameManager.instance.ShowBuyDialog ();
				}

			}
        }
        else
        {
            Debug.Log("BaseGameManager.OnSpinButton :: " + GetState());
        }
    }
    
    public virtual void OnSkipButton()
    {
        // During SPIN_START this stops the reels early; in any other state it sets bSkipEvent,
        // which WaitOrSkip polls to cut the current win presentation short.
        if (GetState() == (int)GameState.SPIN_START)
        {
			SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
            BaseSlotMachine.instance.SpinSkip();
        }
		else {
			bSkipEvent = true;
		}
    }

	private void OnCheckLevelUp()
	{
		isCallback = true;
	}

    public void OnChangeStateReady()
    {
        OnChangeState(GameState.READY);
    }

	public virtual void OnEnterSlotCompletely()
	{

	}

	public virtual void OnSpinStart()
	{

	}

	public virtual void OnReelDown(int index)
	{

	}

	public virtual void OnReelStop(int index)
	{

	}

	public virtual void OnReelStopAll()
	{

		// The base leaves SPIN_START here, so overrides need to change state themselves or call
		// this.
		OnChangeState (IsFreeSpinMode ? GameState.FREE_WIN : GameState.WIN );
	}

	public virtual void OnEnterFreeSpin()
	{

	}

	public virtual void OnEndFreeSpin()
	{
	}

	public virtual void SetSpinType(int value)
	{
		spinType = value;
	}

	public virtual void SetDebug_StopIndexs(int[] indexs)
	{
		debug_StopIndexs = indexs;
	}

    private const string OBJECT_NAME = "Singleton";

    private static BaseSlotManager _instance = null;
    /// <summary>
    /// Lazily finds the first BaseSlotManager in the scene and caches it.
    /// </summary>
    public static BaseSlotManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(BaseSlotManager)) as BaseSlotManager;
            }

            return _instance;
        }
    }

    // 버려졌음을 인지.
    void OnDestroy()
    {
        // Clearing the cache makes the next access search the scene again.
        if (_instance != null)
        {
            _instance = null;
        }
    }

	public virtual void SetPlayerPos(GameObject[] Players)
	{
		// Expects at least four objects with a RectTransform: indexes 0 and 1 go to the positive-x
		// column, 2 and 3 to the negative-x column, at y 111 and -88.
		RectTransform Player1 = Players [0].GetComponent<RectTransform> ();
		Player1.anchoredPosition = new Vector2 (45.5f, 111.0f);
		RectTransform Player2 =Players [1].GetComponent<RectTransform> ();
		Player2.anchoredPosition = new Vector2 (45.6f, -88.0f);
		RectTransform Player3 =Players [2].GetComponent<RectTransform> ();
		Player3.anchoredPosition = new Vector2 (-46.5f, 111.0f);
		RectTransform Player4 =Players [3].GetComponent<RectTransform> ();
		Player4.anchoredPosition = new Vector2 (-46.5f, -88.0f);
	}		
    /// <summary>
    /// Maps each GameState id to its entry coroutine; subclasses can override to register extra
    /// ids.
    /// </summary>
    protected virtual void StateInit()
    {
		AddState((int)GameState.READY, OnReadyEnter);

		AddState((int)GameState.SPIN_START, OnSpinStartEnter);
		AddState((int)GameState.WIN, OnCheckWinPrizeEnter);
		AddState((int)GameState.FREE_ENTER, OnFreeEnterEnter);
		AddState((int)GameState.FREE_WIN, OnFreeCheckWinPrizeEnter);
		AddState((int)GameState.FREE_EXIT, OnFreeExitEnter);
    }

	public virtual void UpdateOnProgressive(bool bSpinResponse = true)
	{
		
	}

	protected virtual IEnumerator OnReadyEnter()
    {
		// Backs the last change out of Progressive and zeroes it, e.g. 1000 with delta 50 becomes
		// 950, so re-entering READY for the same response subtracts nothing more.
		SpinResult.Progressive -= SpinResult.ProgressiveDelta;
		SpinResult.ProgressiveDelta = 0;

		// Bankrupt mode ends once no bankrupt spins remain, but not while free spins are running.
		if (IsBankruptMode == true && SpinResult.BankruptRemainingCount <= 0 && IsFreeSpinMode != true) {
			OnEndBankrupt ();
		}

		UpdateOnProgressive ();

        Profile.instance.UpdatePoint(-1);
        UserInfoManager.Point.ApplyNewCoin(0.0f);
        
        if (IsFreeSpinMode == true)
        {
            // Free spins chain on their own: after 0.4 s the next spin starts while FreeSpin is
            // above zero, otherwise the mode exits.
            if (BaseSlotManager.instance.SpinResult.FreeSpin > 0)
            {
                BasePrizeManager.instance.StopPrizeSymbol();
                yield return new WaitForSeconds(0.4f);

                OnChangeState(GameState.SPIN_START);
            }
            else
            {
                OnChangeState(GameState.FREE_EXIT);
            }
        }
        else
        {
            SpinButton.instance.SetState(SpinButtonState.START_ENABLED);
            // Outside free spins: when the UI is not in its none state, only the inactivity timer
            // starts; otherwise auto spin, then bankrupt auto spin, take priority over it.
            if (!BaseSlotUI.instance.OnStateNone())
            {
                StartCoroutine("ShowInactivityWarning");
            }
            else if (BaseSlotUI.instance.autoSpin == true)
            {
                BasePrizeManager.instance.StopPrizeSymbol();
                yield return new WaitForSeconds(autoSpinTime);

                // Called while still in READY, so OnSpinButton's state check passes.
                BaseSlotManager.instance.OnSpinButton();
            }
            else if (IsBankruptMode == true)
            {
                BasePrizeManager.instance.StopPrizeSymbol();
                yield return new WaitForSeconds(BankrutpAutoSpinTime);

                // Shows the count after the spin about to start, hence minus one.
                SpinButton.instance.UpdateBankruptInfo(this.SpinResult.BankruptRemainingCount - 1);
                BaseSlotManager.instance.OnSpinButton();
            }
            else
            {
				StartCoroutine ("ShowInactivityWarning");
            }
        }
    }

    /// <summary>
    /// Uses ChangeState directly, so this transition is not written to SlotStateLog, and the spin
    /// starts without OnSpinButton's coin check.
    /// </summary>
    public virtual void OnEnterBankrupt()
    {
        SpinButton.instance.EnterBankrupt();
        // Same minus-one display as in OnReadyEnter, taken from the offer's spin count.
        SpinButton.instance.UpdateBankruptInfo(UserInfoManager.instance.currentBankruptOffer.Spin - 1);

        WinCoin.instance.Clear();
        WinCoin.instance.SetBankruptMode(true);

		IsBankruptMode = true;
        SlotBet.instance.Validate();
        ChangeState((int)GameState.SPIN_START);
    }

    public void OnEndBankrupt()
    {
        IsBankruptMode = false;
        WinCoin.instance.SetBankruptMode(false);

        // Called from OnReadyEnter once the remaining bankrupt count reaches zero.
        GameManager.instance.ShowBankruptResult();

        SpinButton.instance.SetMode(SpinButtonMode.NORMAL);
    }

	public virtual void SavePlayProperty()
	{
		SlotPlayProperty pr = new SlotPlayProperty ();
		pr.Bet = SlotBet.instance.Bet;
		// Stores the bet under "slotdata" followed by the current slot id.
		FileIO.Serialize ("slotdata" + UserInfoManager.instance.CurrentSlotInfo.Id, pr);
	}

	public virtual void LoadPlayProperty()
	{
			// Sets the bet from the first entry of CurrentBettingDepth.
			SlotBet.instance.SetBet( UserInfoManager.instance.CurrentBettingDepth[0] );
	}

    protected virtual IEnumerator OnFreeEnterEnter()
    {
        // Starts a fresh free-spin total for AddFreeWins and GetFreeWins.
        m_FreespinWins = 0;
        IsFreeSpinMode = true;
        SpinButton.instance.SetMode(SpinButtonMode.FREE_SPIN);

		// In bankrupt mode the win counter keeps its running total.
		if (IsBankruptMode == false) {
			WinCoin.instance.Clear ();
		}

        BaseJackpotManager.instance.StopJackpotSymbols();
        BasePrizeManager.instance.StopPrizeSymbol();

		// isSpeedMode 1 selects strip set 1, any other value set 2.
		if (BaseSlotMachine.instance.isSpeedMode == 1) {
        	BaseSlotMachine.instance.ChangeReelStrips(false, 1);
		} else {
			BaseSlotMachine.instance.ChangeReelStrips (false, 2);
		}

        OnEnterFreeSpin();
        
        SpinButton.instance.UpdateInSlotInfo(SpinResult.FreeSpin);

        // freeEnterTime (5 s by default) leaves time for the entry presentation before the first
        // free spin.
        yield return new WaitForSeconds(freeEnterTime);

        OnChangeState(GameState.SPIN_START);
    }

	protected long m_FreespinWins;	
	protected long WinCoinAmount;

    protected void AddFreeWins()
    {
        // Adds the current spin's TotalWin; the total is cleared only in OnFreeEnterEnter.
        m_FreespinWins += SpinResult.TotalWin;
    }

    public long GetFreeWins()
    {
        return m_FreespinWins;
    }

    protected virtual IEnumerator OnFreeExitEnter()
    {
        BasePrizeManager.instance.StopPrizeSymbol();
        
        // Cleared before OnEndFreeSpin, so that hook and later READY logic see normal mode.
        IsFreeSpinMode = false;

        if (BaseSlotUI.instance.autoSpin == true)
        {
            SpinButton.instance.SetMode(SpinButtonMode.AUTO_SPIN);
        }
        else
        {
            SpinButton.instance.SetMode(SpinButtonMode.NORMAL);
        }

        // Restores strip set 1 with the first argument true, unlike the false used when entering.
        BaseSlotMachine.instance.ChangeReelStrips(true, 1);

        BaseSlotManager.instance.OnEndFreeSpin();

		// Waits freeExitTime (11 s by default) before refreshing experience and returning to
		// READY.
		yield return new WaitForSeconds(freeExitTime);
			Profile.instance.UpdateExp(false);
        
        SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
        OnChangeState(GameState.READY);
    }

    /// <summary>
    /// Same flow as OnCheckWinPrizeEnter but over FreeWinQueue; level-up is checked with true, and
    /// it always returns to READY.
    /// </summary>
    protected IEnumerator OnFreeCheckWinPrizeEnter()
    {
        ResetWinCoin();

        BaseSlotMachine.instance.StopSymbols();

        // Start time, so the whole win check lasts at least minimumNextSpinTime.
        float timeLap = Time.time;

        foreach (var qevent in FreeWinQueue)
        {
            if (qevent.IsHit() == true)
            {
				// Reset per event, so a skip press cuts only the event that is playing.
				bSkipEvent = false;
                SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
                if (qevent.ApplyCoin != null)
                {
                    qevent.ApplyCoin();
                }
                yield return qevent.eventRountine();
            }
        }

        Profile.instance.UpdatePoint(-1);
        Profile.instance.UpdateExp(false);

		bool bNext = false;

		if (IsBankruptMode == false) {
			GameManager.instance.CheckLevelUp (true, () => {
				bNext = true;
				Profile.instance.UpdateExp (false);
			});
		} else {
			bNext = true;
		}

		// Polls each frame until the level-up callback fires; bankrupt mode skips the level-up
		// check and goes on at once.
		while (bNext == false) {
			yield return null;
		}

        // E.g. with 0.4 s minimum and 0.1 s spent, this waits 0.3 s; when the events took longer,
        // the value is negative and no real delay is added.
        yield return new WaitForSeconds(minimumNextSpinTime - (Time.time - timeLap));

        OnChangeState(GameState.READY);

    }

    protected virtual IEnumerator OnFreeWinPrizeEnter()
    {
		// Plays for freeWinPrizeTime unless a skip press ends it sooner.
		BasePrizeManager.instance.PlayPrizeSymbol();
		yield return WaitOrSkip ( freeWinPrizeTime);
    }

	protected virtual IEnumerator HitEventFreeMultiplier()
	{
		yield return null;
	}

    protected virtual IEnumerator OnFreeScatterHitEnter()
    {
        BasePrizeManager.instance.StopPrizeSymbol();
        BaseSlotMachine.instance.PlayScatterSymbols();
        // Shows the scatter symbols for freeScatterHitTime, then hands on through OnEndScatterHit.
        BasePrizeManager.instance.WallSwitch(true);

        yield return new WaitForSeconds(freeScatterHitTime);

        BasePrizeManager.instance.StopPrizeSymbol();
        OnEndScatterHit();
        yield break;
    }

    protected virtual void OnEndScatterHit()
    {
        OnChangeState(GameState.READY);
    }

    
    public virtual void SetHitEvent()
    {
        // Only prize, jackpot and big win carry coin actions; scatter events have none. Calling
        // this twice appends a second copy of every event, which would then play twice.
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsPrize, HitEventWin, ApplyCoinNormal));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsJackpot, HitEventJackpot, ApplyCoinJackpot));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsPrizeScatter, HitEventScatter));

        // The free queue swaps in OnFreeWinPrizeEnter and OnFreeScatterHitEnter for the prize and
        // scatter events.
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsPrize, OnFreeWinPrizeEnter, ApplyCoinNormal));
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsJackpot, HitEventJackpot, ApplyCoinJackpot));
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsBigWin, HitEventBigWin, ApplyCoinBigWin));
        FreeWinQueue.Add(new QueueEvent(BasePrizeManager.instance.IsPrizeScatter, OnFreeScatterHitEnter));
    }

	protected IEnumerator WaitOrSkip(float time)
	{
		// Counts down by frame time, e.g. 2 s at 60 fps is about 120 frames; a zero or negative
		// time, or bSkipEvent already set, ends it without yielding.
		float t = time;
		while ((t -= Time.deltaTime) > 0 && bSkipEvent == false) {
			yield return null;
		}
	}

    protected IEnumerator OnCheckWinPrizeEnter()
    {
        OnEnterWinPrize();

        // Cleared before the queue runs; HitEventScatter sets it again, which OnCheckWinPrizeEnd
        // reads to choose FREE_ENTER.
        IsEnterFreespin = false;
        ResetWinCoin();

        BaseSlotMachine.instance.StopSymbols();

        float timeLap = Time.time;

        foreach (var qevent in NormalWinQueue)
        {
            if (qevent.IsHit() == true)
            {
				bSkipEvent = false;
                SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
                if (qevent.ApplyCoin != null)
                {
                    qevent.ApplyCoin();
                }
                yield return qevent.eventRountine();
            }
        }

        // With level-up rewards present, the shown balance excludes reward coins, e.g. 10,000
        // coins with rewards of 300 and 200 shows 9,500.
        if ( BaseSlotManager.instance.SpinResult.LevelupRewards.Length != 0 ) {

			if (UserInfoManager.Point.Rewards.Length != 0) {

				long delta = 0;

				for (int i = 0; i < UserInfoManager.Point.Rewards.Length; ++i) {
					delta = delta + UserInfoManager.Point.Rewards [i].coin;
				}
				
				Profile.instance.UpdatePoint (UserInfoManager.Point.Coin - delta);
			} else {
				Profile.instance.UpdatePoint (UserInfoManager.Point.Coin);
			}
			
		    UserInfoManager.Point.ApplyNewCoin (0.0f);
		} else {	
			Profile.instance.UpdatePoint(-1);
        	UserInfoManager.Point.ApplyNewCoin(0.0f);
		}

		Profile.instance.UpdateExp(false);

		bool bNext = false;

		if (IsBankruptMode == false) {
        	// CheckLevelUp gets whether a scatter hit on this spin.
        	GameManager.instance.CheckLevelUp (BasePrizeManager.instance.IsPrizeScatter (), () => {
				bNext = true;
				Profile.instance.UpdateExp(false);
        	});
		} else {
			bNext = true;
		}

		while (bNext == false) {
            yield return null;
		}

		yield return new WaitForSeconds(minimumNextSpinTime - (Time.time - timeLap));

        OnCheckWinPrizeEnd();
    }

	protected virtual void OnCheckWinPrizeEnd()
	{
			// Goes to FREE_ENTER only when the scatter event ran during this check.
			OnChangeState( (IsEnterFreespin == true ? GameState.FREE_ENTER : GameState.READY) );
	}

    protected virtual void OnEnterWinPrize()
    {
    }

    protected void ResetWinCoin()
    {
        // Zeroes the tally AddCoin uses; the on-screen counter is cleared only outside free spin
        // and bankrupt modes, so those totals keep adding up.
        WinCoinAmount = 0;

        if (IsFreeSpinMode == false && IsBankruptMode == false)
        {
		    WinCoin.instance.Clear();
        }
    }

    protected void AddCoin(long amount, float dur = 0.01f, bool bankrubcoin = false)
    {
		// Shows only the part above WinCoinAmount, then adds the full amount to it: from 0,
		// AddCoin(100) shows 100 and leaves 100, then AddCoin(150) shows 50 and leaves 250, and
		// AddCoin(200) shows nothing.
		if (amount - WinCoinAmount > 0) {
			WinCoin.instance.AddCoin ( amount - WinCoinAmount, dur);
			WinCoinAmount += amount;
		}
	}

    protected void ApplyCoinNormal()
    {
        // Skipped on a big win, which ApplyCoinBigWin covers.
        if (BaseSlotManager.instance.SpinResult.TotalWin > 0 && BasePrizeManager.instance.IsBigWin() == false)
        {
            // With a jackpot, the balance update waits for ApplyCoinJackpot.
            if (BaseJackpotManager.instance.GetJackpotWin() <= 0)
            {
                UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
            }
            // Shows the non-jackpot part, e.g. TotalWin 1000 with jackpot 600 shows 400;
            // ApplyCoinJackpot then adds 1000 minus 400, so 600 more appears.
            AddCoin(BaseSlotManager.instance.SpinResult.TotalWin - BaseJackpotManager.instance.GetJackpotWin(), 0.5f);
        }
    }

	protected void ApplyCoinNormalNew()
	{
		if (BaseSlotManager.instance.SpinResult.TotalWin > 0 )
		{
			// The balance moves here only with no jackpot and NormalWin equal to MultiWin.
			if (BaseJackpotManager.instance.GetJackpotWin() <= 0 && SpinResult.NormalWin == SpinResult.MultiWin) {
				UserInfoManager.Point.ApplyNewCoin(NormalWinCoinTime);
			}
			AddCoin(BaseSlotManager.instance.SpinResult.NormalWin, 0.5f );
		}
	}

    protected void ApplyCoinJackpot()
    {
        // On a big win, ApplyCoinBigWin takes over.
        if (BasePrizeManager.instance.IsBigWin() == false)
        {
            UserInfoManager.Point.ApplyNewCoin(2.0f);
            // The inner check already passed, so the duration is 2 s.
            AddCoin(BaseSlotManager.instance.SpinResult.TotalWin, (BasePrizeManager.instance.IsBigWin() == false ? 2.0f : 0.5f));
        }
    }

    protected void ApplyCoinMulty()
    {
        if (BasePrizeManager.instance.IsBigWin() == false)
        {
            // Like ApplyCoinJackpot but over 1 s.
            UserInfoManager.Point.ApplyNewCoin(1.0f);
            AddCoin(BaseSlotManager.instance.SpinResult.TotalWin, 1.0f);
        }
    }

	protected void ApplyCoinBigWinNew()
	{
		// Same as ApplyCoinBigWin.
		float lapTime = GameManager.instance.GetBigWinTime (BaseSlotManager.instance.SpinResult.TotalWin);
		GameManager.instance.ShowBigWin (BaseSlotManager.instance.SpinResult.TotalWin, 1.0f);

		if (lapTime >= 3.0f)
		{
			gameObject.AddTween(new TweenDelay(0.5f).EndEvent(() => {
				SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
				WinManager.instance.StopButton.SetActive(true);
			}));
		}

		UserInfoManager.Point.ApplyNewCoin( Mathf.Max(lapTime - WinManager.instance.lastDelaytime, 0.5f ) );
		AddCoin(BaseSlotManager.instance.SpinResult.TotalWin, lapTime - WinManager.instance.lastDelaytime);
	}


    protected void ApplyCoinBigWin()
    {
		// The display length depends on the win size; a length of 3 s or more enables the stop
		// button after 0.5 s.
		float lapTime = GameManager.instance.GetBigWinTime (BaseSlotManager.instance.SpinResult.TotalWin);
        GameManager.instance.ShowBigWin(BaseSlotManager.instance.SpinResult.TotalWin, 1.0f);

        if (lapTime >= 3.0f)
        {
            gameObject.AddTween(new TweenDelay(0.5f).EndEvent(() => {
                SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                WinManager.instance.StopButton.SetActive(true);
            }));
        }

		// E.g. lapTime 5 and lastDelaytime 1 give 4 s for balance and counter; lapTime 1 and
		// lastDelaytime 1 give 0.5 s for the balance and 0 for the counter.
		UserInfoManager.Point.ApplyNewCoin( Mathf.Max(lapTime - WinManager.instance.lastDelaytime, 0.5f ) );
		AddCoin(BaseSlotManager.instance.SpinResult.TotalWin, lapTime - WinManager.instance.lastDelaytime);
    }

    protected virtual IEnumerator HitEventInit()
    {
        yield break;    
    }

    protected virtual IEnumerator HitEventWin()
    {
        BasePrizeManager.instance.PlayPrizeSymbol();
		yield return WaitOrSkip ( winPrizeTime);
    }

    protected virtual IEnumerator HitEventRespin()
    {
        yield break;
    }

    protected virtual IEnumerator HitEventJackpot()
    {
		BasePrizeManager.instance.StopPrizeSymbol();
        BasePrizeManager.instance.WallSwitch(true);

		BaseJackpotManager.instance.PlayJackpotSymbols();
		// Waits jackpotShowTime (5) when ShowJackpotUI returns true, otherwise jackpotTime (4).
		yield return WaitOrSkip ( BaseJackpotManager.instance.ShowJackpotUI()  == false ? jackpotTime : jackpotShowTime );
    }

    protected virtual IEnumerator HitEventBigWin()
    {
        BasePrizeManager.instance.PlayPrizeSymbol();
        
        float bigwintime = GameManager.instance.GetBigWinTime(BaseSlotManager.instance.SpinResult.TotalWin);
		yield return WaitOrSkip ( bigwintime );
        
        // After the wait or a skip, stops the big win display and counter and settles the balance.
        GameManager.instance.StopBigWin();
        WinCoin.instance.Stop();
        UserInfoManager.Point.ApplyNewCoin(0.0f);

		// Pauses 1 s normally, or lastDelaytime plus 1 s when skipped.
		yield return new WaitForSeconds (bSkipEvent == false ? 1.0f : WinManager.instance.lastDelaytime + 1f);
    }

    protected virtual IEnumerator HitEventMultiplier()
    {
        yield break;
    }

    protected virtual IEnumerator HitEventScatter()
    {
        BasePrizeManager.instance.StopPrizeSymbol();
        BaseJackpotManager.instance.StopJackpotSymbols(); 
        BasePrizeManager.instance.WallSwitch(true);
        BaseSlotMachine.instance.PlayScatterSymbols();

		yield return WaitOrSkip ( scatterHitTime );

        BasePrizeManager.instance.WallSwitch(false);
        BaseSlotMachine.instance.StopSymbols();

        // Makes OnCheckWinPrizeEnd go to FREE_ENTER.
        IsEnterFreespin = true;
    }

    protected virtual IEnumerator HitEventEnd()
    {
        yield break;
    }

    bool bResetInactivityFlag = false;

    public void ResetInactivityWarning()
    {
        // Makes ShowInactivityWarning restart its 30 s count.
        bResetInactivityFlag = true;
    }

    public IEnumerator ShowInactivityWarning()
    {
        float time = 0;
        while (true)
        {
            // Cleared before counting, so only resets made after this point restart the count.
            bResetInactivityFlag = false;

            BaseSlotUI.instance.HideInactivityWarning();

            yield return null;

            time = 0.0f;
            while (time < 30.0f)
            {
                // An open popup or a reset breaks the count and restarts it; an open popup does so
                // every frame.
                if (UIManager.instance.IsActivePopup() || bResetInactivityFlag == true)
                {
                    break;
                }

                time += Time.deltaTime;
                yield return null;
            }

            if (time >= 30.0f)
            {
                break;
            }
        }

        // Shown only after 30 uninterrupted seconds, and the coroutine then ends.
        BaseSlotUI.instance.ShowInactivityWarning();
    }

    public void HideInactivityWarning()
    {
        BaseSlotUI.instance.HideInactivityWarning();
    }
}
