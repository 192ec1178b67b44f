/*
 * Inactivity popup whose close, OK and shop buttons are wired by path in Awake. Each button logs
 * its own action, plays a sound and closes the popup, and the shop button then opens the buy
 * dialog.
 */
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_Inactivity : UIPopup
{
    protected override void Awake()
    {
        base.Awake();

        transform.Find("Dialog/CloseButton").GetComponent<Button>().AddEvent(OnClick_BtnClose);
        transform.Find("Dialog/GameObject/OKButton").GetComponent<Button>().AddEvent(OnClick_BtnConfirm);
        transform.Find("Dialog/GameObject/ShopButton").GetComponent<Button>().AddEvent(OnClick_BtnShop);
    }

    /// <summary>
    /// This Close overload runs one sequence for every button: log under INACTIVITY, play the given
    /// sound, then close.
    /// </summary>
    private void Close(ActionLog.ACTION logMsg_, string sound_)
    {
        NetworkManager.Log(ActionLog.CATEGORY.INACTIVITY, logMsg_, string.Empty);
        Sound.Play(sound_, false);
        Close();
    }

    private void OnClick_BtnClose()
    {
        Close(ActionLog.ACTION.INACTIVITY_CLOSE_BUTTON, "Meta_se_button_5");
    }

    private void OnClick_BtnConfirm()
    {
        Close(ActionLog.ACTION.INACTIVITY_OK_BUTTON, "Meta_se_button_1");
    }

    private void OnClick_BtnShop()
    {
        Close(ActionLog.ACTION.INACTIVITY_SHOP_BUTTON, "Meta_se_button_5");
        // The buy dialog is opened after this popup has closed.
        GameManager.instance.ShowBuyDialog();
    }
}
