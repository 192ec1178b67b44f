/*
 * Adds scatter, jackpot, trigger, scatter-count and wild multiplier debug types to the base list.
 * SetSpinType adds up the SpinType of every entry in use and passes the sum to the slot manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
public class Slot17Debug : SlotDebug
{

    protected override void AddList()
    {
        base.AddList();
        list.Add("Scatter", new DebugInfo(GetByteValue(1, 0)));

        // Jackpot tiers run in reverse order under second argument 4: Grand is 1 and Mini is 5.
        list.Add("None", new DebugInfo(GetByteValue(0, 4)));
        list.Add("Mini", new DebugInfo(GetByteValue(5, 4)));
        list.Add("Minor", new DebugInfo(GetByteValue(4, 4)));
        list.Add("Major", new DebugInfo(GetByteValue(3, 4)));
        list.Add("Maxi", new DebugInfo(GetByteValue(2, 4)));
        list.Add("Grand", new DebugInfo(GetByteValue(1, 4)));

        list.Add("T_Random", new DebugInfo(GetByteValue(0, 8)));
        list.Add("T_None", new DebugInfo(GetByteValue(1, 8)));
        list.Add("Trigger", new DebugInfo(GetByteValue(2, 8)));
        list.Add("Jackpot", new DebugInfo(GetByteValue(3, 8)));

        // Scatter choices share second argument 12, from Scatter_Random at 0 to Scatter_Free at 4.
        list.Add("Scatter_Random", new DebugInfo(GetByteValue(0, 12)));
        list.Add("Scatter_1", new DebugInfo(GetByteValue(1, 12)));
        list.Add("Scatter_2", new DebugInfo(GetByteValue(2, 12)));
        list.Add("Scatter_3", new DebugInfo(GetByteValue(3, 12)));
        list.Add("Scatter_Free", new DebugInfo(GetByteValue(4, 12)));

        // Wild entries pass the multiplier itself as the first argument, 2, 3 or 5, under second
        // argument 16.
        list.Add("Wild_X2", new DebugInfo(GetByteValue(2, 16)));
        list.Add("Wild_X3", new DebugInfo(GetByteValue(3, 16)));
        list.Add("Wild_X5", new DebugInfo(GetByteValue(5, 16)));
    }


    /// <summary>
    /// v is ignored; for example, with Scatter_2 and Wild_X3 in use it sends GetByteValue(2, 12) +
    /// GetByteValue(3, 16).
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
