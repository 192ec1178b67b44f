/*
 * Reel behaviour for this slot. Symbols with index 200 or above count as both scatter and notable,
 * and the reel can start or stop the reset-notable animation on them and can mark goddess symbols
 * as prizes. It also picks the scatter stop sound and sets the shared reel sound delay that the
 * slot machine uses between stops.
 */
using UnityEngine;

public class BeautifulGoddessReelsFast : BaseReel {

    public override bool isScatterSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() >= 200)
            return true;

        return false;
    }

    public void PlayResetNotableSymbol()
    {
        // Starts at 1 and stops before the last slot, so the first and last symbols of the strip
        // are left out.
        for (int i = 1; i < symbols.Length - 1; i++)
        {
            if ((isNotableSymbol(symbols[i])))
            {
                ((BeautifulGoddessSymbol)symbols[i]).PlayResetNotable();
            }
        }
    }

    public void StopResetNotableSymbol()
    {
        for (int i = 1; i < symbols.Length - 1; i++)
        {
            if ((isNotableSymbol(symbols[i])))
            {
                ((BeautifulGoddessSymbol)symbols[i]).StopResetNotable();
            }
        }
    }

    public void PlayGoddessSymbols(int[] targets)
    {
        int val = 0;

        for (int i = 1; i < symbols.Length - 1; i++)
        {
            // targets is offset by one from symbols: targets[0] goes with symbols[1], because the
            // first strip symbol is skipped.
            if (targets[val] > 0)
            {
                if (symbols[i].GetCurrentIndex() == 15)
                {
                    symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
                }
            }
            val++;
        }

    }

    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() >= 200)
            return true;

        return false;
    }

    public override void HideSpeedReelBG()
    {
        base.HideSpeedReelBG();
    }

    public override void ScatterSoundCheck(int scattercount)
    {
        // The scatter stop sound is chosen only while reelIndex minus the scatters so far is below
        // 3; for example, reel 3 with one scatter gives 2. In that case the count passed on to the
        // base is one higher.
        if ((reelIndex - scattercount) < 3)
        {
            if (string.IsNullOrEmpty(reelStopSound))
                reelStopSound = BaseSlotManager.instance.SOUND_REELSTOP_SCATTER;
            scattercount++;
        }
        base.ScatterSoundCheck(scattercount);
    }

    public override void ReelStopSoundCheck()
    {
        Singleton<BaseSlotMachine>.instance.reelSoundDelay = ((BeautifulGoddessSlotManager)BaseSlotManager.instance).ReelStopSoundDelaySeconds;
        // The scatter delay replaces the normal delay only when this reel's stop sound is the
        // scatter sound.
        if (reelStopSound == BaseSlotManager.instance.SOUND_REELSTOP_SCATTER)
            Singleton<BaseSlotMachine>.instance.reelSoundDelay = ((BeautifulGoddessSlotManager)BaseSlotManager.instance).scattersounddelay;
    }
}
