/*
 * Adds four extra debug spin types to the base list and wires the toggles under customObj to
 * choose a fixed stop index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot12Debug : SlotDebug
{
    public Transform customObj;
    Toggle[] customToggles;
    protected override void AddList()
    {
        base.AddList();
        list.Add("Extra_1_2", new DebugInfo(1));
        list.Add("Extra_1_3", new DebugInfo(2));
        list.Add("Extra_1_4", new DebugInfo(3));
        list.Add("Extra_2", new DebugInfo(4));
    }
    protected override void Start()
    {
        base.Start();
        // Toggles are collected once at start; toggles added under customObj later get no
        // listener.
        customToggles = customObj.GetComponentsInChildren<Toggle>();
        for (int i = 0; i < customToggles.Length; i++)
        {
            string name = customToggles[i].gameObject.name;
            // Custom_Normal turns custom stops on when it is switched off, and off when it is
            // switched on.
            if (name.Equals("Custom_Normal"))
            {
                customToggles[i].onValueChanged.AddListener((v) =>
                {
                    this.useCustom = !v;
                    this.SetDebugStopIndex();
                });
            }
            else
            {
                // Any other toggle parses its object name as the stop index when switched on; a
                // non-numeric name makes int.Parse throw. name is declared inside the loop, so
                // each closure keeps its own toggle's name.
                customToggles[i].onValueChanged.AddListener((v) =>
                {
                    if (v)
                    {
                        this.indexs = new int[] { int.Parse(name) };
                        this.SetDebugStopIndex();
                    }
                });
            }
        }
    }
}
