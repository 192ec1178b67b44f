/*
 * Holds the widgets of one pass row in the shop list; Init picks a button material and an
 * alternating background from a row index, and OnClick does nothing.
 */
using RenbeVik.InfinityScrollView;

using UnityEngine;
using UnityEngine.UI;

public class Item_Pass : InfinityBaseItem
{
    private GameObject m_Obj;

    public Image m_bg1;

    public Image m_bg2;

    public Text m_coinsText;

    public Text m_dayText;

    public Text m_valueText;

    public Text m_priceText;

    public Image m_buttonImage;

    private void Awake()
    {
        m_Obj = gameObject;
    }

    private void Init(int index)
    {
        int i = index;
        // Subtracts 5 while more than 5 remains, so 12 goes to 7 then 2 and loads suffix 3; 10
        // stops at 5.
        while (true)
        {
            if (i - 5 > 0)
            {
                i -= 5;
                continue;
            }
            else
                break;
        }

        m_buttonImage.material = Resources.Load("meta_effects/Material/2dwhite" + (i + 1), typeof(Material)) as Material;

        m_bg1.enabled = false;

        m_bg2.enabled = false;

        if ((index % 2).Equals(0))
        {
            m_bg1.enabled = true;
        }
        else
        {
            m_bg2.enabled = true;
        }
    }
    public void OnClick()
    {
    }
}
