/*
 * Runs the free-spin overlay: the intro, the remaining and played counters, the bursts for extra
 * spins, and the closing sequence with the result score. FreeStart copies totalFreeCount into
 * remainderFreeCount and plays the intro. Each spin response then comes through
 * SetFreeSpin(response), which reloads the server totals and takes one off the remaining count
 * shown. IncreaseFreeSpinText adds spins that were won. FreeEnd plays three end panels in turn,
 * shows the coin total from WinCoin, and then restarts the normal reel music muted.
 */
using System.Collections;
using UnityEngine;

public class FortuneIngotsFreeSpinManager : MonoBehaviour
{
    public GameObject freeSpinIntroObj;
    public GameObject freeSpinPlayingObj;
    public GameObject[] freeSpinIncreaseObj;
    public GameObject[] freeSpinEndObj;
    public TextMesh freeSpinsText;
    public TextMesh freeSpinsPlayedText;
    public TextMeshFitter resultScoreText;

    [SerializeField] Vector3 MaxYPos;
    [SerializeField] Vector3 minYPos;

    const string SOUND_BONUS_1 = "001_SFX_Bonus_1";
    const string SOUND_BONUS_3 = "001_SFX_Bonus_3";
    const string SOUND_BONUS_4 = "001_sfx_bonus_4";

    protected int totalFreeCount;
    protected int remainderFreeCount;
    protected int playedFreeCount;

    void Awake()
    {
        // MaxYPos is the authored position of the result text and minYPos is 1.55 units below it.
        // SetYCenter interpolates between the two.
        MaxYPos = resultScoreText.transform.localPosition;
        minYPos = new Vector3(MaxYPos.x , MaxYPos.y - 1.55f , MaxYPos.z);
    }

    protected long resultScore
    {
        get
        {
            return WinCoin.instance.GetCoin();
        }
    } //Free 결과 점수.


  

    public void FreeStart()    //프리 게임 시작
    {
        // totalFreeCount is only set by SetFreeSpin(response), so this copies whatever the last
        // response reported.
        remainderFreeCount = totalFreeCount;
        StartCoroutine(ShowFree());
    }

    IEnumerator ShowFree() // 프리게임 텍스트 추가.
    {
        playedFreeCount = 0;
        GameManager.SoundPlay(SOUND_BONUS_1);
        AllObjDeactive();
        freeSpinIntroObj.SetActive(true);

        yield return new WaitForSeconds(4);

        freeSpinsText.gameObject.SetActive(true);
        freeSpinsPlayedText.gameObject.SetActive(true);
        freeSpinPlayingObj.gameObject.SetActive(true);
      
        // No spins have been played yet, so the full total is shown as remaining.
        SetFreeSpin(totalFreeCount);
        SetFreeSpinsPlayed(playedFreeCount);

        GameManager.SoundBg(BaseSlotMachine.instance.SOUND_BONUSREEL_BG);
    }

    public void FreeEnd()
    {
        StartCoroutine(HideFree());
    }

    IEnumerator HideFree()
    {
        Sound.Stop(BaseSlotMachine.instance.SOUND_BONUSREEL_BG);
       
        // Timeline: panel 0 for 1.5 s, then the result appears. After 4 s panel 1 shows for 4 s,
        // then panel 2 for 2 s with the counters hidden. That is 11.5 s in all.
        freeSpinEndObj[0].SetActive(true);        
        GameManager.SoundPlay(SOUND_BONUS_3);
        yield return new WaitForSeconds(1.5f);

        ShowResult();
        GameManager.SoundPlay(SOUND_BONUS_4);

        yield return new WaitForSeconds(4);
        freeSpinEndObj[0].SetActive(false);

        freeSpinEndObj[1].SetActive(true);
        
        yield return new WaitForSeconds(4);
        freeSpinEndObj[1].SetActive(false);

        freeSpinEndObj[2].SetActive(true);

        resultScoreText.gameObject.SetActive(false);
        freeSpinsText.gameObject.SetActive(false);
        freeSpinsPlayedText.gameObject.SetActive(false);
        freeSpinPlayingObj.SetActive(false);

        GameManager.SoundPlay(SOUND_BONUS_4);

        yield return new WaitForSeconds(2);

        freeSpinEndObj[0].SetActive(false);
        freeSpinEndObj[1].SetActive(false);
        freeSpinEndObj[2].SetActive(false);
        AllObjDeactive();

        GameManager.SoundBg(((FortuneIngotsSlotManager)FortuneIngotsSlotManager.instance).SOUND_REEL_BG);
        // The reel music stays at volume 0 here. The slot manager's OnSpinStart sets it back to 1
        // on the next spin outside free mode.
        Sound.ChangeVolume(0f);
    }

    public int GetFreeCount()
    {
        return totalFreeCount;
    }

    public virtual int GetRemainderCount()
    {
        return remainderFreeCount;
    }

    public void SetFreeSpin(Slot1.SpinResponse res)
    {
        // The totals come from the server, but the remaining count is lowered locally. For
        // example, remaining 10 shows 9 after this response.
        totalFreeCount = res.FreeSpin;
        playedFreeCount = res.PlayedFreeSpin;

        remainderFreeCount--;
        SetFreeSpin(remainderFreeCount);
        SetFreeSpinsPlayed(playedFreeCount);
    }

    public void IncreaseFreeSpin(int value)
    {
        // 1 uses burst 0 and 2 uses burst 1. Any other value, including 0 or more than 2, uses
        // burst 2. Turning the object off before on restarts a burst that is already active.
        if (value == 1)
        {
            freeSpinIncreaseObj[0].SetActive(false);
            freeSpinIncreaseObj[0].SetActive(true);
        }
        else if (value == 2)
        {
            freeSpinIncreaseObj[1].SetActive(false);
            freeSpinIncreaseObj[1].SetActive(true);
        }
        else
        {
            freeSpinIncreaseObj[2].SetActive(false);
            freeSpinIncreaseObj[2].SetActive(true);
        }
    }

    public void IncreaseFreeSpinText(int value)
    {
        // The new remaining count goes both to the overlay text and to the spin button.
        remainderFreeCount += value;
        SetFreeSpin(remainderFreeCount);
        SpinButton.instance.UpdateInSlotInfo(remainderFreeCount);
    }

    public void SetFreeSpin(int value)
    {
        // "{0:##,##0}" adds group separators and always prints at least one digit. For example,
        // 12345 becomes "12,345" and 0 becomes "0".
        freeSpinsText.text = string.Format("{0:##,##0}", value);
    }

    public void SetFreeSpinsPlayed(int value)
    {
        freeSpinsPlayedText.text = string.Format("{0:##,##0}", value);
    }

    public void ShowResult()
    {
        resultScoreText.gameObject.SetActive(true);
        // The text is filled before SetYCenter runs, so the position uses the size TextMeshFitter
        // chose for it.
        resultScoreText.text = string.Format("{0:##,##0}", resultScore);

        resultScoreText.transform.localPosition = SetYCenter();
    }

    Vector3 SetYCenter()
    {
        // t = (CurrentSize - minSize) / (maxSize - minSize) and the lerp factor is 1 - t. The
        // largest text stays at MaxYPos and the smallest drops the full 1.55 units. For example,
        // with sizes 2 to 6 and a current size of 4, t is 0.5 and the text drops 0.775.
        return Vector3.Lerp(MaxYPos, minYPos, 1-((resultScoreText.CurrentSize - resultScoreText.minSize) / (resultScoreText.maxSize - resultScoreText.minSize)));
    }

    public void AllObjDeactive()
    {
        freeSpinIntroObj.SetActive(false);
        freeSpinPlayingObj.SetActive(false);
        for(int i = 0 ; i < freeSpinIncreaseObj.Length ; ++i)
        {
            freeSpinIncreaseObj[i].SetActive(false);
        }
        for (int i = 0; i < freeSpinEndObj.Length; ++i)
        {
            freeSpinEndObj[i].SetActive(false);
        }
        freeSpinsText.gameObject.SetActive(false);
        freeSpinsPlayedText.gameObject.SetActive(false);
        resultScoreText.gameObject.SetActive(false);

    }
}
