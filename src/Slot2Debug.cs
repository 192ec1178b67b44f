/*
 * Adds Scatter (1) and Jackpot (2) after the base "Normal" entry; each toggle sends its own value.
 */
using UnityEngine.UI;

public class Slot2Debug : SlotDebug
{
    #region Unity method
    protected override void AddList()
    {
        base.AddList();

        list.Add("Scatter", new DebugInfo(0x1 << 0));
        list.Add("Jackpot", new DebugInfo(0x1 << 1));
    }
    #endregion
}
