/*
 * Adds the values of all entries that are switched on into one spin type: Scatter (1) and FullMoon
 * (2) in the low bits, plus three groups shifted to bits 4, 8 and 12.
 */
using System.Collections.Generic;
using System.Linq;

public class Slot22Debug : SlotDebug
{
    #region Unity method

    /// <summary>
    /// base.AddList is not called, because its "Normal" key would make Add throw.
    /// </summary>
    protected override void AddList()
    {
        list.Add("Normal", new DebugInfo(0));
        list.Add("Scatter", new DebugInfo(0x1 << 0));
        list.Add("FullMoon", new DebugInfo(0x1 << 1));

        list.Add("rn_2", new DebugInfo(GetByteValue(0, 4)));
        list.Add("st_2", new DebugInfo(GetByteValue(1, 4)));
        list.Add("ac_2", new DebugInfo(GetByteValue(2, 4)));
        list.Add("rn_3", new DebugInfo(GetByteValue(0, 8)));
        list.Add("st_3", new DebugInfo(GetByteValue(1, 8)));
        list.Add("ac_3", new DebugInfo(GetByteValue(2, 8)));
        list.Add("rn_4", new DebugInfo(GetByteValue(0, 12)));
        list.Add("st_4", new DebugInfo(GetByteValue(1, 12)));
        list.Add("ac_4", new DebugInfo(GetByteValue(2, 12)));
    }

    /// <summary>
    /// Rebuilds the value from the list, not from v; e.g. FullMoon (2) + ac_2 (32) + st_4 (4096) =
    /// 4130.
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

    #endregion
}
