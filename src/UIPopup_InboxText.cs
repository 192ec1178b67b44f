/*
 * Read-only popup that shows the Text of the UserMail passed as the first Init argument. With no
 * arguments the text is left as it was.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIVORA.Data;

public class UIPopup_InboxText : UIPopup
{
    [SerializeField]
    private Text txtContent = null;

    private UserMail mailData = null;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        if (args_.IsNullOrEmpty()) return;

        mailData = args_[0] as UserMail;

        txtContent.text = mailData.Text;
    }

    public void OnClick_BtnClose()
    {
        Close();
    }
}
