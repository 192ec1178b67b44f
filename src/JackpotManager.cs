/*
 * Shows a jackpot or multi-jackpot panel for five seconds, with jackpot music, the scatter-hit
 * sound and the formatted win amount, then hides it. Both coroutines end the same way. If the
 * current spin's total win has big-win level 0 and a previous background track is recorded, that
 * track and its volume are restored. Otherwise the music is left as it is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class JackpotManager : MonoBehaviour
{
    public static JackpotManager instance = null;

    [SerializeField] GameObject jackpotUI = null;
    [SerializeField] GameObject multipotUI = null;
    [SerializeField] TMPro.TextMeshProUGUI jackpotUIText = null;
    [SerializeField] TMPro.TextMeshProUGUI multipotUIText = null;
    [SerializeField] TMPro.TextMeshProUGUI multipotUINumText = null;

    public string SOUND_SCATTER_HIT;
    /// <summary>
    /// Both panels start hidden, and the singleton points at the latest instance to wake.
    /// </summary>
    private void Awake()
    {
        instance = this;
        HideAll();
    }

    /// <summary>
    /// Thousands separators, no decimals: 1234567 becomes "1,234,567" where the culture uses
    /// commas.
    /// </summary>
    string CoinToString(long coin)
    {
        return coin.ToString("#,0");
    }

    public void ShowJackpotUI(long Win)
    {
        Sound.PlayBg("bgm_jackpot", false);
        StartCoroutine(DoShowjackpotUI(Win));
    }

    public void ShowMultipotUI(long Win, int jackpotNum)
    {
        Sound.PlayBg("bgm_jackpot", false);
        StartCoroutine(DoShowMultipotUI(Win, jackpotNum));
    }

    public void HideAll()
    {
        jackpotUI.SetActive(false);
        multipotUI.SetActive(false);
    }

    IEnumerator DoShowjackpotUI(long Win)
    {
        jackpotUI.SetActive(true);

        GameManager.SoundPlay(SOUND_SCATTER_HIT, false);

        jackpotUIText.text = CoinToString(Win);

        // The panel stays up for five seconds of scaled game time before hiding.
        yield return new WaitForSeconds(5);
        jackpotUI.SetActive(false);

        if(GameManager.instance.GetBigWinLevel(BaseSlotManager.instance.SpinResult.TotalWin) == 0 && !string.IsNullOrEmpty(BaseSlotManager.instance.PreBgName))
        {
            GameManager.SoundBg(BaseSlotManager.instance.PreBgName, true);
            Sound.ChangeVolume(BaseSlotManager.instance.PreBgVolume, null);
        }
    }

    IEnumerator DoShowMultipotUI(long Win, int jackpotNum)
    {
        multipotUI.SetActive(true);

        GameManager.SoundPlay(SOUND_SCATTER_HIT, false);

        multipotUIText.text = CoinToString(Win);
        // A count of 3 reads "3 JACKPOT".
        multipotUINumText.text = string.Format("{0} JACKPOT", jackpotNum);

        yield return new WaitForSeconds(5);
        multipotUI.SetActive(false);

        if (GameManager.instance.GetBigWinLevel(BaseSlotManager.instance.SpinResult.TotalWin) == 0 && !string.IsNullOrEmpty(BaseSlotManager.instance.PreBgName))
        {
            GameManager.SoundBg(BaseSlotManager.instance.PreBgName, true);
            Sound.ChangeVolume(BaseSlotManager.instance.PreBgVolume, null);
        }
    }
}
