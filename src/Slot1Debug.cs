/*
 * Adds the Slot1 entries after the base "Normal" one; switching an entry on sends its value alone,
 * e.g. Jackpot7 sends 4.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security;
using UnityEngine.Events;

public class Slot1Debug : SlotDebug
{
    #region Unity method
    

    protected override void AddList()
    {
        base.AddList();

        list.Add("Scatter", new DebugInfo(0x1 << 0));
        list.Add("Jackpot5", new DebugInfo(0x1 << 1));
        list.Add("Jackpot6", new DebugInfo(3));
        list.Add("Jackpot7", new DebugInfo(4));
        list.Add("Jackpot8", new DebugInfo(5));
        list.Add("Jackpot9", new DebugInfo(6));
    }

    

    #endregion
}
