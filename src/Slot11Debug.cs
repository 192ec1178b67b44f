/*
 * Keeps the base debug entries, then adds Goddess with spin type 1 and Scatter2 to Scatter5 with
 * types 2 to 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot11Debug : SlotDebug
{
    protected override void AddList()
    {
        base.AddList();
        list.Add("Goddess", new DebugInfo(1));
        list.Add("Scatter2", new DebugInfo(2));
        list.Add("Scatter3", new DebugInfo(3));
        list.Add("Scatter4", new DebugInfo(4));
        list.Add("Scatter5", new DebugInfo(5));
    }
}
