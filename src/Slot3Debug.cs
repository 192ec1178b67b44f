/*
 * Adds four entries with values 1 to 4 after "Normal"; switching one on sends its value alone,
 * e.g. Scatter sends 3.
 */
using UnityEngine.UI;

public class Slot3Debug : SlotDebug
{
    #region Unity method

    protected override void AddList()
    {
        base.AddList();

        list.Add("ExtraD", new DebugInfo(0x1 << 0));
        list.Add("ExtraR", new DebugInfo(0x1 << 1));
        list.Add("Scatter", new DebugInfo(3));
        list.Add("Jackpot", new DebugInfo(4));
    }

    #endregion
}
