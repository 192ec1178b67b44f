/*
 * Shows the user's mail list in a scrolling view. Init asks the server for the mails and stores
 * them on UserInfoManager, then SetUp sizes the scroll view and shows or hides the empty label
 * from that stored list. Destroy refreshes the alarm settings before the base teardown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_Inbox : UIPopup
{
    [SerializeField]
    private RenbeVik.InfinityScrollView.InfinityScrollView _scrollView = null;
    [SerializeField]
    private Button _btnClose = null;
    [SerializeField]
    private Text _txtEmpty = null;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        // The mail list is asked for as the inbox opens, and shown when it comes.
        NetworkManager.instance.GetUserMailList(mails_ =>
        {
            // The null-conditional keeps a null reply as null, which SetUp's IsNullOrEmpty check
            // then treats as an empty inbox.
            UserInfoManager.instance.UserMailList = mails_?.ToList();
            SetUp();
        });
    }

    public override void Destroy()
    {
        GameManager.instance.UpdateAlarmSetting();
        base.Destroy();
    }

    public void SetUp()
    {
        if (UserInfoManager.instance.UserMailList.IsNullOrEmpty())
        {
            _txtEmpty.Show();
        }
        else
        {
            _txtEmpty.Hide();
        }

        _scrollView.Init(UserInfoManager.instance.UserMailList.GetCount());
    }

    public void SetBtnClose(bool isActive_)
    {
        _btnClose.interactable = isActive_;
    }

    public void OnClick_BtnClose()
    {
        Close();
    }
}
