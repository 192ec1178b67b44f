/*
 * Adds Jackpot (4) and X5, X10 and X20 (1, 2, 3) after "Normal"; each value is sent alone when its
 * toggle is switched on.
 */
using UnityEngine.UI;

public class Slot6Debug : SlotDebug
{
    #region Unity method
    protected override void AddList()
    {
        base.AddList();

        list.Add("Jackpot", new DebugInfo(0x4));
        list.Add("X5", new DebugInfo(0x1));
        list.Add("X10", new DebugInfo(0x2));
        list.Add("X20", new DebugInfo(0x3));
    }

    #endregion
}
