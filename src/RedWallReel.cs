/*
 * Sets reel behaviour for the Red Wall slot: symbol index 200 counts as notable, and prize
 * animations skip rows covered by the free-spin wild layer. Stop sounds switch to scatter or wild
 * sounds, with a different gap for each.
 */
using System.Collections;
using UnityEngine;

public class RedWallReel : BaseReel
{
    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        return symbol.GetCurrentIndex() == 200;
    }

    /// <summary>
    /// True when the symbol has an index-200 entry whose prize object is inactive.
    /// </summary>
    bool CanStopNotable(BaseSymbol symbol)
    {
        for (int i = 0; i < symbol.symbolInfo.Length; i++)
        {
            if (symbol.symbolInfo[i].symbolIndex == 200 && !symbol.symbolInfo[i].prizeSymbol.activeSelf)
            {
                return true;
            }
        }
        


        return false;
    }
    
    /// <summary>
    /// After 1 s, visible notable symbols return to idle unless their prize object is showing.
    /// </summary>
    IEnumerator stopNotable()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 1; i < symbols.Length - 1; i++)
        {
            if (isNotableSymbol(symbols[i]) && CanStopNotable(symbols[i]))
            {
                symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
            }
        }
    }

    public int ReelNumber;

    /// <summary>
    /// Visible rows 1 to Length-2 match targets from index 0. In free spins the layer grid is read
    /// as three rows of five, with row 1 at offset 10, so row 1 of reel 3 reads updateInfo[13]. Any
    /// value other than -1 or 0 overrides Prize with Idle.
    /// </summary>
    public override void PlaySymbols(int[] targets)
    {
        int reelindex = 0;
        for (int i = 1; i < symbols.Length - 1; i++)
        {

            if (targets[reelindex] > 0)
            {
                symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
                
                
            }
        
            if (BaseSlotManager.a.IsFreeSpinMode)
            {
                int prizetypenum = RWWildLayerManager.instance.updateInfo[((2 - (i - 1)) * 5) + reelIndex];
                if (prizetypenum != -1 && prizetypenum != 0)
                {
                    symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
                }
            }
            
            reelindex++;
        }
    }

    /// <summary>
    /// When this reel's index equals the count, the scatter sound replaces an empty or wild stop
    /// sound, and the base check receives the count plus 2.
    /// </summary>
    public override void ScatterSoundCheck(int scattercount)
    {
        if (reelIndex == scattercount)
        {
            if (reelStopSound == BaseSlotManager.a.SOUND_REELSTOP_WILD || string.IsNullOrEmpty(reelStopSound))
                reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_SCATTER;

            scattercount += 2;
        }
        base.ScatterSoundCheck(scattercount);
    }

    /// <summary>
    /// Acts only in free spins, for symbols 100 and 101, and only when no stop sound is set yet.
    /// </summary>
    public override void WildSoundCheck(int symbolIndex)
    {
        if (BaseSlotManager.a.IsFreeSpinMode)
        {
            if (symbolIndex == 100 || symbolIndex == 101)
            {
                if (string.IsNullOrEmpty(reelStopSound))
                {
                    reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_WILD;
                }
            }
        }
        
    }

    /// <summary>
    /// In free spins a wild stop sound gets a 0.2 s gap and any other sound 0.3 s; outside free
    /// spins nothing changes here.
    /// </summary>
    public override void ReelStopSoundCheck()
    {

        if (BaseSlotManager.a.IsFreeSpinMode)
        {
            if (reelStopSound == BaseSlotManager.a.SOUND_REELSTOP_WILD)
            {
                BaseSlotMachine.a.reelSoundDelay = 0.2f;
            }
            else
            {
                BaseSlotMachine.a.reelSoundDelay = 0.3f;
            }
        }
    }
}
