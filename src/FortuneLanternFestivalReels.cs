/*
 * Reel behaviour for this game. It fills the display with fixed symbols, finds the row this reel's
 * trigger cell sits in, and chooses the stop sound from scatter and trigger state. In free spins
 * it also idles any prize symbols that the overlay grid covers. Index 0 of symbols is not a
 * visible row, so the loops here work from index 1 on, and the visible rows stop one short of the
 * end.
 */
using UnityEngine;

public class FortuneLanternFestivalReels : BaseReel
{
    public void ReelInitDisplaySymbolsBonus(int[] values)
    {
        int j = 0;
        // The values are cycled from symbols[1] on: with 6 symbols and 4 values, symbols 1 to 5
        // get values 0, 1, 2, 3 and then value 0 again.
        for (int i = 1; i < symbols.Length; i++, j++)
        {
            if (j >= values.Length)
            {
                j = 0;
            }
            symbols[i].ChangeSymbolIndex(values[j], false);
        }
    }
    /// <summary>
    /// SpecialSymbol becomes y + 1 for the last of the four rows whose trigger cell is exactly 1 in
    /// this reel's column, or -1 if there is no such cell or no trigger.
    /// </summary>
    public override void MySpecialNumber()
    {
        SpecialSymbol = -1;

        if(((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SpinResult.trigger == null)
        {
            return;
        }

        for (int y=0;y< 4; y++)
        {
            if (((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SpinResult.trigger.Map[y, reelIndex] == 1)
            {
                SpecialSymbol = y+1;
            }
        }
    }

    protected override void ChangeSpecialSymbols(int count)
    {
        if (count == SpecialSymbol)
        {
            symbols[0].SetOnTrigger(currentReelStripIndex, reelIndex);
        }
    }

    public int GetCurrentSymbolIndex(int index)
    {
        // Offsets the index by the symbol count less one before reading the reel strip.
        return getReelStrip(index + symbols.Length - 1);
    }

    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        if(symbol.GetCurrentIndex() == 200)
        {
            return true;
        }
        return false;
    }

    public override void PlayUnuseSymbol()
    {
        for (int i = 1; i < symbols.Length - 1; i++)
        {
            if (isUnuseSymbol(symbols[i]))
            {
                ((FortuneLanternFestivalSymbols)symbols[i]).TriggerAction();
            }
        }
    }

    public override bool isUnuseSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() == 15)
        {
            return true;
        }
        return false;
    }

    public override void PlaySymbols(int[] targets)
    {
        int j = 0;
        // targets is indexed by visible row from 0, one behind i.
        for (int i = 1; i < symbols.Length - 1; i++)
        {
            if (targets[j] > 0)
            {
                symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);                              
            }

            if (BaseSlotManager.instance.IsFreeSpinMode)
            {
                // Same row flip as the jackpot trigger: i=1 reads overlay row 3 and i=4 reads row
                // 0. Because this runs after the prize step, a covered cell ends up in the Idle
                // state even when targets asked for Prize.
                int isOverlaySymbol = BaseSlotManager.instance.SpinResult.Overlay[3- (i - 1), reelIndex];
                if( isOverlaySymbol != -1 && isOverlaySymbol != 0)
                {
                    symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
                }
            }
            j++;            
        }
    }

    public void PlayScatterDragon()
    {
        for (int i = 1; i < symbols.Length - 1; i++)
        {
            if (isScatterSymbol(symbols[i]))
            {
                ((FortuneLanternFestivalSymbols)symbols[i]).PlayScatterDragon();
            }
        }
    }

    public override void ScatterSoundCheck(int scattercount)
    {
        // For example, reelIndex 2 with a scattercount of 0 passes, since 2 - 0 < 3. A stop sound
        // that is already set is kept, and the count is raised by one before it goes to the base
        // check.
        if (reelIndex - scattercount < 3)
        {
            if (string.IsNullOrEmpty(reelStopSound))
            {
                reelStopSound = BaseSlotManager.instance.SOUND_REELSTOP_SCATTER;
            }
            scattercount++;
        }
        base.ScatterSoundCheck(scattercount);
    }

    public override void ReelStopSoundCheck()
    {
        // The trigger stop sound is used only when this column has a non-zero trigger cell and the
        // scatter sound was not already chosen, so scatter takes priority.
        if(Singleton<FortuneLanternFestivalJackpotTrigger>.instance.isReelExist(reelIndex) > 0 && reelStopSound != BaseSlotManager.instance.SOUND_REELSTOP_SCATTER)
        {
            reelStopSound = ((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SOUND_REELSTOP_TRIGGER;
        }
    }
}
