/*
 * Runs the free-spin presentation: per-scatter bonus animations chosen by the bonus mode colour,
 * and a win board that shows the free-spin total, fades the background music and then reveals the
 * win text. BonusModeWinAmountOn starts the sequence through the WinTextOnDelay coroutine.
 * BonusModeWinAmountOff swaps board 0 for board 1 and schedules two callbacks by name: a text
 * reset after 0.2 s and hiding board 1 after 1.5 s. The strings passed to Invoke must match the
 * method names exactly.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using LitJson;

using TMPro;

public class PandaFreeSpinManager : Singleton<PandaFreeSpinManager>
{
    [SerializeField]
    GameObject[] freeSpinMainAni;

    [SerializeField]
    GameObject[] freeSpinWinBoard;

    [SerializeField]
    GameObject WinText;
    [SerializeField]
    TextMeshPro freeSpinWinText;

    [SerializeField]
    long freeSpinWin;

    /// <summary>
    /// The animation array holds the green-mode set from index 0 and the other mode's set from
    /// index 4, so scatterPos 2 in non-green mode activates element 6.
    /// </summary>
    public void PlayBonusModeMain(int scatterPos)
    {
        if (PandaExtraManager.instance.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
        {
            freeSpinMainAni[scatterPos].SetActive(true);
        }
        else
        {
            freeSpinMainAni[scatterPos+4].SetActive(true);
        }
    }

    public void StopBonusModeAni(int scatterPos)
    {
        if (PandaExtraManager.instance.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
        {
            freeSpinMainAni[scatterPos].SetActive(false);
        }
        else
        {
            freeSpinMainAni[scatterPos + 4].SetActive(false);
        }            
    }

    public void BonusModeWinAmountOn()
    {
        // The coin value is kept in freeSpinWin, while the board text below comes from the slot
        // manager's free-win total.
        freeSpinWin = WinCoin.instance.GetCoin();
        freeSpinWinBoard[0].SetActive(true);

        StartCoroutine(WinTextOnDelay());

        // The "##,##0" pattern groups thousands and always prints at least one digit, so 1234567
        // becomes "1,234,567" and 0 becomes "0", using the current culture's separator.
        freeSpinWinText.text = string.Format("{0:##,##0}", BaseSlotManager.instance.GetFreeWins());
    }

    public void BonusModeWinAmountOff()
    {
        // These are delayed calls by name, so the board swap below happens immediately and the two
        // callbacks follow in order.
        Invoke("WinTextEndDelay", 0.2f);

        freeSpinWinBoard[0].SetActive(false);
        freeSpinWinBoard[1].SetActive(true);

        Invoke("HidefreeSpinWinBoard", 1.5f);
    }

    public void WinTextEndDelay()
    {
        freeSpinWinText.text = string.Format("{0:##,##0}", 0);
        WinText.SetActive(false);
    }

    public void HidefreeSpinWinBoard()
    {
        freeSpinWinBoard[1].SetActive(false);
    }

    IEnumerator WinTextOnDelay()
    {
        yield return new WaitForSeconds(0.6f);
        // This takes the text after the first '/', so "a/b" gives "b". With no '/', IndexOf
        // returns -1, index becomes 0 and the whole string is kept.
        int index = BaseSlotMachine.instance.SOUND_BONUSREEL_BG.IndexOf('/') + 1;
        string BonusBgName = BaseSlotMachine.instance.SOUND_BONUSREEL_BG.Substring(index, BaseSlotMachine.instance.SOUND_BONUSREEL_BG.Length - index);
        StartCoroutine(FadeBGM());
        GameManager.SoundPlay(((PandaSlotManager)BaseSlotManager.instance).SOUND_BONUS_PAYOUTENTER);
        yield return new WaitForSeconds(1f);
        WinText.SetActive(true);
    }


    IEnumerator FadeBGM()
    {
        float volume = 1.0f;
        float FadeBGMdelaytime = 0.7f;
        // Volume falls linearly from 1 to 0 over about 0.7 s. The loop stops early if the game
        // leaves the SLOT state, and the volume is set to 0 in either case.
        while (volume > 0.0f && GameManager.GameState.SLOT == GameManager.instance.CurrentState)
        {
            volume -= Time.deltaTime / FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }
        Sound.ChangeVolume(0.0f);
        yield break;
    }
}
