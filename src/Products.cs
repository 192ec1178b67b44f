/*
 * Holds the Inspector-assigned pieces of one store product entry: an index, two animators, a buy
 * button, three text fields and a coupon item; it has no methods.
 */
using UnityEngine;
using PRIVORA;
using PRIVORA.Data;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;

public class Products : MonoBehaviour
{
    public int index;
    public Animator m_extra6;
    public Animator m_extraCoupon;
    public Button _btnBuyButtonSelect;
    public Text m_extraText;
    public Text m_coinsText;
    public Text m_priceText;
    public Item_Coupon _item_Coupon;

}
