/*
 * Fills the two labels of a coupon reward item: the discount or multiplier value and how many days
 * it lasts. One SetUp takes a coupon and shows that coupon's own Increment. The other takes the
 * value separately and reads the coupon from UserInfoManager, preferring the user's coupon over
 * the default one. Both paths store _coupon before UpdateIncrement and UpdateDay run, because
 * those two read its Type and ExpiryDate.
 */
using PRIVORA.Data;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// =========================================================
/// <para> 
/// #. 쿠폰 보상 으로 제공 된 쿠폰 정보 
/// </para>
/// </summary>
public class Item_Coupon : MonoBehaviour
{
    #region ======================== [ private_var ]
    [SerializeField]
    private TextMeshProUGUI _txtIncrement;          //, 할인 증가율
    [SerializeField]
    private TextMeshProUGUI _txtDay;                //, 쿠폰 지속 일수

    private Coupon _coupon;
    #endregion ======================== [ private_var ]

    #region ======================== [ public_func ]
    public void SetUp(PRIVORA.Data.Coupon coupon_)
    {
        _coupon = coupon_;

        UpdateIncrement(_coupon.Increment);
        UpdateDay();
    }

    public void SetUp(float Increment_)
    {
        // The user's own coupon wins over the default; if both are null, _coupon keeps whatever an
        // earlier SetUp stored.
        if (UserInfoManager.instance.UserCouponData != null)
            _coupon = UserInfoManager.instance.UserCouponData.CouponData;
        else if (UserInfoManager.instance.UserCouponDefault != null)
            _coupon = UserInfoManager.instance.UserCouponDefault.CouponData;
        // Returns with the labels untouched only when no coupon has ever been found.
        if (_coupon == null)
            return;
        
        UpdateIncrement(Increment_);
        UpdateDay();
    }

    #endregion


    #region ======================== [ private_func ]
    private void UpdateIncrement(float Increment_)
    {
        // Type 1 is a multiplier, so an increment of 2 shows as "X2"; any other type shows as a
        // percentage, "2%".
        if (_coupon.Type == 1)
        {
            //쿠폰타입의 경우 코인양에 배수 증가 기능이되어 이를 쿠폰UI에 맞춰 보여지게 수정
            _txtIncrement.text = "X" + Increment_.ToString();
        }
        else
        {
            _txtIncrement.text = Increment_.ToString() + "%";
        }
    }

    private void UpdateDay()
    {
        // ExpiryDate is printed as-is in front of the suffix, for example 7 becomes "7 DAYS ONLY".
        _txtDay.text = _coupon.ExpiryDate.ToString() + " DAYS ONLY";
    }
    #endregion ======================== [ private_func ]
}
