/*
 * Runs one slot game's spin cycle on top of a shared base manager. A spin coroutine charges the
 * bet unless the game is in free spin or bankrupt mode. It then sends a network spin request that
 * carries the per-symbol bet array, and waits for the callback before ending the reels after a
 * minimum duration. Two looping background tracks are created at init: the second plays while
 * reels run, and after all reels stop the first is brought back through a fade-out and fade-in
 * pair of coroutines unless auto spin or a big win intervenes. Wins go through a normal and a
 * big-win queue event, and the per-symbol bets are shared with the UI through SetSlotbet.
 */
using System.Collections;
using UnityEngine;

public class FortuneCashSlotManager : BaseSlotManager<Slot8.SpinResponse>
{
    private const string SOUND_REEL_BG = "008_BGM_08_2";
    private const string SOUND_SLOTINTRO_BG = "008_BGM_08_1";

    const string SOUND_REELSPINSOUND = "008_FX_reel_08_1";
    public string SOUND_BAT_CHANGE = "008_FX_bat_08_1";
    public string SOUND_WIN = "008_FX_win_08_1";

    /// <summary>
    /// Sent with every spin request and indexed by symbol code / 10 in FortuneCashSymbol, so its
    /// length must cover the highest code divided by ten; SetSlotbet replaces the reference without
    /// copying.
    /// </summary>
    [SerializeField]
    public int[] SymbolBet = new int[] { 1, 1, 1, 1, 1 };

    /// <summary>
    /// Index 1 loops while reels spin and index 0 the rest of the time; both arrays stay full of
    /// nulls until StateInit fills them.
    /// </summary>
    AudioSource[] audioBGM = new AudioSource[2];
    AudioClip[] clipBGM = new AudioClip[2];

    public override void OnEnterBankrupt()
    {
        // Only a non-empty bankrupt-offer array replaces the current bets; otherwise SymbolBet is
        // left as it is before the base handling runs.
        if (UserInfoManager.instance.currentBankruptOffer.SymbolBet != null && UserInfoManager.instance.currentBankruptOffer.SymbolBet.Length > 0)
        {
            SetSlotbet(UserInfoManager.instance.currentBankruptOffer.SymbolBet);
            FortuneCashPopupManager.Instance.SetCreditText();
        }
        base.OnEnterBankrupt();
    }

    /// <summary>
    /// Saved form of play settings that adds the per-symbol bet array to the base property; written
    /// by SavePlayProperty.
    /// </summary>
    public class FortuneCashPlayProperty : SlotPlayProperty
    {
        public int[] Symbol;
    }

    protected override void StateInit()
    {
        base.StateInit();
        for (int i = 0; i < clipBGM.Length; i++)
        {
            // Clip i loads the asset whose name ends in i + 1, so slot 0 holds the track started
            // at the end of this method.
            clipBGM[i] = AssetBundleManager.Instance.GetAsset<AudioClip>("slot008", "Sounds/008_BGM_08_" + (i + 1) + ".mp3");
        }
        for (int i = 0; i < audioBGM.Length; i++)
        {
            // Each track gets its own AudioSource component added to this GameObject.
            audioBGM[i] = gameObject.AddComponent<AudioSource>();
            audioBGM[i].clip = clipBGM[i];
        }
        IsMutableBGM = false;
        IsCoinEndOnePlay = false;

        BaseSlotMachine.Instance.reelSoundDelay = ReelStopSoundDelaySeconds;
        FadeBGMdelaytime = 0.7f;
        Sound.PlayBg(audioBGM[0], true);
    }

    protected override IEnumerator OnSpinStartEnter()
    {
        BaseSlotMachine.Instance.startspin = true;
        // Free spins take no coins; the button shows the result's FreeSpin count minus one for the
        // spin now starting.
        if (IsFreeSpinMode)
        {
            BaseJackpotManager.Instance.StopJackpotSymbols();
            BasePrizeManager.Instance.StopPrizeSymbol();

            SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.Instance.SpinResult.FreeSpin - 1);
        }
        else
        {
            StopCoroutine("ShowInactivityWarning");
            HideInactivityWarning();

            // Bankrupt spins skip both the coin deduction and the win-display clear, and the
            // request below sends 1 instead of 0 as its bankrupt flag.
            if (IsBankruptMode == false)
            {
                UserInfoManager.Point.CoinOut(BaseSlotUI<MultipleSlotUI>.Instance.TotalBetting());

                WinCoin.instance.Clear();
            }
        }

        // Must be reset before the request so a true left over from the previous spin cannot end
        // the wait loop below at once.
        isCallback = false;

        BaseSlotUI.Instance.OnSpinStart();

        BaseJackpotManager.Instance.StopJackpotSymbols();
        BaseJackpotManager.Instance.HideJackpotUI();
        BasePrizeManager.Instance.StopPrizeSymbol();

        Profile.instance.UpdatePoint(-1);

        SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);

        DebugUI.Clear();

        OnSpinStart();

        // The callback stores the response, sets the reel stop targets, builds the prize list and
        // jackpot, and only then sets isCallback so the coroutine moves on.
        NetworkManager.instance.Spin<Slot8.SpinResponse>(
            UserInfoManager.instance.CurrentSlotInfo.Uuid,
            SlotBet.instance.Bet,
            IsBankruptMode == false ? 0 : 1,
            SymbolBet,
            spinType,
            (jData) =>
            {
                spinResponse = jData;
                
                BaseSlotMachine.Instance.SetTargetIndxes(spinResponse.ReelStop);
                
                BasePrizeManager.Instance.CreatPrizeList(spinResponse);
                
                BaseJackpotManager.Instance.SetJackpot();

                if(IsFreeSpinMode)
                {
                    AddFreeWins();
                }

                isCallback = true;
                OnSpinRequestCallback();
            },
            debug_StopIndexs
        );

        // Reels start spinning right away, without waiting for the response.
        BaseSlotMachine.Instance.SpinStart();

        yield return null;

        float processTime = 0;

        GameManager.SoundPlay(SOUND_REELSPINSOUND);

        // processTime counts the wait; e.g. a 0.3 s response with spinDuration 1 s waits 0.7 s
        // more before SpinEnd, while a reply slower than spinDuration ends the reels at once.
        while (isCallback == false)
        {
            processTime += Time.deltaTime;

            yield return null;
        }

        if (IsFreeSpinMode == false)
        {
            // The stop button is enabled only outside free spins and only if reels are still
            // running when the response arrives.
            if (BaseSlotMachine.Instance.IsRun == true) SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);

            gameObject.AddTween(new Tween[] {
                new TweenDelay(stopButtonEnableTime - processTime).EndEvent(delegate {
            })});
        }

        if (processTime < spinDuration) yield return new WaitForSeconds(spinDuration - processTime);

        BaseSlotMachine.Instance.SpinEnd();
    }


    /// <summary>
    /// Outside free spins, pauses the current track and loops the reel track; the popup is closed
    /// on every spin.
    /// </summary>
    public override void OnSpinStart()
    {
        if (IsFreeSpinMode == false)
        {
            Sound.PauseBg();

            Sound.PlayBg(audioBGM[1], true);
        }

        FortuneCashPopupManager.Instance.Close();
    }
    public override void OnReelStopAll()
    {
        base.OnReelStopAll();

        Sound.Stop(SOUND_REELSPINSOUND);
        if (IsFreeSpinMode == false)
        {
            // The fade back to the idle track is started only outside free spins.
            StartCoroutine(FadeBGM());
        }
    }
    /// <summary>
    /// After 0.4 s, when not auto-spinning, lowers the volume from 1 by 1/FadeBGMdelaytime per
    /// second (0.7 s as set in StateInit) until it reaches 0, reels restart, a big win begins or
    /// the game leaves the SLOT state; the volume is then reset to 1.
    /// </summary>
    IEnumerator FadeBGM()
    {
        float volume = 1f;
        yield return new WaitForSeconds(0.4f);
        if (BaseSlotUI.Instance.autoSpin == false)
        {
            while (BaseSlotMachine.Instance.IsRun == false && volume > 0 && BasePrizeManager.Instance.IsBigWin() == false && GameManager.instance.CurrentState == GameManager.GameState.SLOT)
            {
                volume -= Time.deltaTime / FadeBGMdelaytime;
                Sound.ChangeVolume(volume);
                yield return null;
            }
            Sound.ChangeVolume(1f);
            // If reels are still idle, the idle track replaces the reel track and fades in, except
            // during a big win, when background music is left paused.
            if (BaseSlotMachine.Instance.IsRun == false)
            {
                Sound.PauseBg();
                Sound.PlayBg(audioBGM[0], true);
                if (BasePrizeManager.Instance.IsBigWin() == false)
                {
                    StartCoroutine(FadeInBGM());
                }
            }
            if (BasePrizeManager.Instance.IsBigWin() == true)
            {
                Sound.PauseBg();
            }
        }
        else
        {
            // Auto spin skips the fade; on a big win the idle track is made current and paused at
            // once.
            if (BasePrizeManager.Instance.IsBigWin() == true)
            {
                Sound.PauseBg();
                Sound.PlayBg(audioBGM[0], true);
                Sound.PauseBg();
            }
      
        }
    }

    /// <summary>
    /// Raises the volume from 0 at the same rate until it reaches Sound.BgVolume or reels start
    /// again, then sets it to 1 wherever the loop stopped.
    /// </summary>
    IEnumerator FadeInBGM()
    {
        float volume = 0f;
        Sound.ChangeVolume(volume);
        while (volume < Sound.BgVolume && BaseSlotMachine.Instance.IsRun == false)
        {
            volume += Time.deltaTime / FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }
        Sound.ChangeVolume(1f);
    }

    /// <summary>
    /// Keeps the caller's array itself, not a copy, and pushes it to the slot UI.
    /// </summary>
    public void SetSlotbet(int[] symbolbet)
    {
        SymbolBet = symbolbet;
        BaseSlotUI<MultipleSlotUI>.Instance.SetSlotbet(SymbolBet);
    }

    protected override IEnumerator HitEventWin()
    {
        BasePrizeManager.Instance.PlayPrizeSymbol();
        GameManager.SoundPlay(SOUND_WIN);

        yield return WaitOrSkip(winPrizeTime);
    }

    public override void SetHitEvent()
    {
        // Queues a prize check with normal coin handling and a big-win check with this class's own
        // big-win coin handling.
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.Instance.IsPrize, HitEventWin, ApplyCoinNormal));
        NormalWinQueue.Add(new QueueEvent(BasePrizeManager.Instance.IsBigWin, HitEventBigWin,ApplyCoinBigWinFortuneCash));
    }
    /// <summary>
    /// Waits the big-win time derived from the total win (less if skipped), stops the big-win
    /// display and coin animation, then pauses lastDelaytime + 1 s if skipped, else 1 s.
    /// </summary>
    protected override IEnumerator HitEventBigWin()
    {
        BasePrizeManager.Instance.PlayPrizeSymbol();

		float bigwintime = GameManager.instance.GetBigWinTime(BaseSlotManager.Instance.SpinResult.TotalWin);

        yield return WaitOrSkip(bigwintime);

        GameManager.instance.StopBigWin(); WinCoin.instance.Stop(); UserInfoManager.Point.ApplyNewCoin(0);
        yield return new WaitForSeconds(bSkipEvent ? WinManager.instance.lastDelaytime + 1 : 1);
    }
    /// <summary>
    /// Shows the big win and, when its time is at least 3 s, enables the stop controls after 0.5 s.
    /// </summary>
    void ApplyCoinBigWinFortuneCash()
    {
        float bigwintime = GameManager.instance.GetBigWinTime(BaseSlotManager.Instance.SpinResult.TotalWin);
        GameManager.instance.ShowBigWin(BaseSlotManager.Instance.SpinResult.TotalWin);
        if (bigwintime >= 3)
        {
            gameObject.AddTween(new Tween[] { new TweenDelay(0.5f).EndEvent(delegate
             {
             SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
             WinManager.instance.StopButton.SetActive(true);
             })});
        }
        // Coin
        UserInfoManager.Point.ApplyNewCoin(Mathf.Max(bigwintime - WinManager.instance.lastDelaytime, 0.5f));
        
        AddCoin(BaseSlotManager.Instance.SpinResult.TotalWin, bigwintime - WinManager.instance.lastDelaytime, false);
    }


    /// <summary>
    /// Saves the bet and the UI's per-symbol bets under a file name keyed by the current slot id.
    /// </summary>
    public override void SavePlayProperty()
    {
        var Property = new FortuneCashPlayProperty();
        Property.Bet = SlotBet.instance.Bet;
        Property.Symbol = BaseSlotUI<MultipleSlotUI>.Instance.SymbolBet;

        FileIO.Serialize("slotdata" + UserInfoManager.instance.CurrentSlotInfo.Id, Property);
    }

    public override void LoadPlayProperty()
    {
        // Integer division: depths 100 and 20 give a bet of 25, and CurrentBettingDepth[1] must
        // not be zero; every entry of the machine's symbolbet is then set to that second depth and
        // the array becomes SymbolBet.
        SlotBet.instance.SetBet((UserInfoManager.instance.CurrentBettingDepth[0] * 5) / UserInfoManager.instance.CurrentBettingDepth[1]);

        for (int i = 0; i < ((FortuneCashSlotMachine)BaseSlotMachine.Instance).symbolbet.Length; i++)
        {
            ((FortuneCashSlotMachine)BaseSlotMachine.Instance).symbolbet[i] = UserInfoManager.instance.CurrentBettingDepth[1];
        }
        SetSlotbet(((FortuneCashSlotMachine)BaseSlotMachine.Instance).symbolbet);
        FortuneCashPopupManager.Instance.InitPopupSymbols();
    }
}
