using System.Collections;

/// <summary>
/// A reel of this theme: scatters (200) are notable; a reel with wilds this spin rolls wilds (100)
/// in while allowed, and once stopped its symbols marked in the spin's JackpotMark ([row, reel],
/// rows from the top) carry the jackpot overlay.
/// </summary>
public class GoldenFrogReels : BaseReel
{
    public bool CanShowStackReel = false;

    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        return symbol.GetCurrentIndex() == 200;
    }

    /// <summary>
    /// While looping any wild reel rolls wilds; while stopping only a stack wild (2) does.
    /// </summary>
    public override void OnChangeAllSymbols()
    {
        if (ReelDirection == BaseSlotMachine.ReelDirection.Down
            && CanShowStackReel && Singleton<GoldenFrogStackReelManager>.a.WildStackReel[reelIndex] > m_ReelingMode)
        {
            for (int i = symbols.Length - 1; i > 0; i--)
            {
                symbols[i].ChangeSymbolIndex(symbols[i - 1].GetCurrentIndex(), false);
            }
            symbols[0].ChangeSymbolIndex(100, true);
            currentReelStripIndex--;
            return;
        }
        base.OnChangeAllSymbols();
    }

    public override IEnumerator RountineStart()
    {
        for (int i = 0; i < symbols.Length; i++)
        {
            ((GoldenFrogSymbols)symbols[i]).SetIsJackpotSymbol(false);
        }
        return null;
    }

    public override IEnumerator RountineStop()
    {
        int[,] mark = ((GoldenFrogSlotManager)BaseSlotManager.a).SpinResult.JackpotMark;
        if (mark != null)
        {
            for (int row = 0; row < mark.GetLength(0) && row + 1 < symbols.Length - 1; row++)
            {
                if (mark[row, reelIndex] > 0)
                {
                    symbols[row + 1].SetOnTrigger(currentReelStripIndex, reelIndex);
                }
            }
        }
        return null;
    }
}
