/*
 * Shows a coupon popup in one of two modes, chosen by the first Init argument. In gift mode an
 * event coupon is fetched, then claimed from the server; in owned-coupon mode it shows a countdown
 * to the coupon's end date and sends the player to the store. In gift mode both the use and close
 * buttons claim the coupon, play the apply animation and then close, and bProcess blocks repeat
 * taps while that runs. isCouponBuy is set when a claim starts, so Destroy passes the updated
 * coupon data to Profile once the popup is gone.
 */
using PRIVORA.Data;
using I2.Loc;
using RenbeVik.InfinityScrollView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPopup_Coupon : UIPopup
{
    [SerializeField] private Animator _aniPopupCoupon;
    [SerializeField] private Item_Coupon _item_Coupon;
    [SerializeField] private Transform _tmRemaindTime;
    [SerializeField] private Text _txtRemaindTime;
    [SerializeField] private Text _txtUseCoupon;
    [SerializeField] private Text _txtCouponContent;

    private UserCoupon _userCoupon;
    private CouponEvent _couponEvent;
    private bool _isCouponGift;
    private bool isCouponBuy;
    private bool bProcess;

    public override void OnBackKeyEvent()
    {
        OnClick_BtnClose();
    }

    public override void Destroy()
    {
        base.Destroy();

        if (isCouponBuy)
        {
            Profile.instance.UpdateBuyCoupon(UserInfoManager.instance.UserCouponData);
        }
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        // Any bool as the first argument selects gift mode, whatever its value. Any other argument
        // is cast with as, so an object that is not a UserCoupon gives null and the coupon setup
        // is skipped.
        _isCouponGift = args_[0] is bool;

        if (_isCouponGift)
        {
            ProcessCouponGift();
        }
        else
        {
            ProcessCoupon(args_[0] as UserCoupon);
        }
    }

    private void ProcessCouponGift()
    {
        _tmRemaindTime.Hide();
        _txtCouponContent.text = "Coupon will be sent to your inbox when you apply this coupon. This Coupon will be applied to all the products in the Coin Store.";
        _txtUseCoupon.text = "Coupon Apply";

        NetworkManager.instance.GetEventCoupon((CouponEvent couponEvent_) =>
        {
            if (null != couponEvent_)
            {
                _couponEvent = couponEvent_;
                _item_Coupon.SetUp(couponEvent_.CouponData);
            }
        });
    }

    private void ProcessCoupon(UserCoupon userCoupon_)
    {
        _tmRemaindTime.Show();
        _txtCouponContent.text = "Coupon has been applied to all Coin Store products. This coupon is valid for 3 days after issued.";
        _txtUseCoupon.text = "USE COUPON";

        _userCoupon = userCoupon_;

        if (null != _userCoupon)
        {
            _item_Coupon.SetUp(_userCoupon.CouponData);
            // The countdown text is only written by CheckRemaindTime, which is handed to
            // Util.TimerSecond bound to this gameObject.
            Util.TimerSecond(gameObject, () => CheckRemaindTime());
        }
    }

    private void CheckRemaindTime()
    {
        TimeSpan remainTime = Util.GetRemaindTime(_userCoupon.EndDate.Ticks);

        // Only a positive remainder under one day is drawn as HH:MM, with the seconds dropped; for
        // example 5 h 7 min 40 s shows 05:07. A remainder of a day or more leaves the text as it
        // was, and an expired one shows 00:00.
        if (remainTime.Ticks > 0 && remainTime.Days <= 0)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(remainTime.Hours.ToString("00"));
            builder.Append(":");
            builder.Append(remainTime.Minutes.ToString("00"));

            _txtRemaindTime.text = builder.ToString();
        }
        else if (remainTime.Ticks <= 0)
        {
            _txtRemaindTime.text = "00:00";
        }
    }

    public void OnClick_BtnUseCoupon()
    {
        if (bProcess)
        {
            return;
        }

        if (_isCouponGift)
        {
            isCouponBuy = true;

            // The loading flag is cleared in the claim callback, but bProcess is never reset, so
            // the popup takes one claim and then closes through the animation.
            GameManager.IsNetworkLoading = true;
            bProcess = true;
            NetworkManager.instance.ReceiveEventCoupon((UserCoupon userCoupon_) =>
            {
                GameManager.IsNetworkLoading = false;
                GameManager.instance.UpdateUserCoupon(userCoupon_);
                StartCoroutine(CouponApplyAni());
            });
        }
        else
        {
            // The popup closes before the store is opened.
            Close();
            Profile.instance.OnBuyButton();
        }
    }

    public void OnClick_BtnClose()
    {
        if (bProcess)
        {
            return;
        }

        if (_isCouponGift)
        {
            // Closing a gift popup claims the coupon exactly as the use button does.
            isCouponBuy = true;

            GameManager.IsNetworkLoading = true;
            bProcess = true;
            NetworkManager.instance.ReceiveEventCoupon((UserCoupon userCoupon_) =>
            {
                GameManager.IsNetworkLoading = false;
                GameManager.instance.UpdateUserCoupon(userCoupon_);
                StartCoroutine(CouponApplyAni());
            });
        }
        else
        {
            Close();
        }
    }

    IEnumerator CouponApplyAni()
    {
        _aniPopupCoupon.Play("UIPopup_Coupon_apply", 0, 0);

        // Waits for the length of the third clip in the controller's clip list before closing.
        yield return new WaitForSeconds(_aniPopupCoupon.runtimeAnimatorController.animationClips[2].length);

        Close();
    }
}
