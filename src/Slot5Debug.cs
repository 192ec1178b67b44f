/*
 * Adds Scatter and Extra3 to Extra5, with values 1 to 4; switching one on sends that value alone.
 */
using UnityEngine.UI;

public class Slot5Debug : SlotDebug
{
    #region Unity method
    protected override void AddList()
    {
        base.AddList();

        list.Add("Scatter", new DebugInfo(0x1 << 0));
        list.Add("Extra3", new DebugInfo(0x1 << 1));
        list.Add("Extra4", new DebugInfo(3));
        list.Add("Extra5", new DebugInfo(4));
    }

    #endregion
}
