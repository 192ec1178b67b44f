/*
 * Adds Scatter (1) and Trigger (2) after the base "Normal" entry; each toggle sends its own value.
 */
using UnityEngine.UI;

public class Slot4Debug : SlotDebug
{
    #region Unity method

    protected override void AddList()
    {
        base.AddList();

        list.Add("Scatter", new DebugInfo(0x1 << 0));
        list.Add("Trigger", new DebugInfo(0x1 << 1));
    }

    #endregion
}
