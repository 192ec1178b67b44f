/*
 * Defines this slot's debug spin types without the base entries; SetSpinType adds up the SpinType
 * of every entry in use and passes the sum to the slot manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
public class Slot16Debug : SlotDebug
{
    protected override void AddList()
    {
        // Type
        list.Add("Normal", new DebugInfo(GetByteValue(0, 0)));
        list.Add("Scatter", new DebugInfo(GetByteValue(1, 0)));
        list.Add("Respin3", new DebugInfo(GetByteValue(2, 0)));
        list.Add("Respin4", new DebugInfo(GetByteValue(3, 0)));
        list.Add("Respin5", new DebugInfo(GetByteValue(4, 0)));

        // Bankrupt is a plain negative value, so having it in use lowers the summed type by 300.
        list.Add("Bankrupt", new DebugInfo(-300));

        // Jackpot
        list.Add("Random", new DebugInfo(GetByteValue(0, 4)));
        list.Add("Grand", new DebugInfo(GetByteValue(1, 4)));
        list.Add("Major", new DebugInfo(GetByteValue(2, 4)));
        list.Add("Minor", new DebugInfo(GetByteValue(3, 4)));
        list.Add("Mini", new DebugInfo(GetByteValue(4, 4)));

        // Block Wild
        list.Add("BlockWild1", new DebugInfo(GetByteValue(1, 5)));
        list.Add("BlockWild2", new DebugInfo(GetByteValue(1, 6)));
        list.Add("BlockWild3", new DebugInfo(GetByteValue(1, 7)));

    }

    /// <summary>
    /// v is not used; the sum is rebuilt from the whole list on every call.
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
