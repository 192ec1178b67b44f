using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The social panel beside the profile: it slides in and out like the other Hidable panels, holds
/// the setting button, and connects the account to Facebook.
/// </summary>
public class Social : Hidable
{
    public static Social instance;

    public Button SettingButton;

    /// <summary>
    /// Whether the current slot's progressive jackpot is linked with other slots.
    /// </summary>
    public bool IsHotLink;

    protected override void Awake()
    {
        instance = this;
        base.Awake();
    }

    public void EnableSettingButton()
    {
        SettingButton.interactable = true;
    }

    public void DisableSettingButton()
    {
        SettingButton.interactable = false;
    }

    /// <summary>
    /// Logs in to Facebook and sends the user's data to the server. When the Facebook account
    /// already belongs to another game account, the player chooses which to keep; otherwise the
    /// account is linked and the coins the server gives are shown.
    /// </summary>
    public void OnFacebook()
    {
        Sound.Play("Meta_se_button_1");

        FacebookManager.instance.LogIn(success =>
        {
            if (!success)
                return;

            FacebookManager.instance.LoadUserData(user =>
            {
                if (user == null)
                    return;

                var info = new FacebookUserInfo(user.Id, null, null, null, 0, null, null, null, null);
                NetworkManager.instance.UpdateFacebookUserInfo(JsonUtil.Serialize(info), response =>
                {
                    if (response.IsFaceBookLogin)
                    {
                        UIManager.instance.OpenPopup<UIPopup_FacebookAccount>(response, info.Id);
                        return;
                    }

                    UserInfoManager.instance.SetFacebook(info);
                    Profile.instance.UpdateCoinAnimation(response.NewCoin, Profile.AniType.SPREAD, transform);
                });
            });
        });
    }
}
