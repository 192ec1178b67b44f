using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offer shown when the coins run out in a slot, from the login's bankrupt offers: the free-spin
/// offer starts the slot's bankrupt mode with the offer's bet and spins, and the watch-ad offer
/// grants coins. An offer the login did not send leaves its button off, and so does the free-spin
/// offer outside a slot.
/// </summary>
public class UIPopup_Bankrupt : UIPopup
{
    private BankruptOffer _spinOffer;
    private BankruptOffer _coinOffer;
    private Button _btnFreeSpin;
    private Button _btnWatchAd;

    protected override void Awake()
    {
        base.Awake();

        _btnFreeSpin = transform.Find("Dialog/Btn_FreeSpin").GetComponent<Button>();
        _btnWatchAd = transform.Find("Dialog/Btn_WatchAd").GetComponent<Button>();
        _btnFreeSpin.onClick.AddListener(OnClick_BtnFreeSpin);
        _btnWatchAd.onClick.AddListener(OnClick_BtnWatchAd);
        transform.Find("Dialog/CloseButton").GetComponent<Button>().onClick.AddListener(Close);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        _spinOffer = UserInfoManager.instance.bankruptOffer?.Find(offer => offer.Type == BankruptOffer.OfferType.FREE_SPIN);
        _coinOffer = UserInfoManager.instance.bankruptOffer?.Find(offer => offer.Type == BankruptOffer.OfferType.WATCH_AD);

        _btnFreeSpin.interactable = _spinOffer != null && BaseSlotManager.instance != null;
        _btnWatchAd.interactable = _coinOffer != null;
        if (_spinOffer != null)
        {
            // For example "10 SPINS OF 50,000".
            _btnFreeSpin.transform.Find("Text").GetComponent<Text>().text = $"{_spinOffer.Spin} SPINS OF {_spinOffer.Bet:#,0}";
        }
    }

    private void OnClick_BtnFreeSpin()
    {
        Sound.Play("Meta_se_button_1");
        BankruptOffer offer = _spinOffer;
        NetworkManager.instance.SelectBankruptOffer(offer.ProductId, granted =>
        {
            Close();
            // The server refuses a player who is not bankrupt; the spins are played in a slot only.
            if (!granted || BaseSlotManager.instance == null)
                return;
            UserInfoManager.instance.currentBankruptOffer = offer;
            BaseSlotManager.instance.OnEnterBankrupt();
        });
    }

    /// <summary>
    /// The server answers with the player's coins after the grant, or nothing (0) when it refuses.
    /// </summary>
    private void OnClick_BtnWatchAd()
    {
        Sound.Play("Meta_se_button_1");
        NetworkManager.instance.GetFreeBankruptOffer(_coinOffer.ProductId, coin =>
        {
            if (coin > 0)
                Profile.instance.UpdateCoinAnimation(coin, Profile.AniType.SPREAD, transform.parent);
            Close();
        });
    }
}
