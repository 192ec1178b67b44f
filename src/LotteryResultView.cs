/*
 * Plays the lottery draw reveal for up to five tickets. Setting must run first: it loads the ball
 * sprites, finds the six win balls (hidden), the five ticket text rows and the 30 hit marks, and
 * stores every ticket's picks plus the first result's drawn numbers. Add fills the win balls on
 * its first call and one ticket row per call. OnSetResult reveals one ball per call. OnSkip
 * reveals all remaining balls at once. Both advance the shared BallCounter and end by playing
 * "End" and calling resultPopup.SetResult.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using PRIVORA.Data;
using System.Linq;
using System.Text;

public class LotteryResultView : MonoBehaviour
{
    /// <summary>
    /// SetNumber indexes this by number / 10: 1–9 gets the green sprite, 10–19 red, 20–29 violet
    /// and 30–38 yellow.
    /// </summary>
    private Sprite[] ColorBall = new Sprite[4];
    public Animator animator;
    public GameObject ball;
    public Transform ballEffect;
    public UIPopup_LotteryResult resultPopup;
    GameObject[] WinNumbers = new GameObject[6];
    Text[] MyNumbers = new Text[5];
    /// <summary>
    /// Holds 5 ticket rows × 6 picks in row-major order, so row 2, column 3 is index 15.
    /// </summary>
    GameObject[] HitNumbers = new GameObject[30];
    int[][] selectNums;
    int[] drawnNums = new int[6];

    [SerializeField]
    private Text issueDate;
    [SerializeField]
    private Text drawDate;

    /// <summary>
    /// Index of the next drawn ball to reveal; it reaches 6 once all balls are shown.
    /// </summary>
    private int BallCounter;
    private int CurrentIndex;
    private bool isSkipped;

    void Awake()
    {
    }

    public void OnSkip()
    {
        // This is set first so that tween callbacks still pending from OnSetResult return without
        // touching BallCounter. The loop then starts at the current BallCounter, so balls already
        // revealed are not processed again.
        isSkipped = true;
        bool isHit = false;
        bool isSoundPlayed = false;
        while (BallCounter < 6)
        {
            isHit = false;
            SetNumber(ball, drawnNums[BallCounter]);

            WinNumbers[BallCounter].SetActive(true);

            for (int i = 0; i < selectNums.Length; i++)
            {
                // Each ticket's Selected list must hold at least 6 numbers, because every row is
                // read up to index 5.
                for (int j = 0; j < 6; j++)
                {
                    if (selectNums[i][j] == drawnNums[BallCounter])
                    {
                        ShowMark(i, j);
                        isHit = true;
                    }
                }
            }
            if (isHit)
            {
                WinNumbers[BallCounter].transform.Find("corrent").SetActive(true);

                // The check sound plays at most once per skip, however many balls hit.
                if (!isSoundPlayed)
                {
                    Sound.Play("meta_lotto_check");
                    isSoundPlayed = true;
                }
            }
            BallCounter++;
        }
        

        animator.Play("End");
        resultPopup.SetResult();
    }

    public void OnSetResult()
    {
        
        // The ball's face changes at once, and the reveal and hit marking follow after 0.5 s.
        // BallCounter is incremented inside that first callback, so the 2 s callback sees the
        // advanced count.
        SetNumber(ball, drawnNums[BallCounter]);
        ballEffect.position = WinNumbers[BallCounter].transform.position;
        
        bool bHit = false;
        gameObject.AddTween(
            new TweenDelay(0.5f).EndEvent(() => {
                if (isSkipped)
                    return;
                
                WinNumbers[BallCounter].SetActive(true);

                Sound.Play("meta_lotto_ball");

                for (int i = 0; i < selectNums.Length; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        if (selectNums[i][j] == drawnNums[BallCounter])
                        {
                            ShowMark(i, j);
                            bHit = true;
                        }
                    }
                }
                if (bHit)
                {
                    WinNumbers[BallCounter].transform.Find("corrent").SetActive(true);
                    Sound.Play("meta_lotto_check");
                }
                
                BallCounter++;

            })
        );

        gameObject.AddTween(
            new TweenDelay(2.0f).EndEvent(() =>
            {
                if (isSkipped)
                    return;
                // After the sixth ball the earlier callback has raised BallCounter to 6, so this
                // branch ends the sequence.
                if (BallCounter < 6)
                {
                    Sound.Play("meta_dice");
                    animator.Play("Run");
                }
                else
                {
                    animator.Play("End");
                    resultPopup.SetResult();
                }
            })
        );
    }

    void SetNumber(GameObject b, int number)
    {
        // number / 10 must fall in 0–3, so only numbers 0–39 have a sprite.
        Sprite sprite = ColorBall[number / 10];
        b.GetComponent<Image>().sprite = sprite;
        b.transform.Find("Text").GetComponent<Text>().text = number.ToString();
    }

    void SetWinNumber(List<int> listWin)
    {
        for (int i = 0; i < listWin.Count; i++)
        {
            int number = listWin[i];
            if (i >= 6)
                break;
            // This uses break rather than continue, so one out-of-range value leaves the remaining
            // win balls unset.
            if (number < 1 || number > 38)
                break;
            GameObject obj = WinNumbers[i];
            SetNumber(obj, number);
        }
    }

    void ShowMark(int row, int col)
    {
        GameObject mark = HitNumbers[row * 6 + col];
        mark.SetActive(true);
    }

    void AddMyNumber(int index, List<int> listMy, List<int> winNums)
    {
        StringBuilder sb = new StringBuilder();
        bool bFirst = true;
        for (int i = 0; i < listMy.Count; i++)
        {
            if (i >= 6)
                break;
            if (bFirst)
            {
                bFirst = false;
            }
            else
            {
                // Numbers are zero-padded to two digits and joined by seven spaces, so [3, 17]
                // gives "03       17". At most six numbers are written.
                sb.Append("       ");
            }
            int number = listMy[i];
            sb.Append(number.ToString("00"));
        }
        MyNumbers[index].gameObject.SetActive(true);
        MyNumbers[index].text = sb.ToString();
    }

    void EnableGlow(int index)
    {
        GameObject parent = WinNumbers[index];
        parent.transform.Find("Glow").gameObject.SetActive(true);
    }

    public void Add(LotteryDrawResult result)
    {
        // Only the first result fills the win balls. Every call fills the next ticket row, so at
        // most five calls fit MyNumbers.
        if (CurrentIndex == 0)
        {
            SetWinNumber(result.Drawn);
        }
        AddMyNumber(CurrentIndex, result.Selected, result.Drawn);
        CurrentIndex++;
    }

    public void Setting(DateTime issue, DateTime draw, LotteryDrawResult[] results)
    {
        issueDate.text = issue.ToString("yyyy-MM-dd");
        drawDate.text = draw.ToString("yyyy-MM-dd");

        // results must be non-empty, because the drawn numbers are taken from results[0] only.
        selectNums = new int[results.Length][];
        drawnNums = results[0].Drawn.ToArray();
        
        for (int i = 0; i < selectNums.Length; i++)
        {
            selectNums[i] = results[i].Selected.ToArray();
        }

        ColorBall[0] = Resources.Load<Sprite>("meta/images/Lottery/lottery_ball_green");
        ColorBall[1] = Resources.Load<Sprite>("meta/images/Lottery/lottery_ball_red");
        ColorBall[2] = Resources.Load<Sprite>("meta/images/Lottery/lottery_ball_violet");
        ColorBall[3] = Resources.Load<Sprite>("meta/images/Lottery/lottery_ball_yellow");

        for (int i = 0; i < 6; i++)
        {
            string path = string.Format("Win{0}", (i + 1).ToString("0"));
            // The win balls are found under the parent and hidden until each one is revealed.
            WinNumbers[i] = transform.parent.Find(path).gameObject;
            WinNumbers[i].SetActive(false);
        }

        for (int i = 0; i < 5; i++)
        {
            string path = string.Format("paper/Numbers_{0}", (i + 1).ToString("0"));
            MyNumbers[i] = transform.parent.parent.Find(path).GetComponent<Text>();
        }

        int count = 0;
        for (int i = 0; i < 5; i++)
        {
            string parentPath = string.Format("paper/sel_line_{0}", (i + 1).ToString("0"));
            Transform parent = transform.parent.parent.Find(parentPath);
            for (int j = 0; j < 6; j++)
            {
                string path = string.Format("sel_red{0}", (j + 1).ToString("00"));
                // count runs from 0 to 29 row by row, which matches ShowMark's row * 6 + col.
                HitNumbers[count] = parent.Find(path).gameObject;
                count++;
            }
        }
    }
}
