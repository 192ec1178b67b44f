/*
 * Chooses the stop sound for each reel: the scatter sound during free spins or on the reel that
 * matches the scatter count, numbered jackpot sounds, and no sound on the last reel when no
 * scatter feature triggers.
 */
using UnityEngine;

public class FortuneIngotsReel : BaseReel
{
    public override void ScatterSoundCheck(int scattercount)
    {
        if (BaseSlotManager.instance.IsFreeSpinMode)
        {
            if (reelStopSound == BaseSlotManager.instance.SOUND_REELSTOP_WILD || string.IsNullOrEmpty(reelStopSound))
            {
                reelStopSound = BaseSlotManager.instance.SOUND_REELSTOP_SCATTER;
            }
        }
        else
        {
            // Outside free spins, only the reel whose index equals scattercount takes the scatter
            // sound. The base check then gets scattercount + 2; for example, reel 0 passes 2.
            if (reelIndex == scattercount)
            {
                if (reelStopSound == BaseSlotManager.instance.SOUND_REELSTOP_WILD || string.IsNullOrEmpty(reelStopSound))
                {
                    reelStopSound = BaseSlotManager.instance.SOUND_REELSTOP_SCATTER;
                }
                scattercount += 2;
            }
        }

        base.ScatterSoundCheck(scattercount);
    }

    public override void ReelStopSoundCheck()
    {
        if (reelStopSound == BaseSlotManager.instance.SOUND_REELSTOP_JACKPOT)
        {
            // Adds the 1-based reel index to the name, so reel 2 plays the jackpot sound name
            // followed by "3".
            reelStopSound += (reelIndex + 1);
        }
    }

    public override void ReelEndScatterSoundCheck()
    {
        // The scatter sound on the last reel is cleared only when neither scatter sound nor
        // free-spin mode is active.
        if (!BaseSlotManager.instance.IsScatterSound && !BaseSlotManager.instance.IsFreeSpinMode && reelIndex == BaseSlotMachine.instance.reels.Length - 1 && reelStopSound == BaseSlotManager.instance.SOUND_REELSTOP_SCATTER)
        {
            reelStopSound = null;
        }
    }
}
