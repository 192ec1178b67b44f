/*
 * Friend invite popup that lays friends out three per row in an infinite scroll view. A rows-by-3
 * bool grid, m_selectCheck, records which slots are selected. Set sizes and clears that grid and
 * reloads the view. The select-all button sets every slot to checked or unchecked, and
 * OnSelectChange enables the invite button while any slot is checked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PRIVORA.Data;

public class UIPopup_InviteFriend : UIPopup
{
    private Button InviteButton;

    private bool m_ballcheck = false;

    /// <summary>
    /// Row count of the scroll view, set by Set; every loop over m_selectCheck runs up to this
    /// bound.
    /// </summary>
    private int m_ivalue = 0;

    public bool[,] m_selectCheck = null;

    public RenbeVik.InfinityScrollView.InfinityScrollView	m_items;

    public List<PlayerProfile> FriendList = null;

    protected override void Awake()
    {
        base.Awake();

        // Buttons are found by path under this popup; the close button is wired to
        // OnClick_BtnCollect, which only closes.
        InviteButton = transform.Find("Dialog/InviteButton").GetComponent<Button>();

        Button HelpButton = transform.Find("Dialog/CloseButton").GetComponent<Button>();
        HelpButton.AddEvent(OnClick_BtnCollect);

        InviteButton.AddEvent(OnClick_BtnInvite);

        Button AllButton = transform.Find("Dialog/SelectAllButton").GetComponent<Button>();
        AllButton.AddEvent(OnClick_BtnSelectAll);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        FriendList = UserInfoManager.instance.GetFriendList();

        // With no friends Set is skipped, so the grid and the scroll view keep their previous
        // state.
        if (FriendList.IsNullOrEmpty())
        {
            return;
        }

        Set();
    }

    private void OnClick_BtnCollect()
    {
        Close();
    }

    private void OnClick_BtnInvite()
    {
        Sound.Play("Meta_se_button_1");
        FacebookManager.instance.InviteFriend();
    }

    private void OnClick_BtnSelectAll()
    {
        Sound.Play("Meta_se_button_1");

        if (FriendList.IsNullOrEmpty())
        {
            return;
        }

        // Select-all toggles: if every scanned slot is already checked it clears them all,
        // otherwise it checks them all.
        m_ballcheck = IsAllChecked();

        if (!m_ballcheck)
        {
            for (int i = 0; i < m_ivalue; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m_selectCheck[i, j] = true;
                }
            }
            m_items.Setup(m_ivalue);
            if (m_ivalue > 0)
            {
                m_items.InternalReload();
            }
        }
        else
        {
            for (int i = 0; i < m_ivalue; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m_selectCheck[i, j] = false;
                }
            }
            m_items.Setup(m_ivalue);
            if (m_ivalue > 0)
            {
                m_items.InternalReload();
            }
        }

        OnSelectChange();
    }

    private void Set()
    {
        // Rounds up to whole rows of three: 7 friends give (7+2)/3 = 3 rows and 6 give 2. The view
        // generates at most 6 row items.
        m_ivalue = (FriendList.Count + 2) / 3;
        m_items.itemGenerate = Math.Min(m_ivalue, 6);

        if (m_selectCheck == null || m_selectCheck.GetLength(0) < m_ivalue)
        {
            // The array is allocated when missing or too small; otherwise the existing array is
            // cleared over m_ivalue rows.
            m_selectCheck = new bool[m_ivalue, 3];
        }
        else
        {
            for (int i = 0; i < m_ivalue; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m_selectCheck[i, j] = false;
                }
            }
        }

        m_items.Setup(m_ivalue);
        if (m_ivalue > 0)
        {
            m_items.InternalReload();
        }
        OnSelectChange();
    }

    /// <summary>
    /// Recomputes the invite button state after any selection change: it is interactable while at
    /// least one slot is checked.
    /// </summary>
    public void OnSelectChange()
    {
        InviteButton.interactable = IsAnyChecked();
    }

    private bool IsAnyChecked()
    {
        // Only the first min(count, 3) columns are scanned, so with one friend just column 0 of
        // each row counts.
        int itemLength = Math.Min(FriendList.Count, 3);

        for (int i = 0; i < m_ivalue; i++)
        {
            for (int j = 0; j < itemLength; j++)
            {
                if (m_selectCheck[i, j])
                {
                    return true;
                }
            }
        }

        return false;
    }

    private bool IsAllChecked()
    {
        int itemLength = Math.Min(FriendList.Count, 3);

        bool isCheck = true;

        for (int i = 0; i < m_ivalue; i++)
        {
            for (int j = 0; j < itemLength; j++)
            {
                if (m_selectCheck[i, j] == false)
                {
                    isCheck = false;
                    break;
                }
            }

            if (isCheck == false)
            {
                break;
            }
        }

        return isCheck;
    }
}
