/*
 * Runs the pick game. map holds one prize type per pick, in the order the picks are made, and each
 * click takes the next entry through GetOnClick followed by NextIndex. A count is kept for each
 * type, and the third pick of any one type ends the round: all picks are closed, then timed Invoke
 * calls light that type's prize faces on LDRedLightStage, show the score board with coin, and hand
 * control back to the slot manager. GetJackpotCount turns the winning type into the 0-to-4 index
 * that LDJackpotManager uses. Clear must run before each new round because it resets the index,
 * counts and map.
 */
using UnityEngine;

public class LDPickModeManager : MonoBehaviour
{
    public static LDPickModeManager instance;

    public enum TYPE
    {
        NONE = 0,
        MINI = 1,
        MINOR = 2,
        MAJOR = 3,
        MAXI = 4,
        MEGA = 5
    }

    /// <summary>
    /// Amount shown on the score board. Nothing in this class sets it except Clear, which zeroes
    /// it, so it must be filled before the third match fires.
    /// </summary>
    public long coin;

    /// <summary>
    /// Prize type per pick, stored as TYPE values. The index is the order of picks, not the
    /// position of the clicked object, because LDRedLightPick reads map[currIndex].
    /// </summary>
    public int[] map;
    /// <summary>
    /// LDRedLight's level methods compare this against TYPE.MINI to decide whether to enter pick
    /// mode.
    /// </summary>
    public int currType;
    public int currIndex;

    private int miniCount;
    private int minorCount;
    private int majorCount;
    private int maxiCount;
    private int megaCount;

    private const string SOUND_PICKMODE_JACKPOT_HIT = "004_SFX_Jackpot_Hit_1";
    private const string PICKMODE_RESULT_BG = "004_BGM_Pickmode_Result";


    private void Awake()
    {
        instance = this;
        // Fixed at 15 entries to match the picks on the stage, so currIndex must stay below 15.
        map = new int[15];
    }

    public void Clear()
    {
        coin = 0;
        for (int i = 0; i < map.Length; i++)
        {
            map[i] = 0;

        }
        currType = (int)TYPE.NONE;
        currIndex = 0;
        miniCount = 0;
        minorCount = 0;
        majorCount = 0;
        maxiCount = 0;
        megaCount = 0;

    }

    /// <summary>
    /// 오브젝트 클릭 시 행동
    /// </summary>
    /// <returns>오브젝트 클릭 값</returns>
    public int GetOnClick()
    {

        // Reads the entry at currIndex without advancing it; the caller advances with NextIndex
        // afterwards. Example: entries MINI, MINOR, MINI, MINI reach miniCount 3 on the fourth
        // click, which closes every pick and schedules PrizeMini at 0.5 s and the score board at 4
        // s.
        switch ((TYPE)map[currIndex])
        {
            case TYPE.MINI:
                miniCount++;
                if (miniCount >= 3)
                {
                    GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().AllCloseRedLightPick();
                    SoundJackpotHit();
                    // Invoke looks methods up by name, so renaming PrizeMini or ShowScoreBoardMini
                    // breaks this step without a compile error.
                    Invoke("PrizeMini", 0.5f);
                    Invoke("ShowScoreBoardMini", 4f);
                }
                break;
            case TYPE.MINOR:
                minorCount++;
                if (minorCount >= 3)
                {
                    GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().AllCloseRedLightPick();
                    SoundJackpotHit();
                    Invoke("PrizeMinor", 0.5f);
                    Invoke("ShowScoreBoardMinor", 4f);
                }
                break;
            case TYPE.MAJOR:
                majorCount++;
                if (majorCount >= 3)
                {
                    GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().AllCloseRedLightPick();
                    SoundJackpotHit();
                    Invoke("PrizeMajor", 0.5f);
                    Invoke("ShowScoreBoardMajor", 4f);
                }
                break;
            case TYPE.MAXI:
                maxiCount++;
                if (maxiCount >= 3)
                {
                    GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().AllCloseRedLightPick();
                    SoundJackpotHit();
                    Invoke("PrizeMaxi", 0.5f);
                    Invoke("ShowScoreBoardMaxi", 4f);
                }
                break;
            case TYPE.MEGA:
                megaCount++;
                if (megaCount >= 3)
                {
                    GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().AllCloseRedLightPick();
                    SoundJackpotHit();
                    Invoke("PrizeMega", 0.5f);
                    Invoke("ShowScoreBoardMega", 4f);
                }
                break;

        }


        return map[currIndex];
    }

    /// <summary>
    /// 잭팟 히트 사운드를 플레이 한다.
    /// </summary>
    private void SoundJackpotHit()
    {
        GameManager.SoundPlay(SOUND_PICKMODE_JACKPOT_HIT, false);
    }

    private void PrizeMini()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().PrizeMini();
    }

    private void PrizeMinor()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().PrizeMinor();
    }

    private void PrizeMajor()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().PrizeMajor();
    }
    private void PrizeMaxi()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().PrizeMaxi();
    }
    private void PrizeMega()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().PrizeMega();
    }



    private void ShowScoreBoardMini()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().ShowScoreBoard("MINI JACKPOT", coin);
        // Runs 3 s after the board appears, about 7 s after the winning click, and hands control
        // back to the slot manager.
        Invoke("CallOnTimeout", 3f);
    }
    private void ShowScoreBoardMinor()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().ShowScoreBoard("MINOR JACKPOT", coin);
        Invoke("CallOnTimeout", 3f);
    }
    private void ShowScoreBoardMajor()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().ShowScoreBoard("MAJOR JACKPOT", coin);
        Invoke("CallOnTimeout", 3f);
    }
    private void ShowScoreBoardMaxi()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().ShowScoreBoard("MAXI JACKPOT", coin);
        Invoke("CallOnTimeout", 3f);
    }
    private void ShowScoreBoardMega()
    {
        GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>().ShowScoreBoard("MEGA JACKPOT", coin);
        Invoke("CallOnTimeout", 3f);
    }

    /// <summary>
    /// 토탈 코인 연산 끝난 이후 실제 결과에 대한 코인연산 시작
    /// </summary>
    private void CallOnTimeout()
    {
        Sound.Stop(PICKMODE_RESULT_BG);
        ((LionDancingSlotManager)BaseSlotManager.instance).IsPickMode = true;
    }

    public void NextIndex()
    {
        currIndex++;
    }

    /// <summary>
    /// MINI 가 하나라도 있으면 true, 아니면 false으로 반환
    /// </summary>
    public bool isExist()
    {
        for (int i = 0; i < map.Length; i++)
        {
            if (map[i] == 1)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 어떤 잭팟이 실행되는지 카운트 한다.
    /// </summary>
    public int GetJackpotCount()
    {

        // Types are checked in order from MINI to MEGA. 0 is also returned when no type has
        // reached three, so a caller cannot tell MINI from no win by this value alone.
        if (miniCount >= 3)
            return 0;
        else if (minorCount >= 3)
            return 1;
        else if (majorCount >= 3)
            return 2;
        else if (maxiCount >= 3)
            return 3;
        else if (megaCount >= 3)
            return 4;

        return 0;
    }
}
