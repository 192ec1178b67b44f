using System;
using PRIVORA.Data;
using RenbeVik.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the inbox (UIPopup_Inbox): the mail of its index in UserInfoManager.UserMailList. A tap reads it (CheckUserMail):
/// a coin mail opens its collect, which deletes the mail once done and shows the list again; any other mail opens its text.
/// </summary>
public class Item_Inbox : InfinityBaseItem
{
    [SerializeField]
    private Text _txtText;

    private UserMail _mailData;

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);

        if (_index >= UserInfoManager.instance.UserMailList.GetCount())
        {
            return;
        }

        _mailData = UserInfoManager.instance.UserMailList[_index];
        _txtText.text = _mailData.Text;
    }

    public void OnClick_BtnItem()
    {
        NetworkManager.instance.CheckUserMail(_mailData.Id, _mailData.IsNotice);

        if (_mailData.Type == (int)UserMail.INBOX_TYPE.INBOX_COIN)
        {
            UserMail mail = _mailData;
            UIManager.instance.OpenPopup<UIPopup_InboxCollect>(mail, (Action)(() =>
            {
                UserInfoManager.instance.DeleteMailData(mail);
                UIManager.instance.GetPopupInst<UIPopup_Inbox>().SetUp();
            }));
        }
        else
        {
            UIManager.instance.OpenPopup<UIPopup_InboxText>(_mailData);
        }
    }
}
