/*
 * Builds this slot's debug spin types from GetByteValue pairs, without the base entries. It
 * combines every entry marked in use into one spin type that is sent to the slot manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
public class Slot15Debug : SlotDebug
{

    /// <summary>
    /// Entries are grouped by GetByteValue's second argument. Scatter and Extra use 0, None to
    /// Grand use 4, and the T_ entries and Trigger use 8. The _1, _2 and _3 entries use 12, 16 and
    /// 20. Normal is the raw value 0.
    /// </summary>
    protected override void AddList()
    {
        list.Add("Normal", new DebugInfo(0));
        list.Add("Scatter", new DebugInfo(GetByteValue(1, 0)));
        list.Add("Extra", new DebugInfo(GetByteValue(2, 0)));

        list.Add("None", new DebugInfo(GetByteValue(0, 4)));
        list.Add("Mini", new DebugInfo(GetByteValue(1, 4)));
        list.Add("Minor", new DebugInfo(GetByteValue(2, 4)));
        list.Add("Major", new DebugInfo(GetByteValue(3, 4)));
        list.Add("Grand", new DebugInfo(GetByteValue(4, 4)));

        list.Add("T_Random", new DebugInfo(GetByteValue(0, 8)));
        list.Add("T_None", new DebugInfo(GetByteValue(1, 8)));
        list.Add("Trigger", new DebugInfo(GetByteValue(2, 8)));

        list.Add("Random_1", new DebugInfo(GetByteValue(0, 12)));
        list.Add("None_1", new DebugInfo(GetByteValue(1, 12)));
        list.Add("StackReel_1", new DebugInfo(GetByteValue(2, 12)));
        list.Add("ActionReel_1", new DebugInfo(GetByteValue(3, 12)));

        list.Add("Random_2", new DebugInfo(GetByteValue(0, 16)));
        list.Add("None_2", new DebugInfo(GetByteValue(1, 16)));
        list.Add("StackReel_2", new DebugInfo(GetByteValue(2, 16)));
        list.Add("ActionReel_2", new DebugInfo(GetByteValue(3, 16)));

        list.Add("Random_3", new DebugInfo(GetByteValue(0, 20)));
        list.Add("None_3", new DebugInfo(GetByteValue(1, 20)));
        list.Add("StackReel_3", new DebugInfo(GetByteValue(2, 20)));
        list.Add("ActionReel_3", new DebugInfo(GetByteValue(3, 20)));
    }


    /// <summary>
    /// Ignores v and adds up the SpinType of each in-use entry; for example, with Scatter and Grand
    /// in use it sends GetByteValue(1, 0) + GetByteValue(4, 4).
    /// </summary>
    protected override void SetSpinType(int v)
    {
        int value = 0;
        var keys = list.Keys.ToList();
        foreach (var key in keys)
        {
            if (list[key].IsUse)
            {
                value += list[key].SpinType;
            }
        }
        BaseSlotManager.a.SetSpinType(value);
    }

}
