/*
 * Runs the free-spin presentation for this slot. It keeps the free-spin count taken from the
 * bonus-selection response and builds the peaches from that same response. It also animates the
 * cloud overlay and the end-of-bonus win board. HandleSelectBonus stores the count and sets the
 * slot manager's Selected flag, which releases the scatter routine waiting on it; that routine
 * then reads the count back through GetFreeSpins. BonusModeEnd(true) must come before
 * BonusModeEnd(false), because the second call hides the board and the coin text that the first
 * one showed.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MonkeyKingFreeSpinManager : Singleton<MonkeyKingFreeSpinManager>
{
    private int freeSpins;

    [SerializeField] private GameObject CloudPrefab;
    [SerializeField] private GameObject FreeSpinIdle;
    [SerializeField] private TextMeshPro freeSpinsCoinText;
    [SerializeField] private GameObject freeSpinsWinBoard;
    [SerializeField] private GameObject freeSpinsWinBoardOff;

    private void Start()
    {
        FreeSpinIdle.SetActive(false);
    }

    public void SetSakuraActive(bool active)
    {
        FreeSpinIdle.SetActive(active);
    }

    public void SetFreeSpins(int FreeSpins)
    {
        freeSpins = FreeSpins;
    }

    public int GetFreeSpins()
    {
        return freeSpins;
    }

    public void BonusModeEnd(bool on)
    {
        if (on)
        {
            freeSpinsWinBoard.SetActive(true);
            StartCoroutine(ScoreBoardIn());
            Singleton<MonkeyKingPeachManager>.instance.ClearPeachAll();
        }
        else
        {
            freeSpinsWinBoard.SetActive(false);
            freeSpinsWinBoardOff.SetActive(true);
            StartCoroutine(ScoreBoardOut());
        }
    }

    IEnumerator ScoreBoardIn()
    {
        // Drops everything up to and including the first '/' in the bonus BGM name, so "a/b" gives
        // "b". With no '/', IndexOf returns -1, index becomes 0, and the whole name is kept.
        int index = Singleton<BaseSlotMachine>.instance.SOUND_BONUSREEL_BG.IndexOf('/') + 1;
        string BonusBgName = Singleton<BaseSlotMachine>.instance.SOUND_BONUSREEL_BG.Substring(index, Singleton<BaseSlotMachine>.instance.SOUND_BONUSREEL_BG.Length - index);
        Sound.Stop(BonusBgName);
        yield return new WaitForSeconds(1.0f);
        freeSpinsCoinText.gameObject.SetActive(true);
        // The "##,##0" format groups thousands, so 1234567 shows as "1,234,567" and 0 shows as
        // "0".
        freeSpinsCoinText.text = string.Format("{0:##,##0}", BaseSlotManager.instance.GetFreeWins());
    }

    IEnumerator ScoreBoardOut()
    {
        freeSpinsCoinText.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.3f);
        freeSpinsWinBoardOff.SetActive(false);
    }

    public void HandleSelectBonus(JToken jData)
    {
        SetFreeSpins(int.Parse(jData["free_spin"].ToString()));

        // Holds exactly five entries. A peach_status array with more than five items throws
        // IndexOutOfRangeException, and a shorter one leaves the remaining slots at 0.
        int[] PeachData = new int[5];
        JArray peachArray = (JArray)jData["peach_status"];
        for (int i = 0; i < peachArray.Count; ++i)
        {
            JToken peachData = peachArray[i];
            PeachData[i] = int.Parse(peachData.ToString());
        }
        Singleton<MonkeyKingPeachManager>.instance.CreatePeaches(PeachData);

        ((MonkeyKingSlotManager)BaseSlotManager.instance).Selected = true;
    }
    public void CloudControl(bool open)
    {
        StartCoroutine(StartCloudControl(open));
    }
    IEnumerator StartCloudControl(bool open)
    {
        // The cloud is switched on first so its Animator can play the close animation too. After 2
        // seconds it stays active only when opening.
        CloudPrefab.SetActive(true);
        CloudPrefab.GetComponent<Animator>().SetBool("IsOpen", open);
        yield return new WaitForSeconds(2f);
        CloudPrefab.SetActive(open);
    }
}
