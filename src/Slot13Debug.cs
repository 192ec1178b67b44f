/*
 * Defines only three debug entries, without calling base.AddList: Normal 0, Extra 1 and Jackpot 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot13Debug : SlotDebug
{
    protected override void AddList()
    {
        list.Add("Normal", new DebugInfo(0));
        list.Add("Jackpot", new DebugInfo(2));
        list.Add("Extra", new DebugInfo(1));
    }
}
