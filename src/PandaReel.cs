/*
 * Reel specialization for this machine. Symbol index 200 counts as notable. The speed-reel
 * backdrop is a single object owned by the slot machine, and only reel 4 hides it. Stop sounds are
 * adjusted for scatter counting and for reels marked in the extra bitmap.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using LitJson;

using TMPro;

public class PandaReel : BaseReel
{
    public int ReelNumber;

    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        // Index 200 is the same value the slot machine's HasNotableSymbol checks for.
        if (symbol.GetCurrentIndex() == 200)
        {
            return true;
        }

        return false;
    }

    bool CanStopNotable(BaseSymbol symbol)
    {        
        // Returns true when some frame entry for symbol 200 has its prize object inactive.
        for (int i=0; i< symbol.symbolInfo.Length; ++i)
        {            
            if(symbol.symbolInfo[i].symbolIndex == 200)
            {               
                if (symbol.symbolInfo[i].prizeSymbol.activeSelf == false)
                {
                    return true;
                }
            }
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
        // Only the interior slots, 1 to Length−2, are examined, after a one-second wait.
        for (int i = 1; i < symbols.Length-1; ++i)
        {
            if (isNotableSymbol(symbols[i]) && CanStopNotable(symbols[i]))
            {
                symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
            }
        }
    }

    public override void ShowSpeedReelBG()
    {
        ((PandaSlotMachine)BaseSlotMachine.instance).speedReelBG4.SetActive(true);
        GameManager.SoundPlay(speedReelSound);
    }

    public override void HideSpeedReelBG()
    {
        // Any reel can turn the shared backdrop on, but only reel 4 turns it off and stops the
        // sound.
        if (reelIndex == 4 && ((PandaSlotMachine)BaseSlotMachine.instance).speedReelBG4.activeSelf)
        {
            ((PandaSlotMachine)BaseSlotMachine.instance).speedReelBG4.SetActive(false);
            Sound.Stop(speedReelSound);
        }
        
    }

    public override void ScatterSoundCheck(int scattercount)
    {
        // When this reel's index equals the count, an empty stop sound is filled with the scatter
        // stop sound, and the count passed to the base is raised by 2. For example, reelIndex 2
        // with a count of 2 hands 4 to the base.
        if (reelIndex == scattercount)
        {
            if (string.IsNullOrEmpty(reelStopSound))
            {
                reelStopSound = BaseSlotManager.instance.SOUND_REELSTOP_SCATTER;
            }
            scattercount += 2;
        }

        base.ScatterSoundCheck(scattercount);
    }

    public override void ReelStopSoundCheck()
    {
        // Reels flagged 1 in the extra bitmap lose their stop sound.
        if (PandaExtraManager.instance.extraBitmap[reelIndex] == 1)
        {
            reelStopSound = null;
        }
    }
}
