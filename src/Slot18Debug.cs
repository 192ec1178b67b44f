/*
 * Builds the Slot18 debug spin type by adding the values of all entries that are switched on. It
 * then writes one bit per bonus toggle, starting at bit 12. Scatter flags use the low bits, and
 * two groups are shifted to bits 4 and 8 by GetByteValue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using System;

public class Slot18Debug : SlotDebug
{
    public Transform bonusObj;
    private Toggle[] bonusToggles;
    private bool[] bonusWild;

    /// <summary>
    /// base.AddList is not called: it also adds "Normal", and Dictionary.Add throws on a duplicate
    /// key.
    /// </summary>
    protected override void AddList()
    {
        list.Add("Normal", new DebugInfo(0));
        list.Add("Scatter3", new DebugInfo(0x1 << 0));
        list.Add("Scatter4", new DebugInfo(0x1 << 1));
        list.Add("Scatter5", new DebugInfo(3));

        list.Add("None", new DebugInfo(GetByteValue(0, 4)));
        list.Add("Mini", new DebugInfo(GetByteValue(5, 4)));
        list.Add("Minor", new DebugInfo(GetByteValue(4, 4)));
        list.Add("Major", new DebugInfo(GetByteValue(3, 4)));
        list.Add("Maxi", new DebugInfo(GetByteValue(2, 4)));
        list.Add("Mega", new DebugInfo(GetByteValue(1, 4)));

        list.Add("T_Random", new DebugInfo(GetByteValue(0, 8)));
        list.Add("T_None", new DebugInfo(GetByteValue(1, 8)));
        list.Add("Trigger", new DebugInfo(GetByteValue(2, 8)));
        list.Add("Jackpot", new DebugInfo(GetByteValue(3, 8)));
    }

    protected override void Start()
    {
        base.Start();
        bonusToggles = bonusObj.GetComponentsInChildren<Toggle>();
        bonusWild = new bool[bonusToggles.Length];
        for (int i = 0; i < bonusToggles.Length; i++)
        {
            // The loop index is copied so each listener keeps its own toggle index.
            int index = i;
            bonusToggles[index].onValueChanged.AddListener((v) =>
            {
                SetWild(index, v);
            });
        }
    }

    public void SetWild(int idx, bool v)
    {

        bonusWild[idx] = v;
        SetSpinType(idx);
    }

    /// <summary>
    /// Rebuilds the value from every entry with IsUse set, not from v. E.g. Scatter3 (1) plus Mini
    /// (5 &lt;&lt; 4 = 80), with bonus toggle 0 on, gives 81 + 4096 = 4177.
    /// </summary>
    protected override void SetSpinType(int v)
    {
        int result = 0;

        List<string> l = list.Keys.ToList<string>();
        foreach (string key in l)
        {
            if (list[key].IsUse)
                result += list[key].SpinType;
        }

        BitArray plCpnBit = new BitArray(new int[] { result });

        // Bit 12 + i must stay below 32, so at most 20 bonus toggles fit.
        int offset = 12;
        for (int i = 0; i < bonusWild.Length; i++)
            plCpnBit[offset + i] = bonusWild[i];

        byte[] bytes = new byte[4];
        plCpnBit.CopyTo(bytes, 0);
        result = BitConverter.ToInt32(bytes, 0);

        BaseSlotManager.Instance.SetSpinType(result);
    }

    private void SetSpinTypeWild(int index, int value)
    {
    }
}
