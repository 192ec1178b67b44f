/*
 * Runs one slot game's spin cycle. OnSpinStartEnter charges the bet and sends the spin request,
 * then keeps the reels turning until the server reply arrives and a minimum spin time has passed.
 * The reply callback fills the stop indexes, prize list and jackpot lines, and
 * OnSpinRequestCallback marks wild columns in GoldenFrogStackReelManager; OnSpinStart clears those
 * marks at the next spin. As reels stop, OnReelDown highlights scatters, and the queues built in
 * SetHitEvent handle pay lines, jackpot popups, win and big-win displays and scatter hits. Free
 * spin entry and exit coroutines wait on public flags set from outside this class, and switch reel
 * strips and music.
 */
using System.Collections;
using Slot20;
using UnityEngine;
using DG.Tweening;

public class GoldenFrogSlotManager : BaseSlotManager<SpinResponse>
{
		/// <summary>
		/// One text per jackpot tier, filled in the same order as the values from GetMultiPot.
		/// </summary>
		public TMPro.TextMeshPro[] JackpotText;

		#region Sound
		private const string SOUND_REEL_BG				= "020_bgm_1";
		private const string SOUND_FREESPIN_INTRO		= "020_fx_bonus_intro";
		private const string SOUND_FREESPIN_SCATTERHIT	= "020_fx_bonus_scatter_hit";
		private const string SOUND_FREESPIN_STACKREEL	= "020_fx_bonus_stack_reel";
		private const string SOUND_FREESPIN_SPINADD		= "020_fx_bonus_popup";
		private const string SOUND_FREESPIN_RESULT		= "020_fx_bonus_result";
		private const string SOUND_JACKPOT_HIT			= "020_fx_jackpot_reel";
		/// <summary>
		/// Prefix only: ShowJackpotPopup appends the jackpot type, so type 3 plays
		/// "020_fx_jackpot_3".
		/// </summary>
		private const string SOUND_JACKPOT				= "020_fx_jackpot_";
		private const string SOUND_JACKPOT_END			= "020_fx_jackpot_reel_2";
		
		[Header("GoldenTree Sound Effect")]
		public float scattersounddelay			= 0.29f;
		public float stackreelsounddelay		= 1.50f;
		public string SOUND_FREESPIN_BUTTON		= "020_fx_bonus_intro_2";
		#endregion

		/// <summary>
		/// Number of reels that have shown a scatter so far in the current spin. OnReelDown resets
		/// it and counts it up, and CanShowLastScatter reads it.
		/// </summary>
		private int ScatterCounter;
		/// <summary>
		/// Starts as zeros, so the first jackpot tween counts up from 0. After that it holds the
		/// values from the last update.
		/// </summary>
		private long[] preJackpotValue = new long[5];

		/// <summary>
		/// ShowJackpotPopup sets this false and waits until it becomes true, so each jackpot popup
		/// must set it to close.
		/// </summary>
		public bool JackpotPopupShowWaiter;
		/// <summary>
		/// Released by the bonus-plus popup: OnFreeScatterHitEnter waits until this is true.
		/// </summary>
		[HideInInspector] public bool isScatterPopupEnd;
		/// <summary>
		/// Released by the free spin entry popup: OnFreeEnterEnter waits until this is true.
		/// </summary>
		public bool isFreeEnterPopupEnd;

        protected override void StateInit()
        {
            base.StateInit();

            Singleton<BaseSlotMachine>.a.reelSoundDelay = ReelStopSoundDelaySeconds;
            IsMutableBGM = false;
            IsScatterSound = false;

            GameManager.SoundBg(SOUND_REEL_BG); // Bg on on initial state
        }

        /// <summary>
        /// Without a bet object there is no total bet to scale the jackpots by, so nothing is
        /// updated.
        /// </summary>
        public override void UpdateOnProgressive(bool bSpinResponse = true)
        {
            if (SlotBet.instance == null)
            {
                return;
            }

            long Progressive = BaseSlotManager.a.SpinResult.Progressive;
			Debug.Log(Progressive);
            long Bet = SlotBet.instance.TotalBet;
            long[] JackpotValues = UserInfoManager.instance.GetMultiPot(Bet, Progressive);
			// The loop reads JackpotValues and preJackpotValue up to JackpotText.Length, so both
			// arrays must have at least that many entries.
			for (int i = 0; i < JackpotText.Length; i++)
			{
				// Killing the running tween first makes a new value restart the 2-second count
				// from the last stored value, rather than running two tweens at once.
				JackpotText[i].gameObject.KillTween();
				JackpotText[i].gameObject.AddTween(new TweenTextMeshPro(preJackpotValue[i] ,JackpotValues[i], 2f));
			}
			// This keeps a reference to the returned array, which becomes the start point of the
			// next tween.
			preJackpotValue = JackpotValues;
        }

        protected override IEnumerator OnSpinStartEnter()
        {
            Singleton<BaseSlotMachine>.a.startspin = true;
            if (IsFreeSpinMode)
            {
                Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
                Singleton<BasePrizeManager>.a.StopPrizeSymbol();
                // The counter shows the spins left after this one, so a reply with FreeSpin 5
                // displays 4.
                SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.a.SpinResult.FreeSpin - 1);
            }
            else
            {
                StopCoroutine("ShowInactivityWarning");
                HideInactivityWarning();

                // In bankrupt mode no bet is deducted and the last win display is kept.
                if (!IsBankruptMode)
                {
                    UserInfoManager.Point.CoinOut(SlotBet.instance.TotalBet);
                    WinCoin.instance.Clear();
                }
            }

            // Cleared before the request so that the wait loop below holds until this spin's reply
            // has been handled.
            isCallback = false;

            BaseSlotUI.a.OnSpinStart();

            Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
            Singleton<BaseJackpotManager>.a.HideJackpotUI();
            Singleton<BasePrizeManager>.a.StopPrizeSymbol();

            Profile.instance.UpdatePoint(-1); // Server will respond winnings with payline

            SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
            DebugUI.Clear();
            OnSpinStart();

            // The callback sets stop targets and prizes before isCallback goes true, so SpinEnd is
            // never reached before the reels know where to stop.
            NetworkManager.instance.Spin<SpinResponse>(UserInfoManager.instance.CurrentSlotInfo.Uuid, SlotBet.instance.Bet, IsBankruptMode ? 1 : 0, null, spinType, jData =>
            {
                spinResponse = jData;

                // set stop reel's index
                Singleton<BaseSlotMachine>.a.SetTargetIndxes(spinResponse.ReelStop);
                Singleton<BasePrizeManager>.a.CreatPrizeList(spinResponse);
                Singleton<BaseJackpotManager>.a.SetJackpot();

                if (IsFreeSpinMode)
                {
                    AddFreeWins();
                }

                isCallback = true;
                OnSpinRequestCallback();
            }, debug_StopIndexs);

            Singleton<BaseSlotMachine>.a.SpinStart();

            yield return null;

            // Counts the time spent waiting for the reply, so that both delays below are measured
            // from the spin start and not from the reply.
            float processTime = 0f;
            while (!isCallback)
            {
                processTime += Time.deltaTime;
                yield return null;
            }

            if (!IsFreeSpinMode && !IsBankruptMode)
            {
                // If stopButtonEnableTime is 1.0 and the reply took 0.4 s, the stop button is
                // enabled 0.6 s later, unless the last reel has already stopped.
                gameObject.AddTween(new TweenDelay(stopButtonEnableTime - processTime).EndEvent(() =>
                {
                    if (!Singleton<BaseSlotMachine>.a.IsLastReelStop)
                    {
                        SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                    }
                }));
            }

            // Enforces a minimum spin time: with spinDuration 2 and a 0.5 s reply, the reels spin
            // 1.5 s more before SpinEnd.
            if (processTime < spinDuration)
            {
                yield return new WaitForSeconds(spinDuration - processTime);
            }

            Singleton<BaseSlotMachine>.a.SpinEnd();
        }
		
		public override void OnSpinStart()
		{
			Singleton<GoldenFrogStackReelManager>.a.ClearWildArray();
			if(IsFreeSpinMode)
				Sound.Stop(SOUND_FREESPIN_STACKREEL);
		}

		/// <summary>
		/// Registers jackpot lines with the prize manager and marks wild columns for the stack reel
		/// effects. A sound is started after a delay when any column is marked.
		/// </summary>
		public override void OnSpinRequestCallback()
		{
			bool Stackreelactive = false;

			if(SpinResult.JackpotWinList != null)
			{
				for(int i = 0; i < SpinResult.JackpotWinList.Length; i++)
				{
					((GoldenFrogPrizeManager)Singleton<BasePrizeManager>.a).AddJackpotLine(SpinResult.JackpotWinList[i].lineId, SpinResult.JackpotWinList[i].type);
				}
			}

			Singleton<GoldenFrogStackReelManager>.a.ClearWildArray();
			// ActionReel is indexed by StackReel's length, so both must be equally long. StackReel
			// is checked second, so a column flagged in both ends up as 2.
			for(int i=0; i<SpinResult.StackReel.Length; i++)
			{
				if(SpinResult.ActionReel[i] > 0)
				{
					Singleton<GoldenFrogStackReelManager>.a.SetWildArray(i, 1);
					Stackreelactive = true;
				}
				if(SpinResult.StackReel[i] > 0)
				{
					Singleton<GoldenFrogStackReelManager>.a.SetWildArray(i, 2);
					Stackreelactive = true;
				}
			}

			if(Stackreelactive == true)
				StartCoroutine(StackReelSound());
		}
		
		/// <summary>
		/// True only during free spins, and only once at least one reel in this spin has shown a
		/// scatter.
		/// </summary>
		public bool CanShowLastScatter()
		{
			if(IsFreeSpinMode == false) return false;
			if(ScatterCounter < 1) return false;
			return true;
		}

		/// <summary>
		/// Highlights the scatter on a reel that has just stopped, but only while too few earlier
		/// reels have missed for a scatter win to remain possible.
		/// </summary>
		public override void OnReelDown(int index)
		{
			bool Scatter = false;
			// Only rows 1 to 4 of the reel are checked for symbol id 200.
			for(int i = 1; i < 5; i++)
			{
				if(Singleton<BaseSlotMachine>.a.reels[index].symbols[i].GetCurrentIndex() == 200)
				{
					Scatter = true;
				}
			}
			// Resetting on reel 0 makes the count per spin, as long as reel 0 reports first.
			if(index == 0)
			{
				ScatterCounter = 0;
			}

			int scatterCond = IsFreeSpinMode ? 3 : 2;
			// index minus ScatterCounter is the number of earlier reels without a scatter. In
			// normal mode, if reels 0 and 1 missed, reel 2 gives 2-0=2 and can still highlight,
			// but reel 3 gives 3 and cannot.
			if(index - ScatterCounter <= (scatterCond))
			{
				if(Scatter)
				{
					Singleton<BaseSlotMachine>.a.reels[index].PlayNotableSymbol();
					ScatterCounter++;
				}
			}
		}

		/// <summary>
		/// Fills two ordered queues, one for normal spins and one for free spins. Each entry pairs
		/// a condition with a coroutine and an optional coin-applying action. The free queue
		/// differs only in its prize and scatter handlers.
		/// </summary>
		public override void SetHitEvent()
		{
			NormalWinQueue.Add(new QueueEvent(
				Singleton<BasePrizeManager>.a.IsPrize,
				() => MakeLine(),
				null
			));
			NormalWinQueue.Add(new QueueEvent(
				Singleton<BasePrizeManager>.a.IsJackpot,
				() => ShowJackpotPopup(),
				null
			));
			NormalWinQueue.Add(new QueueEvent(
				Singleton<BasePrizeManager>.a.IsPrize,
				() => HitEventWin(),
				() => ApplyCoinNormal()
			));
			NormalWinQueue.Add(new QueueEvent(
				() => IsBigWin(),
				() => HitEventBigWin(),
				() => ApplyCoinBigWin()
			));
			NormalWinQueue.Add(new QueueEvent(
				Singleton<BasePrizeManager>.a.IsPrizeScatter,
				() => HitEventScatter(),
				null
			));

			FreeWinQueue.Add(new QueueEvent(
				Singleton<BasePrizeManager>.a.IsPrize,
				() => MakeLine(),
				null
			));
			FreeWinQueue.Add(new QueueEvent(
				Singleton<BasePrizeManager>.a.IsJackpot,
				() => ShowJackpotPopup(),
				null
			));
			FreeWinQueue.Add(new QueueEvent(
				Singleton<BasePrizeManager>.a.IsPrize,
				() => OnFreeWinPrizeEnter(),
				() => ApplyCoinNormal()
			));
			FreeWinQueue.Add(new QueueEvent(
                IsBigWin,
				() => HitEventBigWin(),
				() => ApplyCoinBigWin()
			));
			FreeWinQueue.Add(new QueueEvent(
				Singleton<BasePrizeManager>.a.IsPrizeScatter,
				() => OnFreeScatterHitEnter(),
				null
			));
		}

        /// <summary>
        /// With a total bet of 100, a win of 800 gives a ratio of 8.0 and counts as big; 799 does
        /// not. A jackpot always counts. The division is done in float, so a zero bet does not
        /// throw.
        /// </summary>
        private bool IsBigWin()
        {
            return (float)BaseSlotManager.a.SpinResult.TotalWin / (float)SlotBet.instance.TotalBet >= 8f ||
                Singleton<BasePrizeManager>.a.IsJackpot();
        }

        private IEnumerator MakeLine()
		{
			((GoldenFrogPrizeManager)Singleton<BasePrizeManager>.a).MakePayLine();
			// MakePayLine runs synchronously, so the coroutine ends in its first step.
			yield break;
		}

		/// <summary>
		/// Plays each jackpot win in turn: highlight its line for winPrizeTime, then show the popup
		/// for its type and amount, and wait for JackpotPopupShowWaiter before the next one.
		/// </summary>
		private IEnumerator ShowJackpotPopup()
		{
			for (int i = 0; i < SpinResult.JackpotWinList.Length; i++)
			{
				GameManager.SoundPlay(SOUND_JACKPOT_HIT);
				((GoldenFrogPrizeManager)Singleton<BasePrizeManager>.a).ShowOnePayLine(SpinResult.JackpotWinList[i].lineId, i);

				yield return new WaitForSeconds(winPrizeTime);

				((GoldenFrogPrizeManager)Singleton<BasePrizeManager>.a).StopShowOnePayLine();

				JackpotPopupShowWaiter = false;
				((GoldenFrogJackpotManager)Singleton<BaseJackpotManager>.a).ShowJackpotPopuptype(SpinResult.JackpotWinList[i].type, SpinResult.JackpotWinList[i].win);
				// Mathf.Max maps type 0 (or lower) to the "_1" sound, so the suffix is never below
				// 1.
				GameManager.SoundPlay(SOUND_JACKPOT + Mathf.Max(1, SpinResult.JackpotWinList[i].type));

				yield return new WaitUntil(() => JackpotPopupShowWaiter);
			}
			GameManager.SoundPlay(SOUND_JACKPOT_END);
		}

        protected override IEnumerator HitEventWin()
        {
            Singleton<BasePrizeManager>.a.PlayPrizeSymbol();

            yield return WaitOrSkip(winPrizeTime);
        }

        protected override IEnumerator HitEventJackpot()
        {
            // ShowJackpotUI's result picks the wait: jackpotShowTime when it returns true,
            // jackpotTime otherwise.
            yield return WaitOrSkip(Singleton<BaseJackpotManager>.a.ShowJackpotUI() ? jackpotShowTime : jackpotTime);
        }

        protected override IEnumerator HitEventBigWin()
        {
            // The display length comes from the win amount, via GetBigWinTime.
            float bigwintime = GameManager.instance.GetBigWinTime(BaseSlotManager.a.SpinResult.TotalWin);

            yield return WaitOrSkip(bigwintime);

            GameManager.instance.StopBigWin();

            WinCoin.instance.Stop();
            UserInfoManager.Point.ApplyNewCoin(0);

            // After a skip the extra pause grows to WinManager's lastDelaytime plus 1 s, instead
            // of 1 s.
            yield return new WaitForSeconds(!bSkipEvent ? 1 : WinManager.instance.lastDelaytime + 1);
        }

        /// <summary>
        /// Plays scatter animations for freeScatterHitTime, then shows the bonus-plus popup for the
        /// scatter count. OnEndScatterHit runs only after isScatterPopupEnd is released.
        /// </summary>
        protected override IEnumerator OnFreeScatterHitEnter()
		{
			Singleton<BasePrizeManager>.a.StopPrizeSymbol();
			Singleton<BaseSlotMachine>.a.PlayScatterSymbols();
			Singleton<BasePrizeManager>.a.WallSwitch(true);
			GameManager.SoundPlay(SOUND_FREESPIN_SCATTERHIT);

			yield return new WaitForSeconds(freeScatterHitTime);

			Singleton<BasePrizeManager>.a.StopPrizeSymbol();

			isScatterPopupEnd = false;
			Singleton<GoldenFrogFreeSpinManager>.a.ShowBonusPlus(SpinResult.ScatterCount);
			GameManager.SoundPlay(SOUND_FREESPIN_SPINADD);

			yield return new WaitUntil( () => isScatterPopupEnd );

			OnEndScatterHit();
		}

		/// <summary>
		/// The music fade and the result sequence run as separate coroutines, at the same time.
		/// </summary>
		public override void OnEndFreeSpin()
		{
			base.OnEndFreeSpin();
			StartCoroutine(FadeBGM());
			StartCoroutine(StartFreeEnd());

		}

		private IEnumerator StartFreeEnd()
		{
			GameManager.SoundPlay(SOUND_FREESPIN_RESULT);
			Singleton<GoldenFrogFreeSpinManager>.a.ShowPopup(1);
			// Together with StartFreeEndBGM's 3 s wait, the base music resumes freeExitTime
			// seconds after the result popup: for 8 s, 5 s here and then 3 s.
			yield return new WaitForSeconds(freeExitTime - 3f);
			StartCoroutine(StartFreeEndBGM());
		}

		private IEnumerator StartFreeEndBGM()
		{
			yield return new WaitForSeconds(3f);
			GameManager.SoundBg(SOUND_REEL_BG);
		}

		protected override IEnumerator OnFreeEnterEnter()
		{
			StartCoroutine(FadeBGM());
			// Started by name so that the StopCoroutine by name below can end its endless loop.
			StartCoroutine("FreespinEnterPopupSound");
			Singleton<GoldenFrogFreeSpinManager>.a.ShowPopup(0);

			isFreeEnterPopupEnd = false;
			yield return new WaitUntil(() => isFreeEnterPopupEnd);
			StopCoroutine("FreespinEnterPopupSound");
			// Free spin winnings are reset only after the popup is dismissed, just before free
			// spin mode is switched on.
			m_FreespinWins = 0;

			IsFreeSpinMode = true;
			SpinButton.instance.SetMode(SpinButtonMode.FREE_SPIN);
			if(!IsBankruptMode)
				WinCoin.instance.Clear();
			Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
			Singleton<BasePrizeManager>.a.StopPrizeSymbol();
			// Speed mode 1 selects reel strip set 1 for free spins; any other value selects set 2.
			if(Singleton<BaseSlotMachine>.a.isSpeedMode == 1)
			{
				Singleton<BaseSlotMachine>.a.ChangeReelStrips(false, 1);
			}else
			{
				Singleton<BaseSlotMachine>.a.ChangeReelStrips(false, 2);
			}
			GameManager.SoundBg(Singleton<BaseSlotMachine>.a.SOUND_BONUSREEL_BG);

			OnEnterFreeSpin();

			// Here the full count from the reply is shown; each later spin start shows one less.
			SpinButton.instance.UpdateInSlotInfo(SpinResult.FreeSpin);

			yield return new WaitForSeconds(freeEnterTime);
			OnChangeState(GameState.SPIN_START);

		}

		private IEnumerator StackReelSound()
		{
			yield return new WaitForSeconds(stackreelsounddelay);
			GameManager.SoundPlay(SOUND_FREESPIN_STACKREEL);
		}

		/// <summary>
		/// After a 0.5 s delay, repeats the intro sound every 4.05 s until OnFreeEnterEnter stops
		/// it by name.
		/// </summary>
		private IEnumerator FreespinEnterPopupSound()
		{
			yield return new WaitForSeconds(0.5f);
			while(true)
			{
				GameManager.SoundPlay(SOUND_FREESPIN_INTRO);
				yield return new WaitForSeconds(4.05f);
			}
		}
		/// <summary>
		/// Lowers the volume linearly from 1 to 0 over FadeBGMdelaytime seconds. With 2 s at 60 fps
		/// that is about 0.0083 per frame, or about 120 frames. It stops early if the reels run, a
		/// jackpot is active or the game leaves the SLOT state, and the music is paused in every
		/// case.
		/// </summary>
		private IEnumerator FadeBGM()
		{
			float volume = 1;
			yield return new WaitForSeconds(0.2f);
			while(!Singleton<BaseSlotMachine>.a.IsRun && volume > 0 && !Singleton<BaseJackpotManager>.a.IsJackpot && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
			{
				volume -= Time.deltaTime / FadeBGMdelaytime;
				Sound.ChangeVolume(volume);
				yield return null;
			}
			Sound.PauseBg();
		}
}
