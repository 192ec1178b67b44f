using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-button message popup behind UIManager.OpenPopup_TwoBtn. Init takes the OneBtn arguments
/// followed by (noText, noAction); NO closes the popup, then runs noAction.
/// </summary>
public class UIPopup_TwoBtn : UIPopup_OneBtn
{
    private Action _noAction;

    protected override void Awake()
    {
        base.Awake();
        transform.Find("Dialog/Btn_NO").GetComponent<Button>().onClick.AddListener(OnClick_BtnNO);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        SetText("Dialog/Btn_NO/Text", args_[4] as string);
        _noAction = args_[5] as Action;
    }

    private void OnClick_BtnNO()
    {
        Close();
        _noAction?.Invoke();
    }
}
