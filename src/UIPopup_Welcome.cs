/*
 * Welcome popup. Init plays the welcome sound and counts the coin text up from 0 to
 * WelcomeFreeCoin. Collect requests the welcome reward once, animates the coin balance and closes
 * the popup when the animation finishes.
 */
using UnityEngine;
using TMPro;

// Facebook
using Facebook.Unity;

public class UIPopup_Welcome : UIPopup
{
    
    [SerializeField] TextMeshProUGUI _txtCoin;

    private bool _isBtnCollect;

    public override void Init(params object[] args_)
    {
        base.Init(args_);
        
        Sound.Play( "Welcome", false );
        _txtCoin.gameObject.AddTween(new TweenTextMeshProUGUI(0, UserInfoManager.instance.WelcomeFreeCoin, 1, null, null));
    }

    public void OnClick_BtnCollect()
    {
        // The flag is never cleared, so only the first tap sends the request.
        if (_isBtnCollect)
        {
            return;
        }
        _isBtnCollect = true;
        
        NetworkManager.instance.PaymentWelcomeReward((long coin) =>
        { 
            NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOBBY, PRIVORA.Data.ActionLog.ACTION.LOBBY_WELCOME_REWARD, $"Coin:{coin}");
        });

        // The animation starts at once, targeting the local balance plus WelcomeFreeCoin, without
        // waiting for the server's reply.
        Profile.instance.UpdateCoinAnimation( UserInfoManager.Point.Coin + UserInfoManager.instance.WelcomeFreeCoin, Profile.AniType.SPREAD, transform.parent, () => { Close(); });
    }
}
