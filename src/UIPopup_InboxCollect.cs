/*
 * Popup for one mail that carries a reward. Init takes the mail and a callback from its arguments.
 * The collect handler sends the claim to the server and, whatever the reply, ends by running the
 * callback and closing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PRIVORA.Data;

public class UIPopup_InboxCollect : UIPopup
{
    [SerializeField]
    private Sprite sprEnableBtn = null;

    [SerializeField]
    private Sprite sprDisableBtn = null;

    [SerializeField]
    private Button btnCollect = null;

    [SerializeField]
    private Button btnClose = null;

    [SerializeField]
    private Text txtContent = null;

    private UserMail mailData = null;
    private Action actCollect = null;

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        if (args_.IsNullOrEmpty()) return;

        // Arguments are read by position: index 0 is the UserMail and index 1 is the Action run
        // after the claim finishes.
        mailData = args_[0] as UserMail;
        actCollect = args_[1] as Action;

        // The collect button is enabled only while the mail is not yet received, and its sprite is
        // chosen to match.
        btnCollect.SetInteractable(!mailData.Received, sprEnableBtn, sprDisableBtn);
        txtContent.text = mailData.Text;
    }

    public void OnClick_BtnCollect()
    {
        // Both buttons and the back button are locked before the request, and every reply path
        // below closes the popup itself.
        btnCollect.SetInteractable(false, sprEnableBtn, sprDisableBtn);
        btnClose.interactable = false;

        IsEnableBackBtn = false;

        NetworkManager.instance.RecieveCoinToMail(mailData.Id, mailData.IsNotice, (retCode, coin) =>
        {
            if (retCode == 0 && coin > 0)
            {
                // The coin animation targets the current coin plus the mail's Data value, not the
                // returned coin, and the callback and Close run when it finishes.
                Profile.instance.UpdateCoinAnimation(UserInfoManager.Point.Coin + mailData.Data, Profile.AniType.SPREAD, transform.parent, () =>
                {
                    actCollect();
                    Close();
                });
            }
            else if (retCode == 32742)
            {
                UIManager.instance.OpenPopup_OneBtn("Any messages in your Inbox are automatically deleted after 30 days.", null, null, () =>
                {
                    actCollect();
                    Close();
                });
            }
            else
            {
                UIManager.instance.OpenPopup_OneBtn("An error occurred. Please try again later. If the errror continues, please contact us through Q&A.", null, null, () =>
                {
                    actCollect();
                    Close();
                });
            }
        });
    }

    public void OnClick_BtnClose()
    {
        Close();
    }
}
