using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sale offer opened from the sale button: the season offer the server has on, otherwise the
/// first-buy offer, with its coins and old and new price. Buying goes to billing.
/// </summary>
public class UIPopup_Special : UIPopup
{
    private string _productName;
    private Button _btnBuy;

    protected override void Awake()
    {
        base.Awake();

        _btnBuy = transform.Find("Dialog/Btn_Buy").GetComponent<Button>();
        _btnBuy.onClick.AddListener(OnClick_BtnBuy);
        transform.Find("Dialog/CloseButton").GetComponent<Button>().onClick.AddListener(Close);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        // No offer, no buying.
        _btnBuy.interactable = false;
        NetworkManager.instance.GetSaleInfo(json =>
        {
            SaleInfo sale = json.ToObject<SaleInfo>();
            // The season offer wins, and the first-buy offer shows only when there is none. With
            // neither, the buy button stays disabled, so nothing can be bought.
            if (sale?.SeasonOffer != null)
            {
                Show(sale.SeasonOffer.GpName, sale.SeasonOffer.Coin, sale.SeasonOffer.OldPrice, sale.SeasonOffer.NewPrice);
            }
            else if (sale?.FirstBuyOffer != null)
            {
                Show(sale.FirstBuyOffer.Name, sale.FirstBuyOffer.Coin, sale.FirstBuyOffer.OrigPrice, sale.FirstBuyOffer.Price);
            }
        });
    }

    private void Show(string productName_, long coin_, float oldPrice_, float price_)
    {
        // _productName is what OnClick_BtnBuy buys. The button is enabled only once it has been
        // set.
        _productName = productName_;
        _btnBuy.interactable = true;
        // For example, 1500000 coins shows as 1,500,000 and a price of 4.99 as US$4.99. The
        // separators follow the current culture.
        transform.Find("Dialog/Coin").GetComponent<Text>().text = coin_.ToString("#,0");
        transform.Find("Dialog/OldPrice").GetComponent<Text>().text = oldPrice_.ToString("US$#,0.00");
        transform.Find("Dialog/Btn_Buy/Text").GetComponent<Text>().text = price_.ToString("US$#,0.00");
    }

    private void OnClick_BtnBuy()
    {
        Sound.Play("Meta_se_button_1");
        NetworkManager.Log(ActionLog.CATEGORY.BUY, ActionLog.ACTION.BUY_BUY_BUTTON, _productName);
        InAppPurchaseManager.instance.Buy(_productName, OnPurchaseFinished, OnPurchaseFailed);
    }

    private void OnPurchaseFinished(PurchaseResponse response)
    {
        Profile.instance.UpdateCoinAnimation(response.NewCoin, Profile.AniType.SPREAD, transform.parent, null);
        Close();
    }

    private void OnPurchaseFailed(string errorMessage)
    {
    }
}
