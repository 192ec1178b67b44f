/*
 * Reel behaviour for this slot. While spinning downward, it places symbol index 100 at the top
 * instead of the strip symbol when this reel's WildStackReel entry exceeds m_ReelingMode and
 * CanShowStackReel is on. When a reel stops, it scans the visible strip symbols to pick one stop
 * sound and its delay. Symbol 200 counts as notable and is routed to the scatter check.
 */
using UnityEngine;

public class FortuneFullmoonBridgeReels : BaseReel
{
    public bool CanShowStackReel = false;

    public override void OnChangeAllSymbols()
    {
        switch (ReelDirection)
        {
            case BaseSlotMachine.ReelDirection.Down:
                // Shifts every symbol one slot down, copying from the slot above, so only slot 0
                // needs a new symbol.
                for (int index = symbols.Length - 1; index > 0; index--)
                {
                    symbols[index].ChangeSymbolIndex(symbols[index - 1].GetCurrentIndex(), false);
                }

                if (FortuneFullmoonBridgeStackReelManager.instance.WildStackReel[reelIndex] > m_ReelingMode && CanShowStackReel)
                {
                    symbols[0].ChangeSymbolIndex(100, true);
                }
                else
                {
                    symbols[0].ChangeSymbolIndex(getReelStrip(currentReelStripIndex + symbols.Length - 1), true);
                }

                currentReelStripIndex--;
                break;

            case BaseSlotMachine.ReelDirection.Up:
                // Mirror of the Down case: symbols shift one slot up and the last slot takes the
                // strip symbol at the current index.
                for (int index = 0; index < symbols.Length - 1; index++)
                {
                    symbols[index].ChangeSymbolIndex(symbols[index + 1].GetCurrentIndex(), false);
                }
                symbols[symbols.Length - 1].ChangeSymbolIndex(getReelStrip(currentReelStripIndex), true);
                currentReelStripIndex++;
                break;

            default:
                break;
        }
    }

    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() == 200)
            return true;

        return false;
    }

    public override void ScatterSoundCheck(int scattercount)
    {
        if (reelIndex == scattercount)
        {
            if (string.IsNullOrEmpty(reelStopSound) && FortuneFullmoonBridgeStackReelManager.instance.WildStackReel[reelIndex] < 2)
            {
                reelStopSound = BaseSlotManager.instance.SOUND_REELSTOP_SCATTER;
            }

            // Only the local copy changes: a reel whose index equals the count, say 1, passes 3 on
            // to the base check.
            scattercount += 2;
        }

        base.ScatterSoundCheck(scattercount);
    }

    public override void SymbolSoundCheck(int _stopSymbolIndex, int _reelStipsIndex)
    {
        // Picks the full-moon symbol sound for index 201, but only when no other sound is already
        // chosen and this reel's WildStackReel value is under 2.
        if (_stopSymbolIndex == 201 && string.IsNullOrEmpty(reelStopSound) && reelStopSound != BaseSlotManager.instance.SOUND_REELSTOP_SCATTER && FortuneFullmoonBridgeStackReelManager.instance.WildStackReel[reelIndex] < 2)
        {
            reelStopSound = ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).SOUND_FULLMOONSYMBOL;
        }
    }

    public override void ReelStopSoundCheck()
    {
        if (reelStopSound == BaseSlotManager.instance.SOUND_REELSTOP_SCATTER)
        {
            BaseSlotMachine.instance.reelSoundDelay = ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).ScatterSoundDelay;
        }
        else
        {
            BaseSlotMachine.instance.reelSoundDelay = ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.instance).ReelStopSoundDelaySeconds;
        }
    }

    public override void reelStopSoundSet()
    {
        reelStopSound = null;

        // Outside free spins the first visible row is skipped, the same offset the prize bitmaps
        // use in that mode.
        int start = 0;
        if (!BaseSlotManager.instance.IsFreeSpinMode)
        {
            start = 1;
        }

        // Scans the visible window after StopReelIndex. With StopReelIndex 10, hideColNum 1,
        // colsNum 5 and start 1, i takes 12 and 13; Mathf.Repeat wraps any i past the strip end
        // back to its start.
        for (int i = StopReelIndex + BaseSlotMachine.instance.hideColNum + start; i < StopReelIndex + BaseSlotMachine.instance.colsNum - BaseSlotMachine.instance.hideColNum; i++)
        {

            int stopSymbolIndex = reelStips[(int)Mathf.Repeat(i, reelStips.Length)];
            if (stopSymbolIndex < 0)
            {
                JackpotSoundCheck(stopSymbolIndex);
            }
            else if (stopSymbolIndex == 200)
            {
                ScatterSoundCheck(BaseSlotMachine.instance.scattercount);
            }
            else if (stopSymbolIndex >= 100)
            {
                WildSoundCheck(stopSymbolIndex);
            }
            SymbolSoundCheck(stopSymbolIndex, i);

        }
        // Uses the plain stop sound when no check chose one.
        if (string.IsNullOrEmpty(reelStopSound))
        {
            reelStopSound = BaseSlotManager.instance.SOUND_REELSTOP_STOP;
        }

        ReelEndScatterSoundCheck();
        ReelStopSoundCheck();

        BaseSlotMachine.instance.reels[reelIndex].reelStopSound = reelStopSound;
    }
}
