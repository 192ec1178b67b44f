/*
 * Reel variant for this machine that treats symbol index 200 as its notable symbol. It shows and
 * hides the speed-reel background only when that object exists, and adjusts the reel-stop sound
 * while scatters are being counted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonkeyKingReel : BaseReel
{
    public int ReelNumber;

    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() == 200)
            return true;

        return false;
    }
    bool CanStopNotable(BaseSymbol symbol)
    {
        for (int i = 0; i < symbol.symbolInfo.Length; i++)
        {
            // A symbol counts only when one of its symbolInfo entries has index 200 and that
            // entry's prizeSymbol is not active.
            if (symbol.symbolInfo[i].symbolIndex == 200 && !symbol.symbolInfo[i].prizeSymbol.activeSelf)
                return true;
        }

        return false;
    }

    public override void PlayNotableSymbol()
    {
        base.PlayNotableSymbol();
    }

    IEnumerator stopNotable()
    {
        yield return new WaitForSeconds(1.0f);
        // Skips the first and last entries of symbols and returns the rest to Idle one second
        // after this starts.
        for (int i = 1; i < symbols.Length - 1; ++i)
        {
            if (isNotableSymbol(symbols[i]) && CanStopNotable(symbols[i]))
                symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
        }
    }

    public override void ShowSpeedReelBG()
    {
        if (speedReelBG != null)
            speedReelBG.SetActive(true);
    }

    public override void HideSpeedReelBG()
    {
        if (speedReelBG != null && speedReelBG.activeSelf)
            speedReelBG.SetActive(false);
    }

    public override void ScatterSoundCheck(int scattercount)
    {
        // Applies when this reel's reelIndex is one above the scatter count so far, for example
        // reelIndex 3 with a count of 2. An empty stop sound or the wild stop sound is then
        // swapped for the scatter sound, and the count passed to the base class goes up by one.
        if ((reelIndex - 1) == scattercount)
        {
            if (reelStopSound == BaseSlotManager.instance.SOUND_REELSTOP_WILD || string.IsNullOrEmpty(reelStopSound))
                reelStopSound = BaseSlotManager.instance.SOUND_REELSTOP_SCATTER;
            ++scattercount;
        }
        base.ScatterSoundCheck(scattercount);
    }

}
