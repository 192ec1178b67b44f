/*
 * Shows a slot's pay table as pages. On first use it instantiates a slot-specific prefab under
 * overlay and treats each child of that prefab as one page. The active child is the current page,
 * and the Page property reads or moves it with wraparound for the previous and next buttons.
 * Closing destroys the instance, so the next opening loads it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopup_PayInfo : UIPopup
{
    private static readonly string PATH_FEATURE = "UI/Prefab/Entity/PayInfo/";

    private static readonly string PATH_FEATURE_PAYLINE_3X3_40 = "Paylines 3x3 40";
    private static readonly string PATH_FEATURE_PAYLINE_5X3_25 = "Paylines 5x3 25";
    private static readonly string PATH_FEATURE_PAYLINE_5X3_30 = "Paylines 5x3 30";
    private static readonly string PATH_FEATURE_PAYLINE_5X4_40 = "Paylines 5x4 40";
                   
    private enum PageState
    {
        Prev,
        Cur,
        End
    }

    private Transform _tmParent;
    private Dictionary<int, List<Transform>> _dicAllFeatures = new Dictionary<int, List<Transform>>();
    private List<Transform> _listCurFeatures = new List<Transform>();
    private List<GameObject> _listFeaturesObj = new List<GameObject>();
    private int[] _arrPageState = new int[(int)PageState.End];

    public Transform overlay;
    private Transform payInfo;
    private int _curSlotIdx = -1;

    protected override void Awake()
    {
        base.Awake();

        _tmParent = transform.Find<Transform>("Dialog");
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);
        // The arguments only decide whether setup runs; their contents are not read.
        if (args_.IsNullOrEmpty())
        {
            return;
        }

        InitPages();
    }

    void InitPages()
    {
        if (null == payInfo)
        {
            // The prefab is picked by the current slot index, so index 7 loads PayInfo7.prefab. It
            // is created once and reused until the popup is closed.
            GameObject original = SlotSceneLoader.GetAsset<GameObject>("PayInfo" + UserInfoManager.instance.CurrentSlotIndex + ".prefab");
            payInfo = Instantiate(original, overlay).transform;
        }
        // Only the first child is left active, so calling this again resets the view to page one.
        for (int i = 0; i < payInfo.childCount; ++i)
        {
            payInfo.GetChild(i).SetActive(i == 0);
        }
    }

    /// <summary>
    /// The getter returns the index of the first active child, or 0 if none is active. Either
    /// accessor builds the pages first if needed.
    /// </summary>
    int Page
    {
        get
        {
            if (null == payInfo)
            {
                InitPages();
            }

            for (int i = 0; i < payInfo.childCount; ++i)
            {
                if (payInfo.GetChild(i).GetActive())
                {
                    return i;
                }
            }
            return 0;
        }
        set
        {
            if (null == payInfo)
            {
                InitPages();
            }

            for (int i = 0; i < payInfo.childCount; ++i)
            {
                payInfo.GetChild(i).SetActive(false);
            }
            // Wraps in both directions: with 4 pages, -1 becomes 3, and 4 becomes 4 % 4 = 0.
            if (value < 0)
            {
                value = payInfo.childCount - 1;
            }
            payInfo.GetChild(value % payInfo.childCount).SetActive(true);
        }
    }
    public void PrevPage()
    {
        NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.PAY_TABLE, PRIVORA.Data.ActionLog.ACTION.PAY_TABLE_PREV_BUTTON, string.Empty);
        Sound.Play("Meta_se_button_1", false);
        // Page-- reads the current page and writes it back minus one, and the setter handles the
        // wrap.
        Page--;
    }

    public void NextPage()
    {
        NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.PAY_TABLE, PRIVORA.Data.ActionLog.ACTION.PAY_TABLE_NEXT_BUTTON, string.Empty); 
        Sound.Play("Meta_se_button_1", false);
        Page++;
    }

    

    public void OnClick_BtnClose()
    {
        if (null != payInfo)
        {
            // Destroying the instance and clearing payInfo makes the next InitPages load the
            // prefab again for whatever slot is current.
            Destroy(payInfo.gameObject);
        }
        payInfo = null;
        Close();
    }
}
