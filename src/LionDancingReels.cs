using UnityEngine;

/// <summary>
/// A reel of this theme: scatters (200) are its notable symbols, and a trigger cell of the spin
/// puts the trigger over the symbol that stops there.
/// </summary>
public class LionDancingReels : BaseReel
{
    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        return symbol.GetCurrentIndex() == 200;
    }

    /// <summary>
    /// The trigger row of this reel counted from the bottom, 1 to 3, or -1 with none; the last
    /// marked row wins.
    /// </summary>
    public override void MySpecialNumber()
    {
        SpecialSymbol = -1;
        for (int i = 0; i < 3; i++)
        {
            if (LDJackpotTriggerManager.instance.jackpotTrigger[i * Singleton<BaseSlotMachine>.a.reels.Length + reelIndex] == 1)
            {
                SpecialSymbol = i + 1;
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

    /// <summary>
    /// The strip symbol at the position SetOnTrigger kept, past the symbols held on the reel.
    /// </summary>
    public int GetCurrentSymbolIndex(int index)
    {
        return getReelStrip(index + symbols.Length - 1);
    }
}
