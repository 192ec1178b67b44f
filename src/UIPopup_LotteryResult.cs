/*
 * Plays the lottery draw and pays out winnings from UserInfoManager.instance.lotteryDrawResult.
 * Init loads the results into the result view and, after half a second, shows the balls and starts
 * the draw animation. Until SetResult runs, the single button skips that animation. SetResult
 * totals the prizes, fills the match view and relabels the button. Clicking the button after that
 * sends the results to the server, and the reply animates the coins, clears the results and closes
 * the popup.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using PRIVORA.Data;
using I2.Loc;
using UnityEngine;

public class UIPopup_LotteryResult : UIPopup
{
    /// <summary>
    /// Smallest match count that pays. A match count m maps to LOTTERY_WIN_MONEY[m - 2].
    /// </summary>
    private const int START_MATCH_COUNT = 2;

    private LotteryMatchView MatchView;
    private LotteryResultView ResultView;
    private Text CollectText;
    private Button btnCollect;
    private Transform gachaBalls;
    private bool isCollect;
    private long totalLotteryWinMoney;
    /// <summary>
    /// While true, the button skips the draw animation instead of collecting. SetResult sets it to
    /// false.
    /// </summary>
    private bool IsSkippable = true;

    protected override void Awake()
    {
        base.Awake();

        MatchView = transform.Find<LotteryMatchView>("Dialog/Match");
        ResultView = transform.Find<LotteryResultView>("Dialog/Result/Gacha");
        CollectText = transform.Find<Text>("Dialog/Result/Button/Text");
        gachaBalls = transform.Find<Transform>("Dialog/Result/Gacha/BN_Lottery_Sphere/balls");
        btnCollect = transform.Find<Button>("Dialog/Result/Button");

        for (int i = 0; i < Const.LOTTERY_WIN_MONEY.Length; ++i)
        {
            int matchCount = i + 2;
            // Fills the payout labels under Match2, Match3 and so on from the same prize table.
            string ename = "Dialog/Match/Match" + matchCount;
            string ename2 = ename + "/Image/Text";
            transform.Find<Text>(ename2).text = Const.LOTTERY_WIN_MONEY[i].ToString("###,##0");
        }

        btnCollect.AddEvent(OnClick_BtnCollect);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);
        IsSkippable = true;

        SetLotteryResults(UserInfoManager.instance.lotteryDrawResult);  

        // The balls, the sound and the Run animation start half a second after Init, and the
        // button is enabled at the same moment.
        gameObject.AddTween( new TweenDelay(0.5f).EndEvent(() => { 
            Extension.Show(gachaBalls);
            Sound.Play("meta_dice", false);
            ResultView.animator.Play("Run");
            btnCollect.interactable = true;
        }));
    }

    public void SetResult()
    {
        isCollect = false;
        totalLotteryWinMoney = 0;

        for (int i = 0; i < UserInfoManager.instance.lotteryDrawResult.Count; ++i)
        {
            PRIVORA.Data.LotteryDrawResult result = UserInfoManager.instance.lotteryDrawResult[i];
            if (null == result)
            {
                continue;
            }

            // For example, MatchCount 4 gives idx 2 and adds LOTTERY_WIN_MONEY[2]. A count below 2
            // or past the end of the table adds nothing and gets no entry in MatchView.
            int idx = result.MatchCount - START_MATCH_COUNT;
            if (idx >= 0 && idx < Const.LOTTERY_WIN_MONEY.Length)
            {
                totalLotteryWinMoney += Const.LOTTERY_WIN_MONEY[idx];
                isCollect = true;
                MatchView.Add(result.MatchCount);
            }
        }

        // Shows COLLECT when at least one result paid, otherwise OK.
        CollectText.text = isCollect ? ScriptLocalization.Get("COLLECT") : ScriptLocalization.Get("OK");

        IsSkippable = false;
    }

    private void SetLotteryResults(List<PRIVORA.Data.LotteryDrawResult> results)
    {   
        if (results.IsNullOrEmpty())
        {
            return;
        }

        // The dates come from the first result, and a null or empty list leaves the view
        // untouched.
        ResultView.Setting(results[0].IssueDate, results[0].DrawDate, results.ToArray());
        foreach (PRIVORA.Data.LotteryDrawResult r in results)
        {   
            ResultView.Add(r);
        }
    }

    private void OnClick_BtnCollect()
    {
        Sound.Play("Meta_se_button_1", false);

        if (IsSkippable)
        {
            ResultView.OnSkip();
        }
        else
        {
            btnCollect.interactable = false;
            
            // The button stays disabled until the server replies, because everything after this
            // call runs only in the callback.
            NetworkManager.instance.CollectLottery(UserInfoManager.instance.lotteryDrawResult, delegate
            {
                if (isCollect)
                {
                    // The coins animate to the current coin total plus the winnings added up in
                    // SetResult.
                    Profile.instance.UpdateCoinAnimation(totalLotteryWinMoney + UserInfoManager.Point.Coin, Profile.AniType.SPREAD, transform.parent);
                }

                UserInfoManager.instance.lotteryDrawResult.Clear();
                UIManager.instance.IsSound = false;
                Close();
            });
        }                        
    }
}
