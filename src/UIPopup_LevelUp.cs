/*
 * Level-up popup that totals the pending level rewards and plays them in stages. Set walks every
 * reward, summing coins into EarnedCoin and setting the bonus flags. SetCoinItem shows the coin
 * step, GetCoinAni leads into SetItem for the bonus items, and OnLevelupOK applies the level and
 * starts LevelupEnd. Each button stage also has a timer that presses it automatically after about
 * five seconds. CoinBtn, ItemButton.interactable and highlimitok keep the button and its timer
 * from both running a step. AfterWork is queued to the lobby event manager when the popup closes.
 */
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_LevelUp : UIPopup
{
    /// <summary>
    /// Callback run once the popup is done; it defaults to a no-op and is replaced by UpdateData.
    /// </summary>
    public static Action AfterWork = () => { };
    private const int TYPE_COIN = 0;
    private const int TYPE_SPECIAL_BONUS = 1;
    private const int TYPE_EXP = 2;

    public Transform levelupMode;
    public Transform highLimitMode;
    public Button HighLimitOkButton;
    public Text highLimitText;
    /// <summary>
    /// Set once the high-limit step is confirmed, so a button press and the DelayHighLimitAni timer
    /// close the popup and queue AfterWork only once.
    /// </summary>
    private bool highlimitok = false;

    Animator m_LevelPopupAnim;
    Animator m_GetCoin;
    Animator m_Exp2X;
    Animator m_SB5Min;
    Animator m_maxBetObj;

    /// <summary>
    /// True once the player presses the coin collect button, so the timeout in SetCoinItem does not
    /// start GetCoinAni a second time.
    /// </summary>
    private bool CoinBtn;
    private bool IsExp2X;
    private bool IsSB5Min;
    private PRIVORA.Data.LevelUpReward Reward;
    private int Index;
    public static long EarnedCoin;
    public static bool BonusGame;

    private GameObject GetCoin;
    private GameObject Exp2X;
    private GameObject SB5Min;
    private GameObject maxBetObj;

    private TextMeshProUGUI LevelTextIntro;
    private Text GetCoinText;

    private Button CollectCoinButton;
    private Button ItemButton;

    private Text CollectCoinButtonText;
    private Text ItemButtonText;

    [SerializeField] private Sprite EnabledButtonSprite;
    [SerializeField] private Sprite DisabledButtonSprite;

    private Text CollectApplyButtonText;

    protected override void Awake()
    {
        base.Awake();

        m_LevelPopupAnim = gameObject.GetComponent<Animator>();

        GetCoin = transform.Find("Item_Coin").gameObject;
        m_GetCoin = GetCoin.transform.Find("LevelUp_item_coin").GetComponent<Animator>();

        Exp2X = transform.Find("Item_XP").gameObject;
        m_Exp2X = Exp2X.transform.Find("LevelUp_item_XP").GetComponent<Animator>();

        SB5Min = transform.Find("Item_Timeboost").gameObject;
        m_SB5Min = SB5Min.transform.Find("LevelUp_item_Timeboost").GetComponent<Animator>();

        maxBetObj = transform.Find("Item_Newbet").gameObject;
        m_maxBetObj = maxBetObj.transform.Find("LevelUp_item_Newbet").GetComponent<Animator>();

        LevelTextIntro = transform.Find("Dialog/Levelup/base/Star/Leveltxt").GetComponent<TextMeshProUGUI>();
        GetCoinText = transform.Find("Item_Coin/LevelUp_item_coin/Cointxt").GetComponent<Text>();

        CollectCoinButton = transform.Find("Levelup_button_collect/Button").GetComponent<Button>();
        ItemButton = transform.Find("Levelup_button_ok/Button").GetComponent<Button>();

        CollectCoinButtonText = transform.Find("Levelup_button_collect/Text").GetComponent<Text>();
        ItemButtonText = transform.Find("Levelup_button_ok/Text").GetComponent<Text>();

        CollectApplyButtonText = transform.Find("Levelup_button_collect/Button/Text").GetComponent<Text>();

        transform.Find("Levelup_button_collect/Button").AddEvent(OnClick_BtnCollectCoin);

        transform.Find("Levelup_button_ok/Button").AddEvent(OnClick_BtnCollectItem);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        // Expects a bool bonus flag at index 0 and the after-work Action at index 1; with fewer
        // arguments nothing is set up.
        if (args_.Length < 2)
        {
            return;
        }

        // When there is no reward, UpdateData has already run the callback and the popup is not
        // set up.
        if (!UpdateData((bool)args_[0], args_[1] as Action))
        {
            return;
        }
        Set();

        Singleton<NativeManager>.instance.PLUGIN.AF_InAppEvent_LevelAchieved(UserInfoManager.instance.userPoint.Level.ToString());
    }

    public void OnClick_BtnHighLimitOk()
    {
        if (highlimitok)
        {
            return;
        }
        highlimitok = true;
        Sound.Play("Meta_se_button_1");
        Close();
        EnterLobbyEventManager.instance.SetEventQueue(AfterWork);
    }

    private void SetItem()
    {
        // With no bonus item to show, the item step is skipped and the level is applied at once.
        if (!IsSB5Min && !IsExp2X && !Reward.NewBet)
        {
            OnLevelupOK();
            return;
        }

        var img = new System.Collections.Generic.List<GameObject>(3);
        if (IsSB5Min)
        {
            SB5Min.SetActive(true);
            img.Add(SB5Min);
        }
        if (IsExp2X)
        {
            Exp2X.SetActive(true);
            img.Add(Exp2X);
        }
        if (Reward.NewBet)
        {
            maxBetObj.SetActive(true);
            img.Add(maxBetObj);
        }

        // Items are added in the order Timeboost, XP, Newbet and spread on x only: three sit at
        // -160, 0 and 160, two at -85 and 85, and one at 0. Their y and z are kept.
        if (img.Count == 3)
        {
            img[0].transform.localPosition = new Vector3(-160f, img[0].transform.localPosition.y, img[0].transform.localPosition.z);
            img[1].transform.localPosition = new Vector3(0f, img[1].transform.localPosition.y, img[1].transform.localPosition.z);
            img[2].transform.localPosition = new Vector3(160f, img[2].transform.localPosition.y, img[2].transform.localPosition.z);
        }
        else if (img.Count == 2)
        {
            img[0].transform.localPosition = new Vector3(-85f, img[0].transform.localPosition.y, img[0].transform.localPosition.z);
            img[1].transform.localPosition = new Vector3(85f, img[1].transform.localPosition.y, img[1].transform.localPosition.z);
        }
        else if (img.Count == 1)
        {
            img[0].transform.localPosition = new Vector3(0f, img[0].transform.localPosition.y, img[0].transform.localPosition.z);
        }

        ItemButton.transform.parent.gameObject.SetActive(true);
        ItemButton.interactable = true;

        StartCoroutine(countseconds(ItemButtonText));
        StartCoroutine(DelayGetItemAni());
    }

    private IEnumerator DelayGetItemAni()
    {
        float time = 1f;
        while (time > 0f)
        {
            // Dividing deltaTime by 5 makes the countdown from 1 to 0 last about five seconds,
            // matching the countdown text.
            time -= Time.deltaTime / 5f;
            yield return null;
        }
        // Auto-collects only if the player has not pressed the button, because
        // OnClick_BtnCollectItem makes it non-interactable.
        if (ItemButton.interactable)
        {
            OnClick_BtnCollectItem();
        }
    }

    private IEnumerator GetItemAni()
    {
        yield return EndGetItemAni();

        // EndGetItemAni starts the end clips and yields one frame. After that, all three item
        // objects are hidden whether or not they were shown.
        Exp2X.SetActive(false);
        SB5Min.SetActive(false);
        maxBetObj.SetActive(false);
    }

    private IEnumerator EndGetItemAni()
    {
        if (Exp2X.activeSelf)
        {
            m_Exp2X.Play("LevelUp_item_XPend", 0, 0f);
        }

        if (SB5Min.activeSelf)
        {
            m_SB5Min.Play("LevelUp_item_Timeboostend", 0, 0f);
        }

        if (maxBetObj.activeSelf)
        {
            m_maxBetObj.Play("LevelUp_item_Newbetend", 0, 0f);
        }

        yield return null;
    }

    private void SetCoin(long coin)
    {
        GetCoin.SetActive(true);
        m_GetCoin.Play("LevelUp_item_coin", 0, 0f);

        CollectCoinButton.transform.parent.gameObject.SetActive(true);
        CollectCoinButton.interactable = true;

        StartCoroutine(countseconds(CollectCoinButtonText));

        // The label is blank for zero coins; otherwise it shows the static EarnedCoin total rather
        // than the parameter.
        if (coin == 0)
        {
            GetCoinText.text = string.Empty;
        }
        else
        {
            GetCoinText.text = Util.ToNumber(EarnedCoin);
        }
    }

    private IEnumerator GetCoinAni()
    {
        CollectCoinButton.transform.parent.gameObject.SetActive(false);

        if (EarnedCoin > 0)
        {
            Profile.instance.UpdateCoinAnimation(UserInfoManager.Point.Coin + EarnedCoin
            , Profile.AniType.SPREAD, transform.parent);
        }

        StartCoroutine(EndCoinAni());
        yield return null;
        m_LevelPopupAnim.Play("LevelUp_idle", 0, 0f);
        SetItem();
    }

    private IEnumerator EndCoinAni()
    {
        yield return EndCoinAniEnd();

        GetCoin.SetActive(false);
    }

    private IEnumerator EndCoinAniEnd()
    {
        m_GetCoin.Play("LevelUp_item_coinend", 0, 0f);
        yield return null;
    }

    private bool UpdateData(bool bonusGame, Action _AfterWork)
    {
        BonusGame = bonusGame;
        EarnedCoin = 0;

        if (!UserInfoManager.Point.HasLevelUpReward())
        {
            _AfterWork();
            return false;
        }
        AfterWork = _AfterWork;
        Sound.Play("Meta_level_up");

        return true;
    }

    private void CheckBonus()
    {
        // Exp2X wins: a reward with both bonuses sets only IsExp2X. The flags are cleared only in
        // Set, so a bonus on any reward stays set for the whole run.
        if (Reward.exp2X > 0f)
        {
            IsExp2X = true;
        }
        else if (Reward.SpecialBonus > 0f)
        {
            IsSB5Min = true;
        }
    }

    private void AddReward()
    {
        CheckBonus();
        NextLevel();
    }

    /// <summary>
    /// Advances Index and, through AddReward, calls itself once per remaining reward. Example with
    /// coins 100, 200 and 300: Set adds 100 at index 0, index 1 adds 200 and index 2 adds 300. At
    /// index 3, which equals the length, Reward stays on the last entry and EarnedCoin is 600. The
    /// level text is then set and SetCoinItem starts.
    /// </summary>
    private void NextLevel()
    {
        Index++;
        if (Index == UserInfoManager.Point.Rewards.Length)
        {
            Reward = UserInfoManager.Point.Rewards[Index - 1];
            LevelTextIntro.text = Reward.level.ToString();
            StartCoroutine(SetCoinItem());
            return;
        }

        Debug.LogFormat("LEVEL UP: NEXT {0}/{1}", Index, UserInfoManager.Point.Rewards.Length);

        Reward = UserInfoManager.Point.Rewards[Index];
        EarnedCoin += Reward.coin;
        AddReward();
    }

    private void Set()
    {
        levelupMode.SetActive(true);
        highLimitMode.SetActive(false);

        CoinBtn = false;
        IsExp2X = false;
        IsSB5Min = false;
        highlimitok = false;

        Index = 0;
        Reward = UserInfoManager.Point.Rewards[Index];
        EarnedCoin += Reward.coin;

        CheckBonus();

        NextLevel();
    }

    private IEnumerator SetCoinItem()
    {
        yield return new WaitForSeconds(2.2f);

        if (EarnedCoin > 0)
        {
            SetCoin(EarnedCoin);
            yield return new WaitForSeconds(5f);

            // If the button was pressed during the 5-second wait, OnClick_BtnCollectCoin has
            // already logged and started GetCoinAni, so this timeout path does it only otherwise.
            if (!CoinBtn)
            {
                NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LEVEL_UP, PRIVORA.Data.ActionLog.ACTION.LEVEL_UP_COLLECT, string.Format("Level: {0}", Reward.level.ToString()));
                yield return GetCoinAni();
            }
        }
        else
        {
            m_LevelPopupAnim.Play("LevelUp_idle", 0, 0f);
            SetItem();
            yield break;
        }
    }

    private IEnumerator countseconds(Text text)
    {
        int timecount = 5;
        while (timecount > 0)
        {
            // The post-decrement shows 5, 4, 3, 2 and 1 at one-second steps, and the text stays on
            // 1 afterwards.
            text.text = "The window will be closed in " + timecount-- + " sec";
            yield return new WaitForSeconds(1f);
        }
    }

    private void OnLevelupOK()
    {
        NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LEVEL_UP, PRIVORA.Data.ActionLog.ACTION.LEVEL_UP_COLLECT_APPLY, string.Format("Level: {0}", Reward.level.ToString()));
        // Reward here is the last entry, so the profile moves straight to the highest level
        // reached.
        UserInfoManager.Point.ClearLevelRewards();
        Profile.instance.UpdateLevel(Reward.level);
        Profile.instance.StartExpFullAnimation(Reward.level, true, false);

        NetworkManager.instance.UpdatePhotonProperty();
        StartCoroutine(LevelupEnd());
    }

    private IEnumerator LevelupEnd()
    {
        ItemButton.transform.parent.gameObject.SetActive(false);

        // The high-limit branch leaves closing to OnClick_BtnHighLimitOk. The other branch plays
        // the end clip, waits three seconds in total and closes itself.
        if (CheckHighLimitMode())
        {
            m_LevelPopupAnim.Play("LevelUp_Highlimit");
            StartCoroutine(countseconds(highLimitText));
            StartCoroutine(DelayHighLimitAni());
        }
        else
        {
            m_LevelPopupAnim.Play("LevelUp_end");
            HideBgOverlay();
            yield return new WaitForSeconds(1f);
            m_LevelPopupAnim.enabled = false;
            yield return new WaitForSeconds(2f);

            UIManager.instance.IsSound = false;
            Close();
            EnterLobbyEventManager.instance.SetEventQueue(AfterWork);
        }
    }

    bool CheckHighLimitMode()
    {
        // True when the profile level is below the required level and the reached level is at or
        // above it. For example, with required 20, profile 18 and reward level 21 the result is
        // true; with profile 20 it is false.
        return UserInfoManager.instance.userProfile.Level < UserInfoManager.instance.HighLimit_RequiredLevel && Reward.level >= UserInfoManager.instance.HighLimit_RequiredLevel;
    }

    IEnumerator DelayHighLimitAni()
    {
        float time = 1f;
        // Ends after about five seconds or as soon as the player confirms, and
        // OnClick_BtnHighLimitOk then returns early if it already ran.
        while (time > 0f && !highlimitok)
        {
            time -= Time.deltaTime / 5f;
            yield return null;
        }
        OnClick_BtnHighLimitOk();
    }

    private void OnClick_BtnCollectCoin()
    {
        Sound.Play("Meta_se_button_1");

        NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LEVEL_UP, PRIVORA.Data.ActionLog.ACTION.LEVEL_UP_COLLECT, string.Format("Level: {0}", Reward.level.ToString()));

        CoinBtn = true;
        CollectCoinButton.interactable = false;
        StartCoroutine(GetCoinAni());
    }

    private void OnClick_BtnCollectItem()
    {
        Sound.Play("Meta_se_button_1");
        StartCoroutine(GetItemAni());
        // Made non-interactable so DelayGetItemAni does not collect a second time.
        ItemButton.interactable = false;

        OnLevelupOK();
    }
}
