/*
 * Drives a popup whose get-now button asks the server to break the piggy bank. On a result it
 * animates the coins to the new total and closes. Awake looks up the buttons and labels by path
 * under Dialog/Dragon_orb/Dialog, so the prefab must keep that hierarchy. Init requests the bank
 * info and list. The purchase callbacks play a coin sound on payment, and on finish refresh the
 * sale button and animate the new coins.
 */
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_DragonOrb : UIPopup
{
    private Transform _tmGetBtn;
    private Transform _tmSticker;
    private Text _txtBalance;
    private Text _txtGetBtn;
    private Text _txtSticker;

    protected override void Awake()
    {
        base.Awake();

        Transform tm = transform.Find("Dialog/Dragon_orb/Dialog");
        _tmGetBtn = tm.Find<Transform>("bottom/Button_getnow");
        _tmSticker = tm.Find<Transform>("sticker");
        _txtBalance = tm.Find<Text>("bottom/Coins");
        _txtGetBtn = tm.Find<Text>("bottom/Button_getnow/Text");
        _txtSticker = tm.Find<Text>("sticker/st_text");

        // Both buttons are wired here in code, not in the inspector.
        tm.Find<Button>("bottom/Button_getnow").AddEvent(OnClick_BtnBuy);
        tm.Find<Button>("CloseButton").AddEvent(OnClick_BtnClose);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        SetUp();
    }

    public void OnPurchaseCreate()
    {
    }

    public void OnPaymentSucceed()
    {
        Sound.Play("meta_coin_2", false);
    }

    public void OnPurchaseFinished(PurchaseResponse response)
    {
        if (null != Profile.instance)
        {
            // The sale button's visibility follows the current sale state.
            Profile.instance.SetSaleButtonVisible(UserInfoManager.instance.HasSale());
        }
        // NewCoin from the response is the total the animation runs toward, spreading from the
        // parent transform.
        Profile.instance.UpdateCoinAnimation(response.NewCoin, Profile.AniType.SPREAD, transform.parent);
        Close();
    }

    public void OnPurchaseFailed(string errorMessage)
    {
    }

    private void SetUp()
    {
        UpdateUI();

        NetworkManager.instance.GetPiggyBankInfo((bool b) =>
        {
        });
    }

    private void UpdateUI()
    {
        NetworkManager.instance.GetPiggyBankList((PiggyBank[] list) =>
        {
        });
    }

    public void OnClick_BtnBuy()
    {
        Sound.Play("Meta_se_button_1", false);

        string log = "dd";
        NetworkManager.Log(ActionLog.CATEGORY.ORB, ActionLog.ACTION.ORB_GET_NOW_BUTTON, log);

        NetworkManager.instance.BreakThePiggyBank((BreakThePiggyBankResponse result) =>
        {
            // An empty bank is refused (no result) and the popup stays.
            if (result == null)
                return;
            // The coin animation uses the new total returned by the server, then the popup closes.
            Profile.instance.UpdateCoinAnimation(result.NewCoin, Profile.AniType.SPREAD, transform.parent);
            Close();
        });
    }

    public void OnClick_BtnClose()
    {
        Close();
    }
}
