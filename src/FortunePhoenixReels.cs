/*
 * A reel that spins by moving its own transform along ease curves, rolls symbol indexes through
 * its strip each time it passes one interval, and settles on StopReelIndex. ReelSpin drives the
 * whole cycle: start ease, a constant-speed loop until bStopping is set, then an end ease, after
 * which it reports the stop to the slot manager. It also picks this reel's jackpot row from the
 * spin result and chooses its stop sound and delay. Most decisions read state from the shared
 * BaseSlotManager.a and Singleton<BaseSlotMachine>.a instances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortunePhoenixReels : BaseReel
{
    public SpriteRenderer RespinReelBG;

    /// <summary>
    /// Filled by MySpecialNumber and passed to the top symbol in ChangeSpecialSymbols.
    /// </summary>
    int JackpotType;
    /// <summary>
    /// Detaching the speed background from the reel keeps it in place while the reel transform is
    /// moved during a spin.
    /// </summary>
    public override void SetSpeedReelFree()
    {
        if (speedReelBG != null)
        {
            speedReelBG.transform.SetParent(null);
        }
    }
    public void SetRespinReel()
    {
        RespinReelBG.gameObject.SetActive(true);
        RespinReelBG.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        // Each later reel sorts further back: reel 0 gets -1, reel 14 gets -15.
        RespinReelBG.sortingOrder = -reelIndex - 1;
    }

    public void ExpSymbols()
    {
        // Only the inner symbols are touched; the first and last entries are skipped, and only
        // index 1 gets DoExp(true).
        for(int i = 1; i < symbols.Length - 1; i++)
        {
            if (i == 1)
            {
                ((FortunePhoenixSymbols)symbols[i]).DoExp(true);
            }
            else
            {
                ((FortunePhoenixSymbols)symbols[i]).DoExp(false);
            }
        }
    }


    /// <summary>
    /// After the end ease, IsStopped is set and OnReelDown is reported before the stop routine
    /// runs.
    /// </summary>
    public override IEnumerator ReelSpin()
    {
        yield return RountineStart();
        // The start ease covers one full strip height, e.g. heightInterval 2 with 5 symbols gives
        // 10 units.
        foreach (float ratio in GetStartEaseValue(heightInterval * symbols.Length))
        {
            yield return null;
            ReelTranslate(ratio, false);
        }

        // Set before the loop so OnChangeAllSymbols marks symbols shifted in from here on as Unuse
        // in the Down direction.
        m_ReelingMode = (int)ReelMove.READYTOSTOP;
        yield return RountineSpin();

        // bStopping is polled once per frame; until then the reel moves loopSpeed units per
        // second.
        while (true)
        {
            if (bStopping) break;
            ReelTranslate(loopSpeed * Time.deltaTime, false);
            yield return null;
        }


        yield return RountineStopping();

        m_ReelingMode = (int)ReelMove.STOPPING;

        StartCoroutine(sounddelay());
        stopCount = 0;
        HideSpeedReelBG();

        float currentStopOffset = 0;
        if (reelDirection == BaseSlotMachine.ReelDirection.Down)
        {
            // Remaining travel is the current displacement plus one full strip height, e.g. Down
            // with displacement -0.5, interval 2, 5 symbols gives 9.5.
            currentStopOffset = transform.localPosition.y - originalPos.y + heightInterval * symbols.Length;
        }
        else
        {
            currentStopOffset = originalPos.y - transform.localPosition.y + heightInterval * symbols.Length;
        }
        // Switching the strip position before the end ease makes the symbols fed in during the
        // final travel come from the stop position.
        currentReelStripIndex = StopReelIndex;

        foreach (float ratio in GetEndEaseValue(currentStopOffset))
        {
            yield return null;
            ReelTranslate(ratio, true);
        }
        // One extra frame passes after the ease before the reel counts as stopped.
        yield return null;

        IsStopped = true;


        BaseSlotManager.a.OnReelDown(reelIndex);

        yield return RountineStop();

        // Only the reel with the highest index in the machine's current reels array raises
        // OnReelStopAll.
        if (reelIndex >= Singleton<BaseSlotMachine>.a.reels.Length - 1)
        {
            BaseSlotManager.a.OnReelStopAll();
        }
    }

    /// <summary>
    /// True once the reel has moved half an interval past its origin in its direction; with
    /// interval 2 a Down reel crosses at displacement -1.
    /// </summary>
    protected override bool OverLine()
    {
        bool result = false;
        switch (reelDirection)
        {
            case BaseSlotMachine.ReelDirection.Down:
                result = transform.localPosition.y - originalPos.y <= -heightInterval / 2;
                break;
            case BaseSlotMachine.ReelDirection.Up:
                result = transform.localPosition.y - originalPos.y >= heightInterval / 2;
                break;
        }
        return result;
    }

    public void PlayRespinSymbols(int line)
    {
        if (isRespinSymbol(symbols[line]))
        {
            symbols[line].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
        }
    }
    public void StopRespinSymbols(int line)
    {
        if (isRespinSymbol(symbols[line]))
        {
            symbols[line].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
        }
    }
    public bool isRespinSymbol(BaseSymbol symbol)
    {
        // Any index of 201 or more counts as a respin symbol here.
        if (symbol.GetCurrentIndex() >= 201)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// For Down, indexes are copied from the bottom upward so each slot reads its upper neighbour
    /// before that neighbour changes; the top slot then takes strip entry currentReelStripIndex +
    /// Length - 1, e.g. 14 for index 10 and 5 symbols, and the index drops to 9.
    /// </summary>
    public override void OnChangeAllSymbols()
    {
        switch (reelDirection)
        {
            case BaseSlotMachine.ReelDirection.Down:
                for (int i = symbols.Length - 1; i > 0; i--)
                {
                    symbols[i].ChangeSymbolIndex(symbols[i - 1].GetCurrentIndex());
                    if (m_ReelingMode == (int)ReelMove.READYTOSTOP)
                    {
                        symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Unuse);
                    }
                }
                symbols[0].ChangeSymbolIndex(getReelStrip(currentReelStripIndex + symbols.Length - 1), true);
                if (m_ReelingMode == (int)ReelMove.READYTOSTOP)
                {
                    symbols[0].ChangeSymbolAction(BaseSymbol.Symbol_Action.Unuse);
                }
                currentReelStripIndex--;
                break;
            // For Up the copy runs top to bottom, the last slot takes the entry at
            // currentReelStripIndex, and the index rises.
            case BaseSlotMachine.ReelDirection.Up:
                for (int i = 0; i < symbols.Length - 1; i++)
                {
                    symbols[i].ChangeSymbolIndex(symbols[i + 1].GetCurrentIndex());
                }
                symbols[symbols.Length - 1].ChangeSymbolIndex(getReelStrip(currentReelStripIndex), true);
                currentReelStripIndex++;
                break;
        }

    }


    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        // This check includes 200, while the respin checks start above it.
        if (symbol.GetCurrentIndex() >= 200)
        {
            return true;
        }
        return false;
    }
    public bool IsRespinSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() > 200)
        {
            return true;
        }
        return false;
    }
    public void PlayNotableSymbolRespin()
    {
        // Inner symbols only; the first and last entries are skipped.
        for (int i = 1; i < symbols.Length - 1; i++)
        {
            if (IsRespinSymbol(symbols[i]))
            {
                symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Notable);
            }
        }
    }

    /// <summary>
    /// Outside respin mode only reel 0 clears the wild ratios on every reel, once per spin.
    /// Returning null makes the caller's yield wait one frame.
    /// </summary>
    public override IEnumerator RountineSpin()
    {
        if (!((FortunePhoenixSlotManager)BaseSlotManager.a).isRespinMode)
        {
            if (reelIndex == 0)
            {
                ((FortunePhoenixSlotMachine)Singleton<BaseSlotMachine>.a).ResetWildRatio();
            }
        }

        return null;
    }

    /// <summary>
    /// Rows 2, 1, 0 of this reel's column are checked in that order and the last positive one wins:
    /// with row 2 = 7 and row 0 = 5 the result is SpecialSymbol 3, JackpotType 5. With no positive
    /// row, SpecialSymbol stays -1.
    /// </summary>
    public override void MySpecialNumber()
    {
        JackpotType = 0;
        SpecialSymbol = -1;
        for (int i = 0; i < 3; i++)
        {
            if (((FortunePhoenixSlotManager)BaseSlotManager.a).SpinResult.Normal_JackpotType[2-i, reelIndex]> 0)
            {
                SpecialSymbol = i + 1;
                JackpotType = ((FortunePhoenixSlotManager)BaseSlotManager.a).SpinResult.Normal_JackpotType[2-i, reelIndex];
            }
        }
    }
    protected override void ChangeSpecialSymbols(int count)
    {
        // A match passes the current strip position, reel and jackpot value to the top symbol.
        if (count == SpecialSymbol)
        {
            ((FortunePhoenixSymbols)symbols[0]).SetOnTrigger(currentReelStripIndex, reelIndex, JackpotType);
        }
    }

    public override void ScatterSoundCheck(int scattercount)
    {
        // The scatter sound is only set if no stop sound is chosen yet, and the base check then
        // receives scattercount + 2.
        if (reelIndex == scattercount)
        {
            if (string.IsNullOrEmpty(reelStopSound))
            {
                reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_SCATTER;
            }
            scattercount += 2;
        }

        base.ScatterSoundCheck(scattercount);
    }

    public override void SymbolSoundCheck(int _stopSymbolIndex, int _reelStipsIndex)
    {
        // Only symbol indexes above 200 can set the respin stop sound.
        if (_stopSymbolIndex > 200)
        {
            // The row is _reelStipsIndex - StopReelIndex - 1, e.g. strip index 12 with stop index
            // 10 gives row 1; a sound is allowed while reelIndex minus that row's count is below
            // 3, and the count then rises.
            if (string.IsNullOrEmpty(reelStopSound)
                && reelStopSound != BaseSlotManager.a.SOUND_REELSTOP_SCATTER
                && !((FortunePhoenixSlotManager)BaseSlotManager.a).isRespinMode
                && reelIndex - ((FortunePhoenixSlotMachine)Singleton<BaseSlotMachine>.a).respincount[(_reelStipsIndex - StopReelIndex) - 1] < 3
                )
            {
                reelStopSound = ((FortunePhoenixSlotManager)BaseSlotManager.a).SOUND_RESPINSYMBOL_NOMAL;
                ((FortunePhoenixSlotMachine)Singleton<BaseSlotMachine>.a).respincount[(_reelStipsIndex - StopReelIndex) - 1]++;
            }
        }
    }
    public override void ReelStopSoundCheck()
    {
        // In respin mode reels 0 to 4 take their sound from IsNewLockRespinReelSound (2 silent, 1
        // respin sound, other values the plain stop sound) and higher reels are silent.
        if (((FortunePhoenixSlotManager)BaseSlotManager.a).isRespinMode)
        {
            if (reelIndex < 5)
            {
                if (((FortunePhoenixSlotManager)BaseSlotManager.a).IsNewLockRespinReelSound(reelIndex) == 2)
                {
                    reelStopSound = null;
                }
                else if (((FortunePhoenixSlotManager)BaseSlotManager.a).IsNewLockRespinReelSound(reelIndex) == 1)
                {
                    reelStopSound = ((FortunePhoenixSlotManager)BaseSlotManager.a).SOUND_RESPINSYMBOL_RESPINMODE;
                }
                else
                {
                    reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_STOP;
                }
            }
            else
            {
                reelStopSound = null;
            }
        }
        else
        {
            // Outside respin mode, reel 4 drops the respin-symbol sound.
            if(reelStopSound == ((FortunePhoenixSlotManager)BaseSlotManager.a).SOUND_RESPINSYMBOL_NOMAL && reelIndex == 4)
            {
                reelStopSound = null;
            }
        }
        // The default delay is set first and replaced when the chosen sound is the scatter or
        // respin-symbol sound.
        Singleton<BaseSlotMachine>.a.reelSoundDelay = ((FortunePhoenixSlotManager)BaseSlotManager.a).ReelStopSoundDelaySeconds;
        if (reelStopSound == BaseSlotManager.a.SOUND_REELSTOP_SCATTER)
        {
            Singleton<BaseSlotMachine>.a.reelSoundDelay = ((FortunePhoenixSlotManager)BaseSlotManager.a).scattersounddelay;
        }
        else if(reelStopSound == ((FortunePhoenixSlotManager)BaseSlotManager.a).SOUND_RESPINSYMBOL_NOMAL)
        {
            Singleton<BaseSlotMachine>.a.reelSoundDelay = ((FortunePhoenixSlotManager)BaseSlotManager.a).respinsounddelay;
        }
    }
}
