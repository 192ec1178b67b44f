/*
 * Shows the piggy bank popup. On open it fills the labels and the break button from
 * UserInfoManager.Piggy, and a tap on the button asks the server to break the bank. The server
 * reply plays the open animation, updates the shared piggy bank state, and stores the new coin
 * total and the gold piggy bank in fields. The coroutine PiggybankOpenCoinAnim reads those fields
 * to animate coins and close the popup. When a gold piggy bank came back, it also opens
 * UIPopup_Piggybanksubs with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Purchasing;
using PRIVORA;
using PRIVORA.Data;

public class UIPopup_Piggybank : UIPopup
{
    public Sprite[] Piggy;
    public Sprite BtnBuyInactive;    
    private Image BgPiggy;
    Animator _apiggybank;
    PiggyBank piggybankdata;
    private Button BtnBuy;
    private Image BtnBuyImg;
    
    private Text Ratio;    
    private TextMeshProUGUI TotalSaveCoin;    
    private TextMeshProUGUI TotalSaveValue;
    private Text SaveCoin;

    long newcoin;
    WhiteMaskButton white;
    
    protected override void Awake()
    {
        base.Awake();
        
        BgPiggy = transform.Find<Image>("Dialog/Bg/PiggyImage/piggy");
        _apiggybank = GetComponent<Animator>();
        Ratio = transform.Find<Text>("Dialog/Bg/Text/txt1/Text");
        TotalSaveCoin = transform.Find<TextMeshProUGUI>("Dialog/Bg/Text/txt2/TextMeshPro Text");
        TotalSaveValue = transform.Find<TextMeshProUGUI>("Dialog/Bg/Text/balloon/TextMeshPro Text");
        SaveCoin = transform.Find<Text>("Dialog/Bg/Text/txt2/Text_saved2");

        BtnBuy = transform.Find<Button>("Dialog/useButton");
        BtnBuyImg = transform.Find<Image>("Dialog/useButton");

        transform.Find<Button>("Dialog/CloseButton").AddEvent(OnClick_BtnClose);
        BtnBuy.AddEvent(OnClick_BtnBuy);

        white = BtnBuy.GetComponent<WhiteMaskButton>();

        // The reply to this request is ignored, and SetUp below runs at once with whatever
        // UserInfoManager.Piggy already holds.
        NetworkManager.instance.GetPiggyBankInfo((bool piggy) =>
            {
            });

        SetUp();
    }

    private void SetUp()
    {
        SetUI();
    }

    void SetUI()
    {
        // An empty bank shows the inactive sprite and sets the white mask to full; OnClick_BtnBuy
        // also returns early in this case.
        if (UserInfoManager.Piggy.Balance == 0)
        {         
            BtnBuyImg.sprite = BtnBuyInactive;            
            white.TargetAmount = 1f;
        }
        // The upper bound is twice the ratio, so a FundingRatio of 10 reads "10%~20% ".
        Ratio.text = $"{UserInfoManager.Piggy.FundingRatio.ToString()}%~{(UserInfoManager.Piggy.FundingRatio * 2).ToString()}% ";
        // BonusPercent is a fraction, so 0.2 is shown as "20% Extra".
        SaveCoin.text = $"{Util.ToNumber(UserInfoManager.Piggy.Balance, -1)} + {UserInfoManager.Piggy.BonusPercent * 100}% Extra";

        TotalSaveCoin.text = Util.ToNumber(UserInfoManager.Piggy.BonusBalance, -1);
        // BonusBalance is divided by 100000 for the price label, so 250000 shows as "US$2.5".
        TotalSaveValue.text = $"US${(UserInfoManager.Piggy.BonusBalance / 100000f):#,#0.##}";

        // Types 0 and 1 pick the sprite and the button label; any other type leaves both
        // unchanged.
        if (UserInfoManager.Piggy.Type == 0)
        {      
            BgPiggy.sprite = Piggy[0];            
            BtnBuy.transform.Find<Text>("Text").text = "BREAK NOW FOR FREE";
        }
        else if (UserInfoManager.Piggy.Type == 1)
        {
            BgPiggy.sprite = Piggy[1];
            BtnBuy.transform.Find<Text>("Text").text = "BREAK NOW";
        }
    }

    private void OnClick_BtnClose()
    {
        Close();
    }

    private void OnClick_BtnBuy()
    {
        if (UserInfoManager.Piggy.Balance == 0)
        {
            return; 
        }

        Sound.Play("Meta_se_button_1");
        var param = $"piggybank";

        NetworkManager.Log(ActionLog.CATEGORY.ORB, ActionLog.ACTION.ORB_GET_NOW_BUTTON, param);

        // The loading flag is cleared first thing in the callback, so it is reset even when the
        // result is null.
        GameManager.IsNetworkLoading = true;
        NetworkManager.instance.BreakThePiggyBank(result =>
        {            
            GameManager.IsNetworkLoading = false;
            if (result == null)
            {
                return;
            }

            Sound.Play("meta_fx_piggy");
            // On success the back key is disabled and the button locked, so the bank cannot be
            // broken again while the open animation plays from its first frame.
            IsEnableBackBtn = false;
            _apiggybank.Play("UIPopup_Piggybank_open", 0, 0f);          
            BtnBuy.interactable = false;
            white.TargetAmount = 1f;
            // newcoin and piggybankdata are kept here for PiggybankOpenCoinAnim to read.
            newcoin = result.NewCoin;

            GameManager.instance.PiggybankState.UpdateInitStatus(result.PiggyBank);
            piggybankdata = result.GoldPiggyBank;            
        });
    }   

    IEnumerator PiggybankOpenCoinAnim()
    {
        Profile.instance.UpdateCoinAnimation(newcoin, Profile.AniType.SPREAD, transform.parent);
        // The coin total is refreshed only after the two-second spread animation has had time to
        // run.
        yield return new WaitForSeconds(2f);
        GameManager.instance.UpdateCoin();

        this.Close();

        // The subscription popup opens only when the server returned a gold piggy bank, which is
        // passed as its first argument.
        if (piggybankdata != null)
        {
            Singleton<UIManager>.instance.OpenPopup< UIPopup_Piggybanksubs> (piggybankdata);
        }
    }
}
