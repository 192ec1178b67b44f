/*
 * Runs the player's own header panel: coin counter, level and exp bar, sale and buy buttons, a
 * buy-coupon countdown and a lobby button. Other code reaches it through the static instance set
 * in Awake. Coin changes are written to the stored user points first and then counted up on
 * screen, optionally after a flying-coin effect. The exp bar exists twice, and Exp2X picks which
 * copy and its effects are shown and filled. The coupon countdown is a repeating timer whose
 * handle is kept so it can be replaced, or stopped when the coupon expires or is cleared.
 */
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;
using META.Chat;
using UniRx;
using System;
using static UserInfoManager;

public class Profile : Hidable
{
    public static Profile instance;

    public Text TextCoin;
    public GameObject[] ExpObject;
    public GameObject[] ExpGaugeEffect;
    public GameObject[] ExpGaugeUpEffect;
    public Image[] ExpBar;
    public Text Level;
    public Transform Me;

    long OldCoin;
    long NewCoin;

    float Duration;
    long CurrentCoin;
    float ElapsedTime;

    public enum AniType
    {
        NONE,
        SPREAD,
        SERIAL,
    }

    private UICommon_Profile _commonProfile;

    private void Awake()
    {
        // The most recently awakened Profile becomes the shared instance.
        instance = this;
        base.Awake();

        var Profile = Resources.Load<UICommon_Profile>("UI/Prefab/Common/UICommon_Profile");
        if (null != Profile)
        {
            Transform profileTm = transform.Find("My profile");
            _commonProfile = Singleton<UIManager>.instance.CreateObject<UICommon_Profile>(Profile, profileTm);
        }
        // SetSaleButtonVisible builds SaleTextObj, so it must run before ChangeSaleText reads that
        // array.
        SetSaleButtonVisible(true);
        transform.Hide();

        ChangeSaleText();
    }

    private void Start()
    {
        UpdateBuyCoupon(UserInfoManager.instance.UserCouponData, true);
    }

    public void Init()
    {
        // Resets the coin counters, then refreshes exp, coin and profile only once UserInfoManager
        // exists.
        Duration = 0;
        OldCoin = 0;
        NewCoin = 0;
        CurrentCoin = 0;
        ElapsedTime = 0;

        if (UserInfoManager.instance != null)
        {
            UpdateExp(false);
            UpdateCoin();
            UpdateProfile();
        }
    }

    public Transform coinImage;

    public GameObject SmallBuyButton;
    public GameObject SaleButton;
    public GameObject[] SaleTextObj;
    public GameObject LargeBuyButton;
    public GameObject SaleEffectObj;

    public Image SaleButtonImage;

    private bool SaleButtonVisible;

    public Transform tmLobby = null;
    public Button btnLobby = null;

    [SerializeField]
    private Animator _aniBuyCoupon = null;

    [SerializeField]
    private Transform _btnCouponBack = null;

    [SerializeField]
    private Transform _buyCouponGroup = null;

    [SerializeField]
    private Transform _buyCoupon1 = null;

    [SerializeField]
    private Transform _buyCoupon2 = null;

    [SerializeField]
    private Text _txtBuyCouponTime1 = null;

    [SerializeField]
    private Text _txtBuyCouponTime2 = null;

    [SerializeField]
    private Transform profileSaleEff = null;

    private IDisposable disposable_BuyCoupon;

    public void SetSaleButtonVisible(bool visible)
    {
        SaleButtonVisible = visible;

        SmallBuyButton.SetActive(visible);
        SaleButton.SetActive(visible);
        LargeBuyButton.SetActive(!visible);
        // SaleTextObj gets one slot per entry of Const.CurrentLanguage. Slot i holds child i of
        // profileSaleEff only when that child's name starts with "TEXT", so the children must
        // follow the language order and have names of at least four characters. Other slots stay
        // null.
        SaleTextObj = new GameObject[Const.CurrentLanguage.Length];
        for (int i = 0; i < SaleTextObj.Length; i++)
        {
            string tmpStr = profileSaleEff.GetChild(i).gameObject.name.Substring(0,4);

            if (tmpStr == "TEXT")
            {
                SaleTextObj[i]= profileSaleEff.GetChild(i).gameObject;
            }
        }
    }

    public void OnSaleButton()
    {
        // With the sale button showing, logs the click under lobby or slot and opens the popup for
        // the current sale type; otherwise it behaves as the buy button.
        if (SaleButtonVisible)
        {
            if (GameManager.LobbyMode)
            {
                NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_SALE_BUTTON, string.Empty);
            }
            else
            {
                NetworkManager.Log(ActionLog.CATEGORY.SLOT, ActionLog.ACTION.SLOT_SALE_BUTTON, string.Empty);
            }

            Singleton<UIManager>.instance.OpenPopup(UIManager.GetSpecialPopupName(UserInfoManager.instance.SaleType));
        }
        else
        {
            OnBuyButton();
        }
    }

    public void OnBuyButton()
    {
        if(GameManager.LobbyMode)
        {
            NetworkManager.Log(ActionLog.CATEGORY.LOBBY, ActionLog.ACTION.LOBBY_BUY_BUTTON, string.Empty);
        }
        else
        {
            NetworkManager.Log(ActionLog.CATEGORY.SLOT, ActionLog.ACTION.SLOT_BUY_BUTTON, string.Empty);
        }
        
        GameManager.instance.ShowBuyDialog();
    }
    
    public void UpdateCoin(long precoin = -1)
    {
        Duration = 0;
        // Any running count-up is stopped first so it cannot overwrite the value set here; a
        // negative precoin, the default, means the stored coin.
        TextCoin.gameObject.KillTween();

        if (precoin < 0)
        {
            precoin = UserInfoManager.Point.Coin;
        }
        
        TextCoin.text = Util.ToNumber(precoin);
    }

    public void UpdateCoinAnimation(long newCoin, AniType type = AniType.NONE, Transform trans = null, System.Action act_ = null)
    {
        float Duration = 0.9f;
        var current = UserInfoManager.Point.Coin;

        // The stored coin takes the new value before anything animates, so an increase counts up
        // from the old figure, while a decrease or no change just shows the stored value through
        // UpdateCoin.
        UserInfoManager.Point.UpdateCoin(newCoin, false);

        if (current < newCoin)
        {
            switch (type)
            {
                case AniType.NONE:
                    {
                        TextCoin.gameObject.AddTween(new TweenText(current, newCoin, Duration, n => Util.ToNumber(n)));
                        AniController.Create("meta/Prefab/Normalwin_Profile", coinImage, true);
                    }
                    break;

                case AniType.SPREAD:
                    // trans 파라미터가 null 일 경우 예외 처리입니다.
                    if (null != trans)
                    {
                        Sound.Play("meta_coin_2");

                        EmitAnimator.Create("meta/Prefab/EmitCoinSpread", trans.position, coinImage.position);

                        // Counting starts 1.8 s later, after the spread effect, and only this
                        // branch invokes act_, right after the count starts; without trans nothing
                        // animates and act_ is not called.
                        Observable.Timer(System.TimeSpan.FromSeconds(1.8f)).Subscribe(_ =>
                        {                            
                            TextCoin.gameObject.AddTween(new TweenText(current, newCoin, Duration, n => Util.ToNumber(n)));
                            if (act_ != null)
                                act_();
                        }).AddTo(this.gameObject);
                    }

                    break;

                case AniType.SERIAL:
                    // trans 파라미터가 null 일 경우 예외 처리입니다.
                    if (null != trans)
                    {
                        Sound.Play("meta_coin_1");

                        EmitAnimator.Create("meta/Prefab/EmitCoin_SB", trans.position, coinImage.position);

                        // SERIAL starts counting one second after its coin effect.
                        Observable.Timer(System.TimeSpan.FromSeconds(1f)).Subscribe(_ =>
                        {                            
                            TextCoin.gameObject.AddTween(new TweenText(current, newCoin, Duration, n => Util.ToNumber(n)));
                        }).AddTo(this.gameObject);
                    }

                    break;
            }
        }
        else
        {
            UpdateCoin();
        }
    }

    public void UpdateCoinAnimation(long newCoin, float duration)
    {
        // Unlike the overload above, this one leaves the stored coin untouched and only animates
        // the text from the stored value to newCoin; without an increase it just stops the running
        // count.
        var current = UserInfoManager.Point.Coin;
        
        TextCoin.gameObject.KillTween();

        if (current < newCoin)
        {
            TextCoin.gameObject.AddTween(new TweenText(current, newCoin, duration, n => Util.ToNumber(n)));
            AniController.Create("meta/Prefab/Normalwin_Profile", coinImage, true);
        }        
    }

    public void UpdateLevel(int level)
    {
        // Updates both the shared profile widget's level and this panel's own Level text.
        _commonProfile.UpdateUserLevel(level);
        Level.text = level.ToString();
    }

    void SetExpAmount(float v)
    {
        // Index 1 is the double-exp bar and its effects, index 0 the normal ones.
        int expIndex = UserInfoManager.instance.Exp2X ? 1 : 0;

        ExpBar[expIndex].fillAmount = v;

        Vector3 position = Vector3.zero;
        // The effect's x runs from minus half to plus half of sizeDelta.x: with sizeDelta.x of 200
        // and v of 0.25 it is Lerp(-200, 200, 0.25) / 2 = -50.
        position.x += Mathf.Lerp(-ExpBar[expIndex].rectTransform.sizeDelta.x, ExpBar[expIndex].rectTransform.sizeDelta.x, v) / 2;

        ExpGaugeEffect[expIndex].transform.localPosition = position;
        ExpGaugeUpEffect[expIndex].transform.localPosition = position;
    }

    public void StartExpFullAnimation(int level, bool init = true, bool end = true)
    {
        // init starts the fill at 0 rather than at the current fill, and end fills to 1 rather
        // than to the progress inside the given level.
        float from = 0.0f;
        float to = 1.0f;
        if (!init)
            from = ExpBar[UserInfoManager.instance.Exp2X ? 1 : 0].fillAmount;
        if (!end)
        {
            long currentExp = UserInfoManager.Point.Exp;
            long minExp = (level >= 2 ? GetMaxExp(level - 1) : 0);
            long maxExp = GetMaxExp(level);
            // Progress is measured between the previous level's max exp and this level's: with
            // bounds of 1,000 and 3,000 and 1,500 exp it is 0.25.
            to = (float)(currentExp - minExp) / (float)(maxExp - minExp);
        }

        StartExpEffect();

        DG.Tweening.DOTween.To(var =>
        {
            SetExpAmount(var);
        }, from, to, 2);
    }

    void UpdateLevel()
    {
        int level = UserInfoManager.Point.Level;
        Level.text = level.ToString();
    }

    void StartExpEffect()
    {
        ExpObject[0].SetActive(!UserInfoManager.instance.Exp2X);
        ExpObject[1].SetActive(UserInfoManager.instance.Exp2X);
        ExpBar[0].gameObject.SetActive(!UserInfoManager.instance.Exp2X);
        ExpBar[1].gameObject.SetActive(UserInfoManager.instance.Exp2X);

        int expIndex = UserInfoManager.instance.Exp2X ? 1 : 0;

        ExpGaugeUpEffect[expIndex].SetActive(true);
        
        // The end callback re-reads Exp2X, so after two seconds it hides the up-effect of
        // whichever bar is active by then.
        gameObject.AddTween(new TweenDelay(2).EndEvent(() => ExpGaugeUpEffect[UserInfoManager.instance.Exp2X ? 1 : 0].SetActive(false)));
    }

    public void UpdateExp(bool immediately = false)
    {
        UpdateLevel();

        int level = UserInfoManager.Point.Level;
        long currentExp = UserInfoManager.Point.Exp;
        long minExp = (level >= 2 ? GetMaxExp(level - 1) : 0);
        long maxExp = GetMaxExp(level);
        // Equal bounds leave no range to measure progress in, so the bar is left as it is.
        if (maxExp == minExp)
            return;

        float to = (float)(currentExp - minExp) / (float)(maxExp - minExp);
        float from = ExpBar[UserInfoManager.instance.Exp2X ? 1 : 0].fillAmount;

        // Only a rise animates; a drop, such as the reset after a level-up, or an immediate update
        // sets the fill directly.
        if (!immediately && to - from > 0)
        {
            StartExpEffect();

            DG.Tweening.DOTween.To(var =>
            {
                SetExpAmount(var);
            }, from, to, 2);
        }
        else
        {
            SetExpAmount(to);
        }
    }

    public void UpdatePoint(long precoin = -1)
    {
        UpdateCoin(precoin);
    }

    public void UpdateProfile()
    {
        _commonProfile.SetUp(UserInfoManager.Profile, UserInfoManager.PictureSize.CommonProfile, CommonProfileVisitType.MyProfile);
    }
    
    public void ChangeSaleText()
    {
        string CurLanguage = I2.Loc.LocalizationManager.CurrentLanguage;
        for (int i = 0; i < SaleTextObj.Length; i++)
        {
            // Slots whose child did not start with "TEXT" are skipped; each remaining slot is
            // shown only when its language matches the current localization language.
            if (SaleTextObj[i] == null)
                continue;

            if (Const.CurrentLanguage[i] == CurLanguage)
            {
                SaleTextObj[i].SetActive(true);
            }
            else
            {
                SaleTextObj[i].SetActive(false);
            }
        }
        
    }

    public Transform GetTmProfile()
    {
        // Null when the profile prefab failed to load in Awake.
        if (null == _commonProfile)
            return null;

        return _commonProfile.transform;
    }

    public void OnClick_BtnLobby()
    {
        // From a slot, logs the action, clears the UI sound flag and the inactivity exit, hides
        // chat and returns to the lobby; anywhere else it leaves high-limit mode.
        if (GameManager.instance.CurrentState == GameManager.GameState.SLOT)
        {
            NetworkManager.Log(ActionLog.CATEGORY.SETTING, ActionLog.ACTION.SETTING_TO_LOBBY, string.Empty);
            Sound.Play("Meta_se_button_1");
            Singleton<UIManager>.instance.IsSound = false;
            UserInfoManager.instance.InactivityExit = false;
            ChatDialog.Hide();
            GameManager.instance.BackToLobby();
        }
        else
        {
            NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, ActionLog.ACTION.LOBBY_EXIT_HIGHLIMIT, string.Empty);
            LobbyLogic.instance.SetHighLimitMode(false, true);
        }
    }

    public void UpdateBuyCoupon(UserCoupon userCoupon_, bool isStart_ = false)
    {
        if(userCoupon_ == null)
        {
            // With no coupon, the display is hidden at once on the Start call and faded out on
            // later calls.
            DisableBuyCoupon(!isStart_);
        }
        else
        {
            _aniBuyCoupon.enabled = true;

            // The animation clip and which coupon copy is active follow SaleButtonVisible,
            // matching the small or large buy button layout.
            _aniBuyCoupon.Play(SaleButtonVisible ? "Profile_couponApplied_1" : "Profile_couponApplied_2", 0, 0);

            _buyCouponGroup.Show();
            _btnCouponBack.Show();
            _buyCoupon1.SetActive(SaleButtonVisible);
            _buyCoupon2.SetActive(!SaleButtonVisible);
            // The previous countdown timer is disposed before a new one starts, so only one keeps
            // updating the time.
            disposable_BuyCoupon.DisposeEx();
            disposable_BuyCoupon = Util.TimerSecond(this.gameObject, () => CheckBuyCouponTime());
        }
    }

    private void CheckBuyCouponTime()
    {
        // Reads the coupon from UserInfoManager each time, so once DisableBuyCoupon clears it,
        // further ticks do nothing.
        UserCoupon couponInfo_ = UserInfoManager.instance.UserCouponData;

        if(couponInfo_ == null)
        {
            return;
        }

        Text targetText_ = SaleButtonVisible ? _txtBuyCouponTime1 : _txtBuyCouponTime2;
        TimeSpan remaindTime_ = Util.GetRemaindTime(couponInfo_.EndDate.Ticks);

        if (remaindTime_.TotalSeconds > 0)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Whole hours are used, so a coupon lasting beyond a day shows 26:05:09 for 26 h 5 min
            // 9 s.
            sb.Append(((int)remaindTime_.TotalHours).ToString("00"));
            sb.Append(":");
            sb.Append(remaindTime_.Minutes.ToString("00"));
            sb.Append(":");
            sb.Append(remaindTime_.Seconds.ToString("00"));

            targetText_.text = sb.ToString();
        }
        else
        {
            // At expiry the text reads zero and the coupon is faded out and cleared.
            targetText_.text = "00:00:00";
            DisableBuyCoupon(true);
        }
    }

    private void DisableBuyCoupon(bool isAni_)
    {
        _aniBuyCoupon.enabled = false;

        if (isAni_)
        {
            _buyCouponGroup.gameObject.AddTween(new TweenAlpha(0, 1.5f));
            _btnCouponBack.gameObject.AddTween(new TweenAlpha(0, 1.5f));
        }
        else
        {
            _buyCouponGroup.Hide();
            _btnCouponBack.Hide();
        }

        // Clearing the stored coupon and refreshing alarm settings happen whether or not the fade
        // runs, and the countdown timer is stopped last.
        UserInfoManager.instance.UpdateUserCoupon(null);

        GameManager.instance.UpdateAlarmSetting();

        disposable_BuyCoupon.DisposeEx();
    }
}
