/*
 * Runs a coin shop popup with six product rows that are built once from a template, filled from a
 * server product list, and animated in before their buy buttons unlock. Init locks the buttons.
 * SetUp writes prices and starts InitAni, which chains into InitExtraAni and only then enables
 * buying. Two one-second UniRx timers run alongside: one counts down an active coupon and closes
 * the popup when it expires, and the other waits for the next free shop bonus and then refetches
 * it. A purchase that uses up the coupon refetches products and bonus info and runs SetUp again.
 */
using PRIVORA.Data;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using PRIVORA;
using TMPro;

public class UIPopup_Buy : UIPopup
{
    /// <summary>
    /// Duration in seconds of the coin and bonus-percent count-up tweens, set in Awake.
    /// </summary>
    private float cointween;
    private Button CloseBtn;

    [SerializeField]
    private Sprite EnabledButtonSprite;
    [SerializeField]
    private Sprite DisabledButtonSprite;

    [SerializeField]
    private Sprite ProductBg;
    [SerializeField]
    private Sprite PopularSprite;
    [SerializeField]
    private Sprite PopularBg;
    [SerializeField]
    private Sprite BestValueSprite;
    [SerializeField]
    private Sprite BestValueBg;

    [SerializeField]
    private Transform bg;
    [SerializeField]
    private Products item;
    [SerializeField]
    private Transform _popularvalue;

    /// <summary>
    /// The six row instances. The parallel arrays below hold each row's parts at the same index, so
    /// a product's position in the list is also its row index.
    /// </summary>
    private Products[] products = null;
    /// <summary>
    /// Vertical spacing between rows: row i sits i * itemheight below the template's y.
    /// </summary>
    public float itemheight;

    [SerializeField]
    private Transform _couponapplied;
    [SerializeField]
    private Transform _coinAdditional;


    [SerializeField]
    private Text _txtcoupontimer;
    private IDisposable _couponObservable;
    DateTime EndDate;

    public Animator[] m_extra6;
    private Animator[] m_extraCoupon;
    private Text[] m_extraText = null;
    private Text[] m_coinsText = null;
    private Text[] m_priceText = null;
    private Button[] _btnBuyButtonSelect = null;

    public Button _btnBonusCoin;
    public Transform _coinClickAni;
    private IDisposable _bonusObservable = null;
    /// <summary>
    /// Whether the free bonus can be collected now; CheckBonus only acts while this is false.
    /// </summary>
    private bool _isBonusAvailable = true;

    private Product[] _listProduct = null;

    /// <summary>
    /// Local time when the next bonus becomes available, computed from the server's
    /// RemainingTimeToNext.
    /// </summary>
    private DateTime BonusRemainTime;

    /// <summary>
    /// Set after OnEnable's first SetUp so later enables skip it; OnPurchaseFailed clears it so the
    /// next enable runs SetUp again.
    /// </summary>
    private bool isEnable = false;

    /// <summary>
    /// Set when a purchase used up the coupon, so Destroy reports the coupon use to Profile.
    /// </summary>
    private bool _isCouponBuy = false;
    protected override void Awake()
    {
        base.Awake();

        cointween = 0.9f;
        // Every array is sized six to match the rows built below, and later code indexes them by
        // product position.
        products = new Products[6];
        m_extra6 = new Animator[6];
        m_extraCoupon = new Animator[6];
        _btnBuyButtonSelect = new Button[6];
        m_extraText = new Text[6];
        m_coinsText = new Text[6];
        m_priceText = new Text[6];
        // Coupon state is read once here to hide the per-row extra and coupon animators; InitAni
        // reads it again when product data arrives.
        var iscoupon = UserInfoManager.instance.UserCouponData == null ? false : true;

        for( int i=0;i<6;i++)
        {
            Products product = Instantiate(item, bg);
            product.index = i;
            product.name = "item"+i.ToString();
            products[i] = product;
            products[i].transform.GetComponent<Image>().sprite = ProductBg;
            products[i].transform.localPosition = new Vector3(0, item.transform.localPosition.y - itemheight * i, 0);

            // Shows i+1 icon children, counted from the end. For row 2 with five children, count 0
            // to 2 activate children 4, 3 and 2 and hide the rest, so each lower row shows one
            // more icon.
            for (int count = 0; count < products[i].transform.Find("icon").childCount; count++)
            {
                products[i].transform.Find("icon").GetChild(
                    products[i].transform.Find("icon").childCount - (count+1)).SetActive(count <= i);
            }
            products[i].gameObject.SetActive(true);
            m_extra6[i] = product.m_extra6;
            m_extra6[i].gameObject.SetActive(!iscoupon);
            m_extraCoupon[i] = product.m_extraCoupon;
            m_extraCoupon[i].gameObject.SetActive(!iscoupon);
            _btnBuyButtonSelect[i] = product._btnBuyButtonSelect;
            // Copies the loop index so each button's closure keeps its own row; a captured
            // for-loop variable would give every handler the final value.
            var OnClickIdx = i;
            _btnBuyButtonSelect[i].AddEvent(() => { OnClick(OnClickIdx); });
            m_extraText[i] = product.m_extraText;
            m_coinsText[i] = product.m_coinsText;
            m_priceText[i] = product.m_priceText;
            m_extra6[i].Play("UIPopup_Buy_ExtraOn", 0, 0f);
            
            if (m_extraText[i] != null)
            {
                m_extraText[i].text = "0%";
            }
            m_coinsText[i].text = "0";
            m_priceText[i].text = string.Empty;
            // Hides the holder of the first row's bonus-percent text. It runs on every pass but
            // only ever touches row 0.
            m_extraText[0].transform.parent.SetActive(false);

        }
        CloseBtn = transform.Find<Button>("Dialog/CloseButton");
        CloseBtn.AddEvent(OnClick_BtnClose);
    }

	public override void Init(params object[] args_){

		base.Init(args_);
		InitUI();
	}

    /// <summary>
    /// Precondition: listProduct_ has at most six entries, one per row. A null list is ignored,
    /// which covers OnEnable running before any list has arrived.
    /// </summary>
    public void SetUp( Product[] listProduct_ )
    {
        if (listProduct_ == null)
            return;
     
        _listProduct = listProduct_;

        if (UserInfoManager.instance.shopBonus == null)
        {
            _isBonusAvailable = false;
            _btnBonusCoin.gameObject.SetActive(false);
        }
        else
        {
            _btnBonusCoin.gameObject.SetActive(true);
            // Starts the bonus button 10 units to the right; InitAni's MoveBtn(-1) tweens it back
            // left by 10 after 0.9 s.
            _btnBonusCoin.transform.position += Vector3.right * 10;

            SetupBonus();
        }

        for( int i =0;i<_listProduct.Length;i++)
        {
            // Example: a price of 1234.5 shows as US$1,234.50 and 0.99 shows as US$0.99.
            m_priceText[i].text = listProduct_[i].Price.ToString("US$#,0.00");
        }
        
        StartCoroutine(InitAni(listProduct_));

        SetCouponTimer();
    }
    /// <summary>
    /// Reveals the rows in sequence, adding 0.1 s per row when a coupon is active. It then waits
    /// for InitExtraAni to finish before enabling the buy buttons, so no purchase can start
    /// mid-animation.
    /// </summary>
    IEnumerator InitAni(Product[] listProduct_)
    {
        StartCoroutine(MoveBtn(-1));
        var iscoupon = UserInfoManager.instance.UserCouponData == null ? false : true;
        _couponapplied.gameObject.SetActive(iscoupon);

        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < _listProduct.Length; i++)
        {
            if (iscoupon)
            {
                yield return new WaitForSeconds(0.1f);
                m_extra6[i].Show();
            }

            // RecommendType 1 picks the popular sprites and 2 the best-value ones. Any other
            // positive value gets the badge with the template's sprite, and the row keeps
            // ProductBg.
            if (listProduct_[i].RecommendType > 0)
            {
                var popularvalue = Instantiate(_popularvalue, products[i].transform);
                popularvalue.localPosition = new Vector3(_popularvalue.localPosition.x, 0, 0);
                if (listProduct_[i].RecommendType == 1)
                {
                    products[i].transform.GetComponent<Image>().sprite = PopularBg;
                    popularvalue.transform.Find("Image").GetComponent<Image>().sprite = PopularSprite;
                }
                else if(listProduct_[i].RecommendType == 2)
                {
                    products[i].transform.GetComponent<Image>().sprite = BestValueBg;
                    popularvalue.transform.Find("Image").GetComponent<Image>().sprite = BestValueSprite;
                }

                popularvalue.gameObject.SetActive(true);
            }

            Product p = listProduct_[i];
            // Type 4 rows show their bonus through the coupon item instead of the tweened percent
            // text.
            if(p.Type == 4)
            {
                products[i]._item_Coupon.SetUp(p.BonusPercent);
            }
            else
            {
                if (m_extraText[i] != null)
                {
                    m_extraText[i].gameObject.AddTween(new TweenText(0, listProduct_[i].BonusPercent, cointween, (n) => { return Util.ToNumber(n) + "%"; }));
                }
            }

            // Counts up to base plus bonus coins over cointween seconds; for example, 1000 base
            // and 200 bonus ends at 1200, formatted by Util.ToNumber.
            m_coinsText[i].gameObject.AddTween(new TweenText(0, listProduct_[i].BaseCoin + listProduct_[i].BonusCoin, cointween, (n) => { return Util.ToNumber(n); }));
        }
        yield return new WaitForSeconds(0.3f);
        // Yielding the enumerator runs InitExtraAni to completion inside this coroutine before the
        // loop below enables the buttons.
        yield return InitExtraAni(listProduct_, iscoupon);

        for (int i = 0; i < _listProduct.Length; i++)
        {
            _btnBuyButtonSelect[i].interactable = true;
            _btnBuyButtonSelect[i].transform.GetComponent<Image>().sprite = EnabledButtonSprite;
        }
    }

    /// <summary>
    /// Plays each row's extra or coupon animation 0.1 s apart. With a coupon it also writes each
    /// row's bonus into the _coinAdditional overlay, shows that overlay once at the second row, and
    /// hides it 1 s after the last row. The coupon sound starts in parallel, 0.4 s in.
    /// </summary>
    IEnumerator InitExtraAni( Product[] listProduct_, bool isCoupoon_ )
    {
        if (isCoupoon_)
        {
            StartCoroutine(SoundCouponAdditional());
        }
        
        yield return new WaitForSeconds(0.09f);
        for (int i = 0; i < _listProduct.Length; i++)
        {
            if (isCoupoon_)
            {
                string itemname = string.Format("item {0}", i + 1);
                TextMeshProUGUI text = _coinAdditional.Find<TextMeshProUGUI>(itemname);
                // A row with no matching overlay text is skipped entirely, including its 0.1 s
                // wait and its coupon animator.
                if (null == text) continue;

                // Coupon type 1 shows the bonus as a multiplier and other types show it as a
                // percent, so BonusPercent 20 becomes X20 or 20%.
                if (UserInfoManager.instance.UserCouponData.CouponData.Type == 1)
                {
                    text.text = "X" + _listProduct[i].BonusPercent.ToString();
                }
                else
                {
                    text.text = _listProduct[i].BonusPercent.ToString() + "%";
                }

                m_extra6[i].Play("UIPopup_Buy_CouponOn", 0, 0f);

                if (i == 1)
                {
                    _coinAdditional.Show();
                }
            }
            else
            {
                m_extra6[i].Play("UIPopup_Buy_ExtraOn", 0, 0f);
            }

            yield return new WaitForSeconds(0.1f);
            if (isCoupoon_)
            {
                m_extraCoupon[i].Show();
            }
        }

        yield return new WaitForSeconds(1f);
        _coinAdditional.Hide();
    }
    IEnumerator SoundCouponAdditional()
    {
        yield return new WaitForSeconds(0.4f);
        Sound.Play("Meta_Fx_coupon");
    }
    private void SetCouponTimer()
    {
        if(UserInfoManager.instance.UserCouponData == null)
        {
            return;
        }
        StartCouponTimer();
    }
    /// <summary>
    /// Disposes any earlier subscription first so only one countdown ticks. Repeat over a
    /// one-second Timer fires once per second, and AddTo ends the subscription with this object.
    /// </summary>
    private void StartCouponTimer()
    {
        if(_couponObservable != null)
        {
            _couponObservable.Dispose();
        }

        _couponObservable = Observable.Repeat(Observable.Timer(TimeSpan.FromSeconds(1f))).Subscribe(_ =>
        {
            CheckCouponTime();
        }).AddTo(gameObject);
    }
    private void CheckCouponTime()
    {
        bool enableBtn = UpdateCouponTime();
        if (enableBtn == true)
        {
            StopCouponTimer(true);
        }
    }
    /// <summary>
    /// Returns true once the coupon's end date has passed. More than a day left shows whole days
    /// (e.g. "2 days"), less shows the TimeSpan text, and an expired coupon shows a dash
    /// placeholder.
    /// </summary>
    private bool UpdateCouponTime()
    {
        TimeSpan ts = Util.GetRemaindTime(UserInfoManager.instance.UserCouponData.EndDate.Ticks);
        if (0 < ts.TotalSeconds)
        {
            if (0 < ts.Days)
            {
                _txtcoupontimer.text = string.Format("{0} days", ts.Days.ToString());
            }
            else
            {
                _txtcoupontimer.text = string.Format("{0}", ts.ToString());
            }
        }
        else
        {
            _txtcoupontimer.text = "- : - : -";
        }

        return (ts.TotalSeconds <= 0);
    }
    /// <summary>
    /// Passing true means the coupon expired, so the popup closes and an expiry notice opens. A
    /// purchase that used the coupon passes false, so the popup stays open.
    /// </summary>
    private void StopCouponTimer(bool isPopup_)
    {
        if (_couponObservable != null)
        {
            _couponObservable.Dispose();
            _couponObservable = null;
        }
        if(isPopup_)
        {
            Close();
            UIManager.instance.OpenPopup_OneBtn("Sorry. This coupon has expired.");
        }
        
    }

    /// <summary>
    /// Refreshes bonus state on every enable. SetUp runs only on the first enable, or on the next
    /// one after a failed purchase.
    /// </summary>
    private void OnEnable()
    {
        SetupBonus();
        if (!isEnable)
        {
            SetUp(_listProduct);
            isEnable = true;
        }
    }

    /// <summary>
    /// Reports the coupon to Profile only if a purchase used it up while this popup was open.
    /// </summary>
    public override void Destroy()
    {
        if (_isCouponBuy)
        {
            Profile.instance.UpdateBuyCoupon(UserInfoManager.instance.UserCouponData);
        }
        base.Destroy();
    }

    /// <summary>
    /// Locks every buy button and hides the bonus button until SetUp and InitAni unlock them.
    /// </summary>
    private void InitUI()
    {
        _btnBonusCoin.gameObject.SetActive(false);
        for (int i = 0; i < 6; i++)
		{
			_btnBuyButtonSelect[i].interactable = false;
            _btnBuyButtonSelect[i].transform.GetComponent<Image>().sprite = DisabledButtonSprite;
		}
    }

    private void StartBonusTimer()
    {
        if (_bonusObservable != null)
        {
            _bonusObservable.Dispose();
        }

        _bonusObservable = Observable.Repeat(Observable.Timer(TimeSpan.FromSeconds(1f))).Subscribe(_ =>
        {
            CheckBonus();
        }).AddTo(gameObject);
    }

    private void StopBonusTimer()
    {
        if (_bonusObservable != null)
        {
            _bonusObservable.Dispose();
            _bonusObservable = null;
        }
    }

    /// <summary>
    /// While the bonus is unavailable and the countdown reaches zero, this stops ticking and asks
    /// the server for fresh bonus info. SetupBonus then either shows the button or restarts the
    /// countdown.
    /// </summary>
    private void CheckBonus()
    {
        if (_isBonusAvailable == false && UpdateBonusTime())
        {
            StopBonusTimer();
            NetworkManager.instance.GetShopBonusInfo((bonus) =>
            {
                UserInfoManager.instance.shopBonus = bonus;
                SetupBonus();
            });
        }
    }

    /// <summary>
    /// Shows the bonus button when the bonus can be collected. Otherwise it hides the button and
    /// counts down to now plus RemainingTimeToNext seconds. A null bonus leaves everything
    /// unchanged.
    /// </summary>
    private void SetupBonus()
    {
        ShopBonus bonus = UserInfoManager.instance.shopBonus;
        if (bonus == null)
        {
            return;
        }

        if (bonus.IsAvailable == true)
        {
            _isBonusAvailable = true;
            _btnBonusCoin.gameObject.SetActive(true);
            StopBonusTimer();
        }
        else
        {
            _isBonusAvailable = false;
            _btnBonusCoin.gameObject.SetActive(false);

            BonusRemainTime = DateTime.Now.AddSeconds(bonus.RemainingTimeToNext);
            StartBonusTimer();
        }
    }

    /// <summary>
    /// Converts the 100-ns tick difference to whole seconds by truncating: 25,000,000 ticks is 2 s,
    /// and under one second left counts as 0, so this returns true up to a second early.
    /// </summary>
    private bool UpdateBonusTime()
    {
        TimeSpan ts;

        long diffTicks = BonusRemainTime.Ticks - DateTime.Now.Ticks;
        long diffSec = (long)(diffTicks * 0.0000001);

        if (0 <= diffSec)
        {
            ts = TimeSpan.FromSeconds(diffSec);
        }

        return (diffSec <= 0);
    }

    /// <summary>
    /// Returns null for an index at or past the end of the list.
    /// </summary>
    public Product Get( int index )
    {
        if (index >= _listProduct.Length)
            return null;
        
        return _listProduct[index];
    }
    public void OnBuy( int id )
    {
        Sound.Play("Meta_se_button_1");
    }
    
    /// <summary>
    /// The index maps straight to the row set up at that position. The click is logged with name
    /// and price, then the purchase is made by product name.
    /// </summary>
    public void OnClick(int index)
    {
        Sound.Play("Meta_se_button_1");

        Product product = _listProduct[index];
        string name = product.Name;
        
        //Log
        NetworkManager.Log(ActionLog.CATEGORY.BUY, ActionLog.ACTION.BUY_BUY_BUTTON, string.Format("{0}, {1}", name, product.Price));

        InAppPurchaseManager.instance.Buy(name, OnPurchaseFinished, OnPurchaseFailed);
    }

    /// <summary>
    /// Animates the new coin total. If the user held a coupon and the response carries none, the
    /// coupon was used: its timer stops without the expiry popup, the buy is flagged for Destroy,
    /// and products then bonus info are refetched before SetUp rebuilds the rows, with the
    /// network-loading flag held true throughout. The response coupon is passed to GameManager in
    /// either case.
    /// </summary>
    public void OnPurchaseFinished(PurchaseResponse response)
    {
        Profile.instance.UpdateCoinAnimation(response.NewCoin, Profile.AniType.SPREAD, transform.parent, null);

        if (UserInfoManager.instance.UserCouponData != null && response.Coupon == null)
        {
            _isCouponBuy = true;

            StopCouponTimer(false);

            GameManager.IsNetworkLoading = true;
            NetworkManager.instance.GetProductList((productList) =>
            {
                NetworkManager.instance.GetShopBonusInfo(bonus =>
                {
                    UserInfoManager.instance.shopBonus = bonus;
                    SetUp(productList);
                    GameManager.IsNetworkLoading = false;
                });
            });
        }

        GameManager.instance.UpdateUserCoupon(response.Coupon);

        return;
    }
    public void OnPurchaseFailed(string errorMessage)
    {
        isEnable = false;
    }

    private void PlayCoin2Audio()
    {
        Sound.Play("meta_coin_2");
    }

    private void OnClick_BtnClose()
    {
        Close();
    }

    /// <summary>
    /// Locks the close button until the outcome is known: zero coins unlock it at once, otherwise
    /// ShowGetCoin's MoveBtn unlocks it after 0.9 s. The follow-up fetch stores the new bonus even
    /// when null, and unlike SetupBonus it leaves hiding the button to MoveBtn.
    /// </summary>
    public void OnCollectBonus()
    {
        CloseBtn.interactable = false;
        Sound.Play("Meta_se_button_1");

        StartCoroutine(ShowClickAni());
        NetworkManager.Log(ActionLog.CATEGORY.BONUSCOIN, ActionLog.ACTION.COLLECTBONUS, UserInfoManager.instance.shopBonus.Coin.ToString());
        NetworkManager.instance.CollectShopBonus(UserInfoManager.instance.shopBonus, (bonus) =>
        {
            if (bonus.Coin <= 0)
            {
                CloseBtn.interactable = true;
            }
            if(bonus.Coin > 0)              
            {
                Sound.Play("meta_coin_2");
                ShowGetCoin();                
            }
                
            NetworkManager.instance.GetShopBonusInfo((newShopBonus) =>
            {
                UserInfoManager.instance.shopBonus = newShopBonus;
                if (newShopBonus == null)
                {
                    return;
                }

                if (newShopBonus.IsAvailable == true)
                {
                    _isBonusAvailable = true;
                    _btnBonusCoin.gameObject.SetActive(true);
                    StopBonusTimer();
                }
                else
                {
                    _isBonusAvailable = false;

                    BonusRemainTime = DateTime.Now.AddSeconds(newShopBonus.RemainingTimeToNext);
                    StartBonusTimer();
                }
            });
        });
    }

    IEnumerator ShowClickAni()
    {
        _coinClickAni.SetActive(true);
        yield return new WaitForSeconds(1f);
        _coinClickAni.SetActive(false);
    }

    /// <summary>
    /// Adds the stored bonus coins to the balance at once and flies coin particles from just up and
    /// left of the button to the profile coin icon. After 0.9 s it counts the profile text up from
    /// the old total to the new one; for example, 5000 plus a 300 bonus tweens from 5000 to 5300.
    /// </summary>
    public void ShowGetCoin()
    {
        long oldcoin = UserInfoManager.Point.Coin;
        long newcoin = UserInfoManager.Point.Coin + UserInfoManager.instance.shopBonus.Coin;

        UserInfoManager.Point.UpdateCoin(newcoin, false);
        
        EmitAnimator.Create("meta/Prefab/EmitCoin_SB",
            _btnBonusCoin.transform.position + new Vector3(-1,1,0),
            Profile.instance.coinImage.position);

        Observable.Timer(TimeSpan.FromSeconds(.9f)).Subscribe(_ =>
        {
            Profile.instance.TextCoin.gameObject.AddTween(new TweenText(oldcoin, newcoin, .9f, (n) => { return Util.ToNumber(n); }));
        }).AddTo(gameObject);

        StartCoroutine(MoveBtn(1));
    }

    /// <summary>
    /// i = 1 slides the button 10 units right and then hides it; i = -1 slides it 10 units left and
    /// then re-enables it. The button stays locked during the move, and the close button unlocks
    /// 0.9 s in.
    /// </summary>
    IEnumerator MoveBtn(int i)
    {
        _btnBonusCoin.interactable = false;
        yield return new WaitForSeconds(.9f);

        _btnBonusCoin.gameObject.AddTween(new TweenMove(_btnBonusCoin.transform.position.x + i * 10, _btnBonusCoin.transform.position.y, _btnBonusCoin.transform.position.z, 1f, Tween.easeOutCirc));

        CloseBtn.interactable = true;

        yield return new WaitForSeconds(.9f);
        if (i>0)
        {
            _btnBonusCoin.gameObject.SetActive(false);
        }
        else
        {
            _btnBonusCoin.interactable = true;
        }
    }
}
