using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message popup behind UIManager.OpenPopup_OneBtn. Init takes (message, title, okText, okAction);
/// a null title or button text keeps the prefab's. OK closes the popup, then runs okAction.
/// </summary>
public class UIPopup_OneBtn : UIPopup
{
    private Action _okAction;

    protected override void Awake()
    {
        base.Awake();
        transform.Find("Dialog/Btn_OK").GetComponent<Button>().onClick.AddListener(OnClick_BtnOK);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        transform.Find("Dialog/Message").GetComponent<Text>().text = args_[0] as string;
        SetText("Dialog/Title", args_[1] as string);
        SetText("Dialog/Btn_OK/Text", args_[2] as string);
        _okAction = args_[3] as Action;
    }

    protected void SetText(string path_, string text_)
    {
        if (text_ != null)
        {
            transform.Find(path_).GetComponent<Text>().text = text_;
        }
    }

    private void OnClick_BtnOK()
    {
        Close();
        _okAction?.Invoke();
    }
}
