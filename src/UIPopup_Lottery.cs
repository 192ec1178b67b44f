/*
 * Lets the player fill up to a set number of lottery tickets, six numbers each, from buttons
 * numbered 1 to 38. A number counts as picked only while its checkmark image is active, so
 * GetSelected, UpdateBuyButton and Redraw all read or write the checkmarks rather than a separate
 * list. Init must receive the ticket limit as args_[0] before the board is used. Each purchase
 * logs the ticket, sends it through NetworkManager, stores a receipt locally, and then either
 * clears the board for the next ticket or hands every receipt to UIPopup_LotteryReceipt and
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UIPopup_Lottery : UIPopup
{
    /// <summary>
    /// Upper bound of the Button1..Button38 names searched in Awake, and the range of numbers that
    /// Shuffle, Clear and GetSelected walk.
    /// </summary>
    private const int MAX_CHECKMARK_COUNT = 38;
    private Button BtnBuyTicket;
    private Button BtnQuickPick;

    [SerializeField]
    private Sprite EnabledButtonSprite;
    [SerializeField]
    private Sprite DisabledButtonSprite;

    /// <summary>
    /// Filled in the order buttons are found, and GetMark maps number n to slot n-1.
    /// </summary>
    private Image[] _arrImgCheckMark = new Image[MAX_CHECKMARK_COUNT];
    private Text EaText;  
    private int _maxLotteryCount;
    private int _curLotteryCount = 1;

    /// <summary>
    /// Receipts for tickets bought while this popup is open. After the last purchase the list
    /// object itself, not a copy, goes to UIPopup_LotteryReceipt.
    /// </summary>
    private List<PRIVORA.Data.LotteryReceipt> listLotteryReceipt = new List<PRIVORA.Data.LotteryReceipt>();

    protected override void Awake()
    {   
        base.Awake();

        BtnBuyTicket = transform.Find("Dialog/BtnBuyTicket").GetComponent<Button>();
        BtnQuickPick = transform.Find("Dialog/BtnQuickPick").GetComponent<Button>();
        EaText = GameObject.Find("Dialog/EA").GetComponent<Text>();

        transform.Find<Button>("Dialog/BtnQuickPick").AddEvent(OnClick_BtnQuickPick);
        transform.Find<Button>("Dialog/BtnBuyTicket").AddEvent(OnClick_BtnCollect);

        Button button;
        int idx = 0;
        for (int i = 1; i <= MAX_CHECKMARK_COUNT; ++i)
        {
            string ename = string.Format("Dialog/Button{0}", i);
            button = transform.Find<Button>(ename);
            // A missing button is skipped without advancing idx, so the checkmarks found after it
            // each move down one slot.
            if (null == button)
            {
                continue;
            }

            button.onClick.AddListener(OnClick_Select);
            _arrImgCheckMark[idx] = button.transform.Find<Image>("Image");
            ++idx;
        }

        for (int i = 0; i < Const.LOTTERY_WIN_MONEY.Length; ++i)
        {
            // Prize label i shows the payout for i + 2 matches, so index 0 fills Dialog/match2.
            // The format turns 1500 into "1,500" and 0 into "0".
            int matchCount = i + 2;
            string ename = "Dialog/match" + matchCount;
            transform.Find<Text>(ename).text = Const.LOTTERY_WIN_MONEY[i].ToString("###,##0");
        }
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        // Without arguments the ticket limit and counter stay as they were, and the board is not
        // reset.
        if (args_.IsNullOrEmpty())
        {
            return;
        }

        // Must be a boxed int: the number of tickets that can be bought in this session.
        _maxLotteryCount = (int)args_[0];
        _curLotteryCount = 1;
        Refresh();
    }

    private void OnClick_BtnQuickPick()
    {
        OnQuickPick();
    }

    private void OnClick_BtnCollect()
    {
        OnBuy();
    }

    public void OnClick_Select()
    {
        int number = -1;
        // The number comes from the clicked object's name, so "Button12" yields 12. A name that
        // fails to parse sets number to 0, and the click is ignored.
        int.TryParse(EventSystem.current.currentSelectedGameObject.name.Replace("Button", string.Empty), out number);

        if (number > 0)
        {
            bool curFlag = GetMark(number).GetActive();

            // A number is marked only while fewer than six are picked. Any other click clears it,
            // so with six picked a marked number is deselected and an unmarked one stays off.
            if (GetSelected().Count < 6 && !curFlag)
            {
                GetMark(number).SetActive(true);
            }
            else
            {
                GetMark(number).SetActive(false);
            }
            UpdateBuyButton();
        }
    }

    private void Refresh()
    {   
        // Hides every checkmark so each new ticket starts blank. UpdateBuyButton then sees zero
        // picks and disables buying.
        for(int i =0; i < _arrImgCheckMark.Length; i++)
        {
            _arrImgCheckMark[i].Hide();
        }

        UpdateBuyButton();
        BtnQuickPick.interactable = true;

        EaText.text = string.Format("{0}/{1}", _curLotteryCount, _maxLotteryCount);
    }

    private void Clear()
    {
        for (int i = 1; i <= MAX_CHECKMARK_COUNT; ++i)
        {
            GetMark(i).SetActive(false);
        }
    }

    private void Redraw(List<int> numbers)
    {
        Clear();
        foreach (int number in numbers)
        {
            GetMark(number).SetActive(true);
        }
    }

    private void Shuffle()
    {
        List<int> numbers = new List<int>(MAX_CHECKMARK_COUNT);
        for (int i = 1; i <= MAX_CHECKMARK_COUNT; ++i)
        {
            numbers.Add(i);
        }

        // Partial Fisher-Yates shuffle. Integer Random.Range excludes its upper bound, so rnd
        // falls in [i, Count-1], and the first six entries come out as six distinct numbers from 1
        // to 38.
        for (int i = 0; i < numbers.Count; ++i) {
            int rnd = Random.Range(i, numbers.Count);
            int tmp = numbers[rnd];
            numbers[rnd] = numbers[i];
            numbers[i] = tmp;
        }

        Redraw(numbers.GetRange(0, 6));
    }

    private void OnQuickPick()
    {
        NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOTTERY, PRIVORA.Data.ActionLog.ACTION.LOTTERY_QUICK_PICK_BUTTON, string.Empty);
        Sound.Play("Meta_se_button_1", false);
        Shuffle();
        UpdateBuyButton();
    }

    private void OnBuy()
    {
        List<int> selected = GetSelected();
        // Also guards against direct calls, since the button itself stays non-interactable below
        // six picks.
        if (selected.Count != 6)
        {
            return;
        }
        
        Sound.Play("Meta_se_button_1", false);
        // Both buttons are locked before the request. Refresh turns quick pick back on and leaves
        // buy off until six new numbers are picked.
        BtnBuyTicket.interactable = false;
        BtnQuickPick.interactable = false;
        
        PRIVORA.Data.Lottery lottery = new PRIVORA.Data.Lottery(selected);
        NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOTTERY, PRIVORA.Data.ActionLog.ACTION.LOTTERY_BUY_TICKET_BUTTON, lottery.ToString());

        if (null != GameManager.instance)
        {
            GameManager.IsNetworkLoading = true;
        }

        // The loading flag is cleared only when this callback runs, and the code after this call
        // does not wait for it.
        NetworkManager.instance.Lottery(lottery, delegate (Newtonsoft.Json.Linq.JToken jData)
        {
            if (null != GameManager.instance)
            {
                GameManager.IsNetworkLoading = false;
            }
        });

        // The receipt is stored at once, using the current time as both issue and draw date,
        // without waiting for the server's reply.
        listLotteryReceipt.Add(new PRIVORA.Data.LotteryReceipt(selected, System.DateTime.Now, System.DateTime.Now));

        // With a limit of 3, the counter goes 1, 2, 3. The third purchase takes the else branch
        // and closes the popup, and EaText shows values like "2/3" in between.
        if (_curLotteryCount < _maxLotteryCount)
        {
            _curLotteryCount++;
            Refresh();
        }
        else
        {   
            UIPopup_LotteryReceipt.SetLotteryReceiptList(listLotteryReceipt);
            UIManager.instance.IsSound = false;
            Close();
        }
    }

    private List<int> GetSelected()
    {
        List<int> selected = new List<int>();
        for (int i = 1; i <= MAX_CHECKMARK_COUNT; ++i)
        {
            if (GetMark(i).GetActive())
            {
                selected.Add(i);
            }
        }
        return selected;
    }

    private GameObject GetMark(int number)
    {
        int idx = number - 1;
        // A number past the array gives null instead of throwing.
        if (idx < _arrImgCheckMark.Length)
        {
            return _arrImgCheckMark[idx].gameObject;
        }
        return null;
    }

    private void UpdateBuyButton()
    {
        List<int> selected = GetSelected();
        // Buying is allowed only with exactly six picks, and the sprite swap follows the same
        // state.
        if (selected.Count == 6)
        {
            BtnBuyTicket.gameObject.GetComponent<Image>().sprite = EnabledButtonSprite;
            BtnBuyTicket.interactable = true;
        }
        else
        {
            BtnBuyTicket.gameObject.GetComponent<Image>().sprite = DisabledButtonSprite;
            BtnBuyTicket.interactable = false;
        }
    }
}
