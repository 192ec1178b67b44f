/*
 * Adds Scatter (1) after the base "Normal" entry.
 */
using UnityEngine.UI;

public class Slot9Debug : SlotDebug
{
    protected override void AddList()
    {
        base.AddList();
        list.Add("Scatter", new DebugInfo(0x1 << 0));
    }
}
