/*
 * Builds a summed debug spin type from one plain group and four shifted groups, at bits 4, 8, 12
 * and 16.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Slot20Debug : SlotDebug
{
    /// <summary>
    /// base.AddList is not called, because its "Normal" key would make Add throw.
    /// </summary>
    protected override void AddList()
    {
        list.Add("Normal", new DebugInfo(0));
        list.Add("Scatter", new DebugInfo(0x1 << 0));
        list.Add("Mini", new DebugInfo(0x1 << 1));
        list.Add("Minor", new DebugInfo(3));
        list.Add("Major", new DebugInfo(4));
        list.Add("Mexi", new DebugInfo(5));
        list.Add("Mega", new DebugInfo(6));

        // Values 0, 1 and 2 are shifted 4 bits further per group; the rn_ entries add 0, so they
        // leave their group at zero.
        list.Add("rn_2", new DebugInfo(GetByteValue(0, 4)));
        list.Add("st_2", new DebugInfo(GetByteValue(1, 4)));
        list.Add("ac_2", new DebugInfo(GetByteValue(2, 4)));
        list.Add("rn_3", new DebugInfo(GetByteValue(0, 8)));
        list.Add("st_3", new DebugInfo(GetByteValue(1, 8)));
        list.Add("ac_3", new DebugInfo(GetByteValue(2, 8)));
        list.Add("rn_4", new DebugInfo(GetByteValue(0, 12)));
        list.Add("st_4", new DebugInfo(GetByteValue(1, 12)));
        list.Add("ac_4", new DebugInfo(GetByteValue(2, 12)));
        list.Add("rn_5", new DebugInfo(GetByteValue(0, 16)));
        list.Add("st_5", new DebugInfo(GetByteValue(1, 16)));
        list.Add("ac_5", new DebugInfo(GetByteValue(2, 16)));
    }

    /// <summary>
    /// Adds up every entry with IsUse set instead of using v; e.g. Scatter (1) + st_3 (256) + ac_4
    /// (8192) = 8449.
    /// </summary>
    protected override void SetSpinType(int v)
    {
        int result = 0x0;

        List<string> l = list.Keys.ToList<string>();
        foreach (string key in l)
        {
            if (list[key].IsUse)
                result += list[key].SpinType;
        }

        BaseSlotManager.Instance.SetSpinType(result);
    }
}
