/*
 * Shows one row of up to three friends in the invite popup and lets each be ticked. Tick state
 * lives in the popup's m_selectCheck grid, by row and slot, so it survives when a row object is
 * reused: Reload copies it into m_bcheck and the check marks, and each OnClick toggles one slot,
 * writes it back and calls OnSelectChange.
 */
using UnityEngine;
using RenbeVik.InfinityScrollView;
using PRIVORA.Data;

public class Item_InviteFriend : InfinityBaseItem {
	public UIPopup_InviteFriend invitefrienddialog;

	public GameObject[] m_friends;
	public GameObject[] m_check;


	private bool[] m_bcheck = new bool[MAX_ITEM_COUNT];

    private const int MAX_ITEM_COUNT = 3;

	private int num = 0;
	UICommon_Profile[] _commonProfile;

	/// <summary>
	/// Check marks are cleared whenever the row is enabled; Reload restores them from the popup.
	/// </summary>
	void OnEnable()
	{
		for(int i =0; i <m_friends.Length; i++)
		{
			m_check[i].SetActive(false);
			m_bcheck[i] = false;
		}
	}

	void InitUI()
	{
		// Profile widgets under Friend1 to Friend3 are looked up once and kept for later reloads.
		if (_commonProfile == null)
		{
			_commonProfile = new UICommon_Profile[MAX_ITEM_COUNT];
			for(int i = 0; i < _commonProfile.Length; i++)
			{
				string path = $"Friend{i + 1}/";
				_commonProfile[i] = transform.Find<UICommon_Profile>(path + "UICommon_Profile");
			}
		}
	}

    public override void Reload(InfinityScrollView _infinity, int _index)
	{
		base.Reload(_infinity, _index);
		num = _index;

        InitUI();

        for (int i = 0; i < m_friends.Length; ++i)
		{
			m_bcheck[i] = invitefrienddialog.m_selectCheck[num, i];
			m_check[i].SetActive(m_bcheck[i]);

			// Maps a slot to a list position, e.g. row 2 slot 1 is friend 7; with seven friends
			// that slot is hidden.
			int index = MAX_ITEM_COUNT * _index + i;

			if (index < invitefrienddialog.FriendList.Count)
			{
                PRIVORA.Data.PlayerProfile data = invitefrienddialog.FriendList[index];

				m_friends[i].SetActive(true);

				_commonProfile[i].SetUp(data , UserInfoManager.PictureSize.ProfileDialog , CommonProfileVisitType.PopupInviteFriend);
			}
			else
				m_friends[i].SetActive(false);
		}
	}

	public void OnClick1()
	{
		if (m_bcheck[0])
		{
			m_bcheck[0] = false;
		}
		else
		{
			m_bcheck[0] = true;
		}
		
		m_check[0].SetActive(m_bcheck[0]);

		invitefrienddialog.m_selectCheck[num, 0] = m_bcheck[0];
		invitefrienddialog.OnSelectChange();
	}

	public void OnClick2()
	{
		if (m_bcheck[1])
		{
			m_bcheck[1] = false;
		}
		else
		{
			m_bcheck[1] = true;
		}
		
		m_check[1].SetActive(m_bcheck[1]);

		invitefrienddialog.m_selectCheck[num, 1] = m_bcheck[1];
		invitefrienddialog.OnSelectChange();
	}

	public void OnClick3()
	{
		if (m_bcheck[2])
		{
			m_bcheck[2] = false;
		}
		else
		{
			m_bcheck[2] = true;
		}
		
		m_check[2].SetActive(m_bcheck[2]);

		invitefrienddialog.m_selectCheck[num, 2] = m_bcheck[2];
		invitefrienddialog.OnSelectChange();
	}
}
