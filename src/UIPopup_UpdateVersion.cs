/*
 * An update prompt. The update button opens the app's store page and leaves the popup open, while
 * the later and close buttons run an optional callback from Init and then close the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_UpdateVersion : UIPopup
{
    
    private System.Action _action;

    protected override void Awake()
    {
        base.Awake();


        transform.Find<Button>( "Dialog/Btn_UPDATE" ).AddEvent(OnClick_BtnUpdate);
        transform.Find<Button>( "Dialog/Btn_NO" ).AddEvent(OnClick_BtnLater);
        transform.Find<Button>( "Dialog/CloseButton" ).AddEvent(OnClick_BtnLater);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        // The callback is the first argument if it is an Action; otherwise no callback is kept,
        // and later just closes the popup.
        _action = !args_.IsNullOrEmpty() ? args_[ 0 ] as System.Action : null;
    }

    private void OnClick_BtnLater()
    {
        _action?.Invoke();
        Close();
    }

    private void OnClick_BtnUpdate()
    {
        Application.OpenURL("market://details?id=com.example.casinoapp");
    }
}
