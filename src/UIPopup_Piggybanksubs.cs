/*
 * Offers the gold piggy bank for purchase. Init takes a PiggyBank as its first argument and keeps
 * its Name as the store product, and the buy button passes that name to InAppPurchaseManager. A
 * flag blocks a second purchase while one is pending, and both the success and failure callbacks
 * clear it. On success the popup animates the new coin total, updates the shared piggy bank state
 * and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;
using PRIVORA;
using PRIVORA.Data;

public class UIPopup_Piggybanksubs : UIPopup
{
    private PiggyBank piggybankdata;
    private string productName;
    private bool bPurchaseProgress = false;

    protected override void Awake()
    {
        base.Awake();

        transform.Find<Button>("Dialog/CloseButton").AddEvent(OnClick_BtnClose);
        transform.Find<Button>("Dialog/BuyButton").AddEvent(OnClick_BtnBuy);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);
        // With no arguments productName stays null; otherwise args_[0] must be a PiggyBank, since
        // its Name is read directly.
        if (args_.IsNullOrEmpty()) return;
        piggybankdata = args_[0] as PiggyBank;

        productName = piggybankdata.Name;

        InitUI();
    }

    private void InitUI()
    {

    }

    private void OnClick_BtnClose()
    {
        Close();
    }

    private void OnClick_BtnBuy()
    {
        if (bPurchaseProgress)
        {
            return;
        }
        bPurchaseProgress = true;

        Sound.Play("Meta_se_button_1");
        
        NetworkManager.Log(ActionLog.CATEGORY.ORB, ActionLog.ACTION.ORB_GET_NOW_BUTTON, productName);

        InAppPurchaseManager.instance.Buy(productName, OnPurchaseFinished, OnPurchaseFailed);
    }

    private void OnPurchaseFinished(PurchaseResponse response)
    {
        bPurchaseProgress = false;
        // response.PiggyBank replaces the shared piggy bank state, the same update the break
        // request in UIPopup_Piggybank makes.
        Profile.instance.UpdateCoinAnimation(response.NewCoin, Profile.AniType.SPREAD, transform.parent);

        GameManager.instance.PiggybankState.UpdateInitStatus(response.PiggyBank);

        Close();
    }

    private void OnPurchaseFailed(string errorMessage)
    {
        bPurchaseProgress = false;
    }
}
