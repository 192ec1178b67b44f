/*
 * Reel rules for this game: index 200 counts as the notable symbol, and the stop sound and its
 * delay switch to the scatter versions when the scatter count matches this reel.
 */
using UnityEngine;

public class GreatFortunePondReels : BaseReel
{
    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() == 200)
        {
            return true;
        }

        return false;
    }

    public override void ScatterSoundCheck(int scattercount)
    {
        // When the scatters counted so far equal reelIndex - 1 (for example, reelIndex 3 with 2
        // scatters), this reel gets the scatter stop sound if it has none, and the count passed on
        // goes up by one.
        if (reelIndex-1==scattercount)
        {
            if (string.IsNullOrEmpty(reelStopSound))
            {
                reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_SCATTER;
            }
            scattercount++;
        }
        base.ScatterSoundCheck(scattercount);
    }
    public override void ReelStopSoundCheck()
    {
        // Uses the regular delay, replaced by scattersounddelay when this reel's stop sound is the
        // scatter sound.
        Singleton<BaseSlotMachine>.a.reelSoundDelay = ((GreatFortunePondSlotManager)BaseSlotManager.a).ReelStopSoundDelaySeconds;
        if (reelStopSound == BaseSlotManager.a.SOUND_REELSTOP_SCATTER)
        {
            Singleton<BaseSlotMachine>.a.reelSoundDelay = ((GreatFortunePondSlotManager)BaseSlotManager.a).scattersounddelay;
        }
    }
}
