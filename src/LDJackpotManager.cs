/*
 * Shows and hides one jackpot win effect, chosen by an index from 0 to 4, and keeps that index and
 * a win amount so that a later Stop hides the same effect Play showed. The index matches
 * LDPickModeManager.GetJackpotCount, where 0 is MINI and 4 is MEGA.
 */
using UnityEngine;

public class LDJackpotManager : BaseJackpotManager
{
    [SerializeField]
    private long jackWin;
 
    [SerializeField]
    private GameObject[] jackpotWinObj;

    /// <summary>
    /// Casts the shared base instance, so this throws if that instance is some other
    /// BaseJackpotManager subclass.
    /// </summary>
    public static LDJackpotManager instance { get { return (LDJackpotManager)BaseJackpotManager.instance; } }

    public void ClearStar()
    {
        jackpotCount = 0;
        jackWin = 0;
    }

    public void SetJackpotData(int JackpotCount, long JackpotWin)
    {
        jackpotCount = JackpotCount;
        jackWin = JackpotWin;
    }

    /// <summary>
    /// 잭팟 이펙트 플레이
    /// </summary>
    public void Play(int JackpotCount)
    {

        // The count is stored before the switch, so a value outside 0 to 4 shows nothing but is
        // still the value Stop will use.
        jackpotCount = JackpotCount;
        switch (jackpotCount)
        {
            case 0:
                //mini
                jackpotWinObj[0].SetActive(true);
                break;
            case 1:
                //minor
                jackpotWinObj[1].SetActive(true);
                break;
            case 2:
                jackpotWinObj[2].SetActive(true);
                break;
            case 3:
                jackpotWinObj[3].SetActive(true);
                break;
            case 4:
                jackpotWinObj[4].SetActive(true);
                break;
        }
    }



    /// <summary>
    ///잭팟 이펙트 종료
    /// </summary>
    public void Stop()
    {
        // Stop reads the stored count rather than taking an argument, so a SetJackpotData or
        // ClearStar call between Play and Stop changes which effect gets turned off.
        switch (jackpotCount)
        {
            case 0:
                //mini
                jackpotWinObj[0].SetActive(false);
                break;
            case 1:
                //minor
                jackpotWinObj[1].SetActive(false);
                break;
            case 2:
                jackpotWinObj[2].SetActive(false);
                break;
            case 3:
                jackpotWinObj[3].SetActive(false);
                break;
            case 4:
                jackpotWinObj[4].SetActive(false);
                break;
        }

    }
}
