/*
 * Runs an in-game debug panel. A button shows or hides the window, and toggles named after list
 * keys send spin types to BaseSlotManager. A "Custom" toggle and per-reel input fields send forced
 * stop indices. Subclasses fill list in AddList, which Awake calls before it wires the toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class SlotDebug : MonoBehaviour
{
    #region Debug code
    public GameObject window;
    public Button qaBtn;
    Image btnImage;
    public InputField[] customIndexs;
    protected int[] indexs;
    public bool useCustom;
    /// <summary>
    /// Keys must match the toggle GameObject names; IsUse records whether each toggle is on.
    /// </summary>
    protected Dictionary<string, DebugInfo> list = new Dictionary<string, DebugInfo>();
    protected Toggle[] toggles;

    protected bool show;

    #endregion

    #region Debug 

    protected virtual void AddList()
    {
        list.Add("Normal", new DebugInfo(0));
    }

    protected virtual void Awake()
    {
        AddList();

        // Each field's index also selects normalReelStrips[index], so there must be at least as
        // many strips as fields.
        indexs = new int[customIndexs.Length];
        qaBtn.onClick.AddListener(() =>
        {
            window.SetActive(!show);
            show = !show;
        });

        // Passing true includes inactive children, so toggles in a hidden window are wired too.
        toggles = window.GetComponentsInChildren<Toggle>(true);

        for (int i = 0; i < toggles.Length; i++)
        {
            // name is a local for each iteration, so each listener keeps its own toggle name.
            string name = toggles[i].name;
            toggles[i].onValueChanged.AddListener((v) =>
            {
                if (list.ContainsKey(name))
                {
                    list[name].IsUse = v;
                    SetToggle(v, list[name].SpinType);
                }
                if (name.Equals("Custom"))
                {
                    useCustom = v;
                    SetDebugStopIndex();
                }
            });
        }

        for (int i = 0; i < customIndexs.Length; i++)
        {
            int index = i;
            customIndexs[index].onEndEdit.AddListener((s) =>
            {
                if (!string.IsNullOrEmpty(s))
                {
                    // Parsed values wrap into the strip length, e.g. -1 with 30 entries gives 29
                    // and 35 gives 5; text that fails to parse stores 0, and empty text is
                    // ignored.
                    bool x = int.TryParse(s, out indexs[index]);
                    if (x)
                        indexs[index] = (int)Mathf.Repeat(indexs[index], Singleton<BaseSlotMachine>.instance.normalReelStrips[index].Length);
                    else
                        indexs[index] = 0;
                    SetDebugStopIndex();
                }
            });
        }
    }

    protected virtual void Start()
    {
        btnImage = qaBtn.GetComponent<Image>();
    }

    protected virtual void SetToggle(bool v, int value)
    {
        // Only switching a toggle on sends a spin type.
        if (v)
        {
            SetSpinType(value);
        }
    }

    protected virtual void SetSpinType(int v)
    {
        BaseSlotManager.Instance.SetSpinType(v);
    }

    protected virtual void SetDebugStopIndex()
    {
        if (useCustom)
            BaseSlotManager.Instance.SetDebug_StopIndexs(indexs);
        else
            BaseSlotManager.Instance.SetDebug_StopIndexs(null);
    }

    protected virtual int GetByteValue(int spinType, int index_R)
    {
        // Shifts spinType into a bit field; e.g. GetByteValue(5, 4) = 80 and GetByteValue(3, 8) =
        // 768.
        return spinType << index_R;
    }
    #endregion

    private void Update()
    {
        // btnImage is set in Start, which Unity runs before the first Update.
        if (BaseSlotManager.Instance.SpinResult.isFactoryCloud == true)
        {
            btnImage.color = Color.red;
        }
        else
        {
            btnImage.color = Color.white;
        }
    }

    #region Define
    public class DebugInfo
    {
        public bool IsUse;
        public int SpinType;

        public DebugInfo(int _SpinType)
        {
            IsUse = false;
            SpinType = _SpinType;
        }
    }

    #endregion

}
