/*
 * Shows a receipt for the tickets bought in the lottery popup, one line of numbers per ticket for
 * up to five tickets, plus an issue date and a draw date. The receipts sit in a static list that
 * UIPopup_Lottery fills through SetLotteryReceiptList before this popup opens. Init draws them,
 * starts the image changer and plays a sound. Closing empties that shared list.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class UIPopup_LotteryReceipt : UIPopup
{
    private const int MAX_NUMBER_COUNT = 5;

    private Text IssueDate;
    private Text DrawDate;
    private Text[] Numbers = new Text[MAX_NUMBER_COUNT];
    private ImageChanger ImageChanger;
    /// <summary>
    /// Static so the list can be handed over before an instance exists. SetLotteryReceiptList
    /// stores the caller's own list object, so Clear empties that same list.
    /// </summary>
    private static List<PRIVORA.Data.LotteryReceipt> LotteryReceipts = new List<PRIVORA.Data.LotteryReceipt>();

    protected override void Awake()
    {
        base.Awake();
        int idx = 0;
        Transform parentTrans = transform.Find("Dialog/BN_Lottery_ReceiptBox/paper");
        for(int i = 0; i < MAX_NUMBER_COUNT; i++)
        {
            // Looks up Numbers0 to Numbers4 under the paper object. idx equals i at every step.
            string str = "Numbers" + idx.ToString("0");
            Numbers[idx] = parentTrans.Find<Text>(str);            
            idx++;
        }

        IssueDate = transform.Find("Dialog/BN_Lottery_ReceiptBox/paper/IssueDate/date").GetComponent<Text>();
        DrawDate = transform.Find("Dialog/BN_Lottery_ReceiptBox/paper/DrawDate/date").GetComponent<Text>();

        ImageChanger = transform.Find("Dialog/BN_Lottery_ReceiptBox/image changer").GetComponent<ImageChanger>();
        transform.Find<Button>("Dialog/Close").AddEvent(OnClick_BtnCollect);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);
        SetLotteryReceipt();
        ImageChanger.TurnOn();

        Sound.Play("meta_lotto", false);
    }

    private void OnClick_BtnCollect()
    {
        // Emptying the shared list on close keeps one session's tickets from showing the next time
        // the receipt opens.
        Clear();
        Close();
    }

    public static void SetLotteryReceiptList(List<PRIVORA.Data.LotteryReceipt> list_)
    {
        LotteryReceipts = list_;
    }

    private void Clear()
    {
        LotteryReceipts.Clear();
    }

    private void SetLotteryReceipt()
    {
        // With no receipts, every text keeps whatever it last showed.
        if (LotteryReceipts.Count == 0)
        {
            return;
        }

        DateTime issueDate = LotteryReceipts[0].IssueDate;
        DateTime drawDate = LotteryReceipts[0].DrawDate;

        StringBuilder sb = new StringBuilder();
        // One line per receipt, up to five. Lines with no receipt are hidden, and receipts past
        // the fifth are not shown.
        for(int i = 0; i < MAX_NUMBER_COUNT; i++)
        {
            if( i < LotteryReceipts.Count)
            {
                Numbers[i].gameObject.SetActive(true);

                PRIVORA.Data.LotteryReceipt lr = LotteryReceipts[i];
                bool flag = true;
                sb.Length = 0;
                foreach(int selected in lr.Selected)
                {
                    if (flag)
                    {
                        flag = false;
                    }
                    else
                    {
                        sb.Append("    ");
                    }
                    // Each number has two digits, with four spaces between numbers, so picks 3, 17
                    // and 22 print as "03    17    22".
                    sb.AppendFormat("{0:00}", selected);
                }
                Numbers[i].text = sb.ToString();
            }
            else
            {
                Numbers[i].gameObject.SetActive(false);
            }
        }

        sb.Length = 0;
        sb.Append(issueDate.ToString("yyyy-MM-dd"));
        IssueDate.text = sb.ToString();

        sb.Remove(0, sb.Length);
        sb.Length = 0;
        // All dates come from the first receipt, and the draw date shown is its DrawDate plus one
        // day.
        sb.Append(drawDate.AddDays(1).ToString("yyyy-MM-dd"));
        DrawDate.text = sb.ToString();


    }


}
