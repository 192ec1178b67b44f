/*
 * Golden tree reel built on the base reel. It treats symbol 15 as an unuse symbol and 200 as
 * notable. On each step it shifts symbol indices one slot and feeds in the next strip symbol. In
 * free spins it can feed wild index 100 or 101 when the freespin manager's BonusWildArray for this
 * reel exceeds the reeling mode. MySpecialNumber reads this reel's column of the trigger bitmap to
 * choose which count gets SetOnTrigger. The sound checks choose the stop sound: scatter replaces a
 * wild or empty sound, and the coin trigger sound never replaces scatter.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GoldenTreeReel : BaseReel
{
    [SerializeField] GameObject StackReel;

    public override void SetSpeedReelFree()
    {
        base.SetSpeedReelFree();
        // SetParent(null) keeps the world position, so the stack reel stays where it was but no
        // longer follows the reel.
        StackReel.transform.SetParent(null);
    }
    public override bool isUnuseSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() == 15)
        {
            return true;
        }
        return false;
    }
    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() == 200)
        {
            return true;
        }
        return false;
    }

    protected override void ChangeSpecialSymbols(int count)
    {
        // SpecialSymbol is -1 or 1 to 3 from MySpecialNumber, so a count of -1 or 0 never matches
        // a real trigger.
        if (count == SpecialSymbol)
        {
            symbols[0].SetOnTrigger(currentReelStripIndex, reelIndex);
        }
    }

    public int GetCurrentSymbolIndex(int index)
    {
        // Uses the same offset, symbols.Length - 1, that OnChangeAllSymbols uses for the symbol
        // entering at the top.
        return getReelStrip(index + symbols.Length - 1);
    }

    public override void MySpecialNumber()
    {
        SpecialSymbol = -1;
        // The last bitmap row equal to exactly 1 wins. Rows 0 and 2 set give 3, and no row gives
        // -1.
        for (int i = 0; i < 3; i++)
        {
            if (Singleton<GoldenTreeJackpotTrigger>.Instance.TriggerBitmap[i, reelIndex] == 1)
            {
                SpecialSymbol = i + 1;
            }
        }
    }

    public override void OnChangeAllSymbols()
    {
        switch (ReelDirection)
        {
            case BaseSlotMachine.ReelDirection.Down:
                // Copying from the bottom up moves each symbol down one slot before its source is
                // overwritten; the new symbol enters at slot 0.
                for (int i = symbols.Length - 1; i > 0; i--)
                {
                    symbols[i].ChangeSymbolIndex(symbols[i - 1].GetCurrentIndex(), false);
                }
                // For example, BonusWildArray 2 with mode 0 feeds 101, mode 1 feeds 100, and an
                // array value of 1 with mode 1 falls back to the strip.
                if (Singleton<GoldenTreeFreespinManager>.Instance.BonusWildArray[reelIndex] > m_ReelingMode)
                {
                    int ChangeIndex = 100;
                    if(m_ReelingMode < 1)
                    {
                        ChangeIndex = 101;
                    }
                    symbols[0].ChangeSymbolIndex(ChangeIndex, true);
                }
                else
                {
                    symbols[0].ChangeSymbolIndex(getReelStrip(currentReelStripIndex + symbols.Length - 1), true);
                }
                currentReelStripIndex--;
                break;
            case BaseSlotMachine.ReelDirection.Up:
                // Mirror of the down case: copies top-down and feeds the last slot from the
                // current strip index.
                for (int i = 0; i < symbols.Length - 1; i++)
                {
                    symbols[i].ChangeSymbolIndex(symbols[i + 1].GetCurrentIndex(), false);
                }
                symbols[symbols.Length - 1].ChangeSymbolIndex(getReelStrip(currentReelStripIndex), true);
                currentReelStripIndex++;
                break;
            default:
                break;
        }
    }
    public void ShowStackReel(bool show)
    {
    }

    public override IEnumerator RountineStart()
    {
        return null;
    }
    public override IEnumerator RountineStopping()
    {
        ShowStackReel(false);
        return null;
    }

    public override void PlayUnuseSymbol()
    {
        // Skips the first and last slots, and only index 15 symbols get TriggerAction.
        for (int i = 1; i < symbols.Length - 1; i++)
        {
            if (isUnuseSymbol(symbols[i]))
            {
                ((GoldenTreeSymbol)symbols[i]).TriggerAction();
            }
        }
    }

    public override void ScatterSoundCheck(int scattercount)
    {
        // For example, reel 3 with one scatter so far gives 2, which is under 3. Reel 4 with none
        // gives 4, so it is skipped.
        if(reelIndex - scattercount < 3)
        {
            if(reelStopSound == BaseSlotManager.Instance.SOUND_REELSTOP_WILD || string.IsNullOrEmpty(reelStopSound))
            {
                reelStopSound = BaseSlotManager.Instance.SOUND_REELSTOP_SCATTER;
            }
            scattercount++;
        }
        base.ScatterSoundCheck(scattercount);
    }
    public override void WildSoundCheck(int symbolIndex)
    {
        // Sets the wild sound only in free spins and only if no stop sound is chosen yet.
        if(BaseSlotManager.Instance.IsFreeSpinMode && symbolIndex == 100 && string.IsNullOrEmpty(reelStopSound))
        {
            reelStopSound = BaseSlotManager.Instance.SOUND_REELSTOP_WILD;
        }
    }
    public override void ReelStopSoundCheck()
    {
        // The default delay is set first; a coin trigger on this reel then overrides both the
        // sound and the delay.
        Singleton<BaseSlotMachine>.Instance.reelSoundDelay = BaseSlotManager.Instance.ReelStopSoundDelaySeconds;
        //jackpot trigger coin sound
        if(Singleton<GoldenTreeJackpotTrigger>.Instance.isExist() > 0)
        {
            for(int i = 0; i < Singleton<GoldenTreeJackpotTrigger>.Instance.TriggerBitmap.GetLength(0); i++)
            {
                if(Singleton<GoldenTreeJackpotTrigger>.Instance.TriggerBitmap[i, reelIndex] != 0 && reelStopSound != BaseSlotManager.Instance.SOUND_REELSTOP_SCATTER)
                {
                    reelStopSound = ((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_COIN_TRIGGER;
                    Singleton<BaseSlotMachine>.Instance.reelSoundDelay = ((GoldenTreeSlotManager)BaseSlotManager.Instance).CoinTriggerSoundDelay;
                }
            }
        }
    }
}
