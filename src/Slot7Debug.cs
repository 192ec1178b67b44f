/*
 * Adds the Slot7 entries after "Normal"; each sends its value alone when switched on.
 */
using UnityEngine.UI;

public class Slot7Debug : SlotDebug
{

    #region Unity method
    

    protected override void AddList()
    {
        base.AddList();

        list.Add("Scatter", new DebugInfo(0x1 << 0));
        list.Add("Extra", new DebugInfo(0x1 << 0x1));
        // 0x1 << 0x3 is 8, and Jackpot6's 0x1 << 0x2 is 4, so the jackpot values from Jackpot4 up
        // run 9, 3, 4, 5, 6, 7.
        list.Add("Respin", new DebugInfo(0x1 << 0x3));
        list.Add("Jackpot4", new DebugInfo(0x9));
        list.Add("Jackpot5", new DebugInfo(0x3));
        list.Add("Jackpot6", new DebugInfo(0x1 << 0x2));
        list.Add("Jackpot7", new DebugInfo(0x5));
        list.Add("Jackpot8", new DebugInfo(0x6));
        list.Add("Jackpot9", new DebugInfo(0x7));
    }

    #endregion
}
