/*
 * Adds a Scatter entry with spin type 1 after the base debug entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot10Debug : SlotDebug
{
    protected override void AddList()
    {
        base.AddList(); 
        list.Add("Scatter", new DebugInfo(1));
    }
}
