/*
 * Consent popup opened through Create, which stores the callback to run once the player agrees.
 * The button is only interactable while at least one toggle is on. With the first toggle on, the
 * licence agreement is sent to the server, the callback runs and the popup closes. With only the
 * second toggle on, a two-button dialog offers to quit the app.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

public class UIPopup_GDPR : UIPopup
{
    public Button button;
    /// <summary>
    /// Index 0 is the agree toggle; index 1 leads to the exit dialog.
    /// </summary>
    public Toggle[] toggles = new Toggle[2];
    System.Action action;

    public static void Create(System.Action _act)
    {
        UIPopup_GDPR o = Singleton<UIManager>.a.OpenPopup<UIPopup_GDPR>();
        o.action = _act;
    }

    protected override void Awake()
    {
        base.Awake();
        button.onClick.AddListener(OnClickBtn);
    }

    public void OnClickBtn()
    {
        if (toggles[0].isOn || toggles[1].isOn)
        {
            // The log argument records whether the agree toggle was on.
            NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.INIT, PRIVORA.Data.ActionLog.ACTION.INIT_WEBVIEW_HANDLE, "arg=" + toggles[0].isOn);
            if (toggles[0].isOn)
            {
                NetworkManager.instance.SetAgreeLicense();
                // action is set only by Create, so the popup must be opened through it.
                action();
                Close();
            }
            else
            {
                Singleton<UIManager>.a.OpenPopup_TwoBtn(
                    ScriptLocalization.Get("MSGPOPUP_GDPR_TEXT_EXIT"),
                    ScriptLocalization.Get("Exit game"),
                    ScriptLocalization.Get("OK"),
                    ScriptLocalization.Get("NO"),
                    () =>
                    {
                        Application.Quit();
                    },
                    null);
            }
        }
    }

    private void Update()
    {
        // The button state is recomputed every frame from the toggles.
        button.interactable = toggles[0].isOn || toggles[1].isOn;
    }
}
