/*
 * Builds and runs the pick-mode stage. Awake creates the decorative red lights and one
 * LDRedLightPick under each pick anchor. OpenStage plays the opening, turns on the lights and then
 * swaps them for the picks, and the Prize methods promote matched picks. ShowScoreBoard starts a
 * timer that Update watches; when the timer runs out the board is hidden, and timed Invoke calls
 * close the stage, raise the red light and frame, clear everything, and bring the red light and
 * frame back. AllClear resets the stage; LDRedLight runs it before each opening and Update here
 * schedules it after each closing.
 */
using UnityEngine;
using TMPro;

public class LDRedLightStage : MonoBehaviour
{
    [SerializeField]
    private GameObject stageOpen;

    [SerializeField]
    private Animator stageOpenClose;
    [SerializeField]
    private GameObject[] RedLightGen = new GameObject[5];
    [SerializeField]
    private GameObject[] redLightsPrefab;
    /// <summary>
    /// Filled in Awake with one entry per redLightPick anchor, so it needs at least as many slots
    /// as redLightPick has entries.
    /// </summary>
    [SerializeField]
    private LDRedLightPick[] RLDPick = new LDRedLightPick[15];
    [SerializeField]
    private GameObject[] redLightPick;
    [SerializeField]
    private GameObject redLightPickPrefab;



    [SerializeField]
    private GameObject redScoreBoardOn;
    [SerializeField]
    private TextMeshPro redScoreBoardOnText;
    [SerializeField]
    private TextMeshPro redScoreBoardOnScore;

    [SerializeField]
    private float scoreBoardDuration;

    private const string PICK_MODE_BGM = "004_BGM_Pickmode_1";
    private const string PICK_MODE_RESULT = "004_BGM_Bonusgame_Result";
    private bool redScoreBoardOnflag;
    private float currTime;

    private void Awake()
    {
        stageOpenClose = stageOpen.GetComponent<Animator>();

        for (int i = 0; i < RedLightGen.Length; i++)
        {
            // Prefabs alternate 0, 1, 0, 1, 0, and x = 2.35 * (i - 2) spaces the default five
            // lights evenly around the stage centre: -4.7, -2.35, 0, 2.35, 4.7.
            RedLightGen[i] = Instantiate(redLightsPrefab[i % 2]);
            RedLightGen[i].transform.SetParent(this.transform);
            RedLightGen[i].transform.localPosition = new Vector3(2.35f * (i - 2f), 0, 0);

        }

        for (int i = 0; i < redLightPick.Length; i++)
        {
            GameObject obj = Instantiate(redLightPickPrefab);
            obj.transform.SetParent(redLightPick[i].transform);
            // Each pick sits at the origin of its anchor, so the anchors set the layout; the
            // anchor is the object that AllClear and RedLightPickOn turn on and off.
            obj.transform.localPosition = new Vector3(0, 0, 0);
            obj.SetActive(true);
            RLDPick[i] = obj.GetComponent<LDRedLightPick>();
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void AllClear()
    {
        stageOpen.SetActive(false);
        //레드 라이트 초기화
        for (int i = 0; i < RedLightGen.Length; i++)
        {
            RedLightGen[i].SetActive(false);
        }

        //픽 모드 레드 라이트 초거화
        for (int i = 0; i < redLightPick.Length; i++)
        {
            // Clear resets each pick's flags and face before its anchor is hidden, so the next
            // round starts with every pick unopened.
            RLDPick[i].Clear();
            redLightPick[i].SetActive(false);
        }
        redScoreBoardOn.SetActive(false);
    }

    /// <summary>
    /// 픽모드 스테이지 열림
    /// </summary>
    public void OpenStage()
    {
        stageOpen.SetActive(true);

        stageOpenClose.SetTrigger("Open");
        GameManager.SoundBg(PICK_MODE_BGM, true);
        // Timeline: the lights appear at 0.3 s and are replaced by the picks at 1.3 s, so no pick
        // can be clicked before then.
        Invoke("RedLightDownOn", 0.3f);
        Invoke("RedLightPickOn", 1.3f);
        
    }

    /// <summary>
    /// 픽모드 레드라이트 아래로 배치
    /// </summary>
    private void RedLightDownOn()
    {
        for (int i = 0; i < RedLightGen.Length; i++)
        {
            RedLightGen[i].SetActive(true);
        }
    }

    /// <summary>
    /// 픽모드 레드라이트 활성화
    /// </summary>
    private void RedLightPickOn()
    {
        for (int i = 0; i < RedLightGen.Length; i++)
        {
            RedLightGen[i].SetActive(false);
        }
        for (int i = 0; i < redLightPick.Length; i++)
        {
            redLightPick[i].SetActive(true);
        }
    }

    /// <summary>
    /// 점수판 표시
    /// </summary>
    /// <param name="Message"></param>
    /// <param name="Amount"></param>
    public void ShowScoreBoard(string Message, long Amount)
    {
        redScoreBoardOn.SetActive(true);
        redScoreBoardOn.GetComponent<Animator>().SetBool("Show", true);

        // Starts the timer that Update reads. HideScoreBoard sets the flag back to false, so the
        // close sequence is scheduled once per board.
        redScoreBoardOnflag = true;
        currTime = 0;

        redScoreBoardOnText.text = Message;
        // Formats with group separators and no decimals; e.g. 1234567 becomes 1,234,567 when the
        // current culture groups digits with commas.
        redScoreBoardOnScore.text = string.Format("{0:#,##0}", Amount);
        GameManager.SoundPlay(PICK_MODE_RESULT, false);
    }

    /// <summary>
    /// 점수판 숨김
    /// </summary>
    public void HideScoreBoard()
    {
        redScoreBoardOn.GetComponent<Animator>().SetBool("Show", false);
        redScoreBoardOnflag = false;
    }

    /// <summary>
    /// 픽모드 종료
    /// </summary>
    public void CloseStage()
    {
        GameManager.SoundBg(((LionDancingSlotManager)BaseSlotManager.instance).SOUND_REEL_BG, true);
        Sound.ChangeVolume(0f, null);
        stageOpenClose.SetTrigger("Close");
        RedLightPickOff();
        // The decorative lights are turned back on so their Close animation can play; AllClear
        // hides them again a second later.
        for (int i = 0; i < RedLightGen.Length; i++)
        {
            RedLightGen[i].SetActive(true);
            RedLightGen[i].GetComponent<Animator>().SetTrigger("Close");
        }

    }

    /// <summary>
    /// 레드라이트 끔
    /// </summary>
    private void RedLightPickOff()
    {
        for (int i = 0; i < redLightPick.Length; i++)
        {
            RLDPick[i].Clear();
            redLightPick[i].SetActive(false);
        }
    }

    /// <summary>
    /// 픽모드 버튼 모두 닫음
    /// </summary>
    public void AllCloseRedLightPick()
    {
        for (int i = 0; i < redLightPick.Length; i++)
        {
            RLDPick[i].Close();
        }
    }

    /// <summary>
    /// 미니 잭팟 당첨
    /// </summary>
    public void PrizeMini()
    {
        // Only picks showing the MINI face are promoted, which are the picks counted toward the
        // match; the other Prize methods work the same way for their own type.
        for (int i = 0; i < redLightPick.Length; i++)
        {
            if (RLDPick[i].GetCurrState() == LDRedLightPick.STATE.MINI_NORMAL)
            {
                RLDPick[i].ShowMiniPrize();
            }
        }
    }

    /// <summary>
    /// 마이너 잭팟 당첨
    /// </summary>
    public void PrizeMinor()
    {
        for (int i = 0; i < redLightPick.Length; i++)
        {
            if (RLDPick[i].GetCurrState() == LDRedLightPick.STATE.MINOR_NORMAL)
            {
                RLDPick[i].ShowMinorPrize();
            }
        }
    }

    /// <summary>
    /// 메이저 잭팟 당첨
    /// </summary>
    public void PrizeMajor()
    {
        for (int i = 0; i < redLightPick.Length; i++)
        {
            if (RLDPick[i].GetCurrState() == LDRedLightPick.STATE.MAJOR_NORMAL)
            {
                RLDPick[i].ShowMajorPrize();
            }
        }
    }

    /// <summary>
    /// 맥시 잭팟 당첨
    /// </summary>
    public void PrizeMaxi()
    {
        for (int i = 0; i < redLightPick.Length; i++)
        {
            if (RLDPick[i].GetCurrState() == LDRedLightPick.STATE.MAXI_NORMAL)
            {
                RLDPick[i].ShowMaxiPrize();
            }
        }
    }

    /// <summary>
    /// 메가 잭팟 당첨
    /// </summary>
    public void PrizeMega()
    {
        for (int i = 0; i < redLightPick.Length; i++)
        {
            if (RLDPick[i].GetCurrState() == LDRedLightPick.STATE.MEGA_NORMAL)
            {
                RLDPick[i].ShowMegaPrize();
            }
        }
    }

    void Update()
    {
        if (!redScoreBoardOnflag)
        {
            return;
        }

        currTime += Time.deltaTime;
        // Timeline once the board's duration has passed: at 2 s the stage closes and the red light
        // and frame rise, at 3 s everything is cleared, and at 3.2 s the red light and frame come
        // back down. Invoke finds these methods by name.
        if (currTime >= scoreBoardDuration)
        {
            currTime = 0;
            HideScoreBoard();
            Invoke("CloseStage", 2.0f);
            Invoke("CloseRedLight", 2.0f);
            Invoke("CloseJackpotFrame", 2.0f);
            Invoke("AllClear", 3.0f);
            Invoke("OpenRedLight", 3.2f);
            Invoke("OpenJackpotFrame", 3.2f);
        }

    }

    void CloseRedLight()
    {
        // Looks up the red light by object name on each call, so the scene object must be named
        // LDRedLight.
        LDRedLight redlight = GameObject.Find("LDRedLight").GetComponent<LDRedLight>();
        redlight.HideRedLightOnly(false);

    }
    void CloseJackpotFrame()
    {
        var frame = GameObject.Find("s04_Reelframe_02").GetComponent<LDJackpotFrame>();
        frame.Hide();
    }

    void OpenRedLight()
    {
        LDRedLight redlight = GameObject.Find("LDRedLight").GetComponent<LDRedLight>();
        redlight.Show();
    }

    void OpenJackpotFrame()
    {
        var frame = GameObject.Find("s04_Reelframe_02").GetComponent<LDJackpotFrame>();
        frame.Show();
    }
}
