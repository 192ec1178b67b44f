using UnityEngine;

/// <summary>
/// Slot UI of machines bet per symbol: SymbolBet holds the units bet on each symbol, and the total
/// bet is the bet per unit times all units.
/// </summary>
public class MultipleSlotUI : BaseSlotUI<MultipleSlotUI>
{
    public int[] SymbolBet = new int[0];

    public void SetSlotbet(int[] symbolBet)
    {
        SymbolBet = symbolBet;
        if (SlotBet.instance != null)
        {
            SlotBet.instance.Validate();
        }
    }

    /// <summary>
    /// Units bet over all symbols: {1, 1, 2} gives 4.
    /// </summary>
    public int AppliedBetting()
    {
        int units = 0;
        for (int i = 0; i < SymbolBet.Length; i++)
        {
            units += SymbolBet[i];
        }
        return units;
    }

    public long TotalBetting()
    {
        return SlotBet.instance.Bet * AppliedBetting();
    }
}
