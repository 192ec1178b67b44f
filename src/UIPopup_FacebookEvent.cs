/*
 * Shows the reward from a Facebook event, read from UserInfoManager's FBEventResult, as either
 * coins gained or free spins. The popup presses its own button after 5 seconds. For coins the
 * button runs the coin animation and closes when it ends. Any event type other than these two sets
 * no text and does nothing on the button.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using PRIVORA.Data;

public class UIPopup_FacebookEvent : UIPopup
{
    [SerializeField] private Text _txtContent;
    [SerializeField] private Text _txtBtnName;

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        FacebookEvent.Type type = UserInfoManager.instance.FBEventResult.Event;
        switch (type)
        {
            case FacebookEvent.Type.COIN:
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("You just got");
                builder.Append("<color=yellow>");
                // The coin gain is the new total minus the old one, shown with group separators;
                // for example 3,500 - 2,000 shows 1,500. N0 follows the current culture.
                builder.Append((UserInfoManager.instance.FBEventResult.NewCoin.Value -
                    UserInfoManager.instance.FBEventResult.OldCoin.Value).ToString("N0"));
                builder.Append("</color>");
                builder.Append(" FREE COINS");

                _txtContent.text = builder.ToString();
                // The coin button label is localized with I2, while the spin label is a literal.
                _txtBtnName.text = I2.Loc.ScriptLocalization.Get("COLLECT");
                break;
            case FacebookEvent.Type.FREE_SPIN:
                StringBuilder builder2 = new StringBuilder();
                builder2.AppendLine("You just got");
                builder2.Append("<color=yellow>");
                builder2.Append(UserInfoManager.instance.FBEventResult.SpinCount.Value.ToString("N0"));
                builder2.Append("</color>");
                builder2.Append(" FREE SPINS");

                _txtContent.text = builder2.ToString();
                _txtBtnName.text = "PLAY NOW";
                break;
        }

        // OnClick_BtnEvent is run after 5 s even if the player has not pressed the button.
        StartCoroutine(ClosePopup());
    }

    private IEnumerator ClosePopup()
    {
        yield return new WaitForSeconds(5f);

        OnClick_BtnEvent();
    }

    public void OnClick_BtnEvent()
    {
        FacebookEvent.Type type = UserInfoManager.instance.FBEventResult.Event;
        switch (type)
        {
            case FacebookEvent.Type.COIN:
                // The animation runs to NewCoin from the parent transform, and the popup closes in
                // its completion callback.
                Profile.instance.UpdateCoinAnimation(UserInfoManager.instance.FBEventResult.NewCoin.Value, Profile.AniType.SPREAD, transform.parent,
                    () =>
                    {
                        Close();
                    });
                break;
            case FacebookEvent.Type.FREE_SPIN:
                // A free-spin event has no reward animation, so the popup closes right away.
                Close();
                break;
        }
    }
}
