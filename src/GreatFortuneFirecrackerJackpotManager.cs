/*
 * Runs the jackpot pick mode. Show asks the trigger singleton to fill its strap to the top and
 * waits until the trigger sets TriggerMAXLevel. It then plays the intro and reveals the 15 coins
 * in three staggered groups before readying them. NextPickMap on the trigger reports the pot of
 * each pick to CheckJackpot, which counts picks per pot in JackpotAdds. The first pot to reach
 * three picks starts ClosePickmode, which plays the hit and the result popup, resets markers and
 * coins, and sets EndPick on the slot manager.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GreatFortuneFirecrackerJackpotManager : BaseJackpotManager
{
    [SerializeField]
    private GameObject PickMode;

    [SerializeField]
    private GreatFortuneFirecrackerPickCoin[] Coins;

    /// <summary>
    /// Delay both between the three coin groups and between coins within a group.
    /// </summary>
    [SerializeField]
    private float ShowCoinTimer = 0.1f;

    [SerializeField]
    private GameObject[] JackpotResultPopupBG;
    [SerializeField]
    private GameObject JackpotResultPopup;
    [SerializeField]
    private TMPro.TextMeshProUGUI JackpotResultPopupText;

    [SerializeField]
    private GameObject JackpotIntroEffect;
    [SerializeField]
    private Animator JackpotIntroEffectAnim;
    [SerializeField]
    private float JackpotIntroEffectDelay = 3.0f;

    [SerializeField]
    private GameObject Picks;
    [SerializeField]
    private Animator MarkersAnim;

    [SerializeField]
    private GameObject MarkersObjects;
    [SerializeField]
    private GreatFortuneFirecrackerMarker[] Markers;
    /// <summary>
    /// Pick count per pot, indexed 0-4; the same index selects Markers, Winners and the popup
    /// background.
    /// </summary>
    private int[] JackpotAdds = new int[5];

    [SerializeField]
    private Animator[] FireCracker;
    [SerializeField]
    private Animator LionDancing;
    [SerializeField]
    private Animator JackpotBG;
    [SerializeField]
    private Animator JackpotUIAnim;

    public float JackpotPrizeTime = 3.0f;


    public float PickCoinAnimTime = 2.0f;
    public float JackpotPopupTime = 5.0f;
    public float PickModeOutTime = 2.0f;

    [SerializeField]
    private GameObject[] Winners;

    /// <summary>
    /// Set by the trigger once its strap reaches the top; ShowPicks waits on it.
    /// </summary>
    public bool TriggerMAXLevel = false;


    /// <summary>
    /// Coins are initialised once here, before any pick mode runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < Coins.Length; i++)
        {
            Coins[i].InitPicks();
        }

    }

    public void EnterFreeSpin(bool enter)
    {
        // true hides the slot manager's jackpot UI and plays the lion's "Bonus" state; false
        // restores both.
        if (enter) //Free
        {
            ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).ShowJackpotUI(false);
            SetLionAnim("Bonus");
        }
        else
        {
            ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).ShowJackpotUI(true);
            SetLionAnim("Idle");
        }
    }

    public void ShowJackpotUI(string _show)
    {
        JackpotUIAnim.Play(_show);
    }

    public void SetLionAnim(string anim)
    {
        LionDancing.Play(anim);
    }

    void SetFirecrackerAnim(string anim)
    {
        for (int i = 0; i < FireCracker.Length; i++)
        {
            FireCracker[i].Play(anim);
        }
    }

    /// <summary>
    /// With show true, the effect is activated and plays Anim normally. With false,
    /// DoIntroEffectShow runs up to its first yield before Play is called, so the animator speed is
    /// already zero: the effect holds on Anim without advancing and is hidden after
    /// JackpotIntroEffectDelay.
    /// </summary>
    public void IntroEffectShow(bool show, string Anim)
    {
        JackpotIntroEffectAnim.speed = 1.0f;
        if (show)
        {
            JackpotIntroEffect.SetActive(show);
        }
        else
        {
            StartCoroutine(DoIntroEffectShow());
        }
        JackpotIntroEffectAnim.Play(Anim);
    }

    IEnumerator DoIntroEffectShow()
    {
        JackpotIntroEffectAnim.speed = 0.0f;

        yield return new WaitForSeconds(JackpotIntroEffectDelay);
        JackpotIntroEffect.SetActive(false);
    }

    public void Show()
    {
        TriggerMAXLevel = false;
        StartCoroutine(ShowPicks());
    }

    /// <summary>
    /// Waits for TriggerMAXLevel, then plays the lion and firecracker fire. After 6.5 seconds it
    /// switches the background music and opens pick mode, and 1.4 seconds later it shows the
    /// markers and starts the coin reveals.
    /// </summary>
    IEnumerator ShowPicks()
    {
        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_TRIGGER_FIRE);
        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_PICKMODE_INTRO, true);

        GreatFortuneFirecrackerJackpotTrigger.a.ShowJackpot();
        yield return new WaitUntil(() => TriggerMAXLevel == true);

        SetLionAnim("Jackpot");
        SetFirecrackerAnim("Fire");

        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_PICKMODE_FIRE);

        yield return new WaitForSeconds(6.5f);

        GameManager.SoundBg(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_PICKMODE_BG, true);

        PickMode.SetActive(true);
        Picks.SetActive(true);
        JackpotBG.Play("Show");
        yield return new WaitForSeconds(1.4f);
        MarkersObjects.SetActive(true);
        MarkersAnim.Play("Show");
        ShowJackpotUI("Show");
        IntroEffectShow(false, "In");



        // The three groups start ShowCoinTimer apart, and each waits ShowCoinTimer per coin. With
        // 0.1, the last group starts at 0.2 seconds and calls ReadyCoins at 0.7 seconds, after
        // every coin has been shown. Coins needs at least 15 entries.
        StartCoroutine(ShowPicks1());
        yield return new WaitForSeconds(ShowCoinTimer);
        StartCoroutine(ShowPicks2());
        yield return new WaitForSeconds(ShowCoinTimer);
        StartCoroutine(ShowPicks3());


        // The intro loop stops as soon as the reveals have been started.
        Sound.Stop(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_PICKMODE_INTRO);


        yield break;
    }

    IEnumerator ShowPicks1()
    {
        for (int i = 0; i < 5; i++)
        {
            Coins[i].ShowPicks();
            yield return new WaitForSeconds(ShowCoinTimer);
        }
    }

    IEnumerator ShowPicks2()
    {
        for (int i = 5; i < 10; i++)
        {
            Coins[i].ShowPicks();
            yield return new WaitForSeconds(ShowCoinTimer);
        }


    }
    IEnumerator ShowPicks3()
    {
        for (int i = 10; i < 15; i++)
        {
            Coins[i].ShowPicks();
            yield return new WaitForSeconds(ShowCoinTimer);
        }

        ReadyCoins();
    }

    void ResetMarkers()
    {
        for (int i = 0; i < JackpotAdds.Length; i++)
        {
            JackpotAdds[i] = 0;
        }

        for (int i = 0; i < Markers.Length; i++)
        {
            Markers[i].SetLevel(0);
        }
    }

    void UnreadyCoins()
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            Coins[i].UnReady();
        }
    }

    public void CheckJackpot(int pot)
    {
        // Example: picks for pots 2, 0, 2, 2 leave JackpotAdds as {1,0,3,0,0}. The fourth pick
        // fills three of pot 2's markers, disables every coin and starts ClosePickmode(2). pot
        // must be in 0-4.
        JackpotAdds[pot]++;

        Markers[pot].SetLevel(JackpotAdds[pot]);

        for (int i = 0; i < JackpotAdds.Length; i++)
        {
            if (JackpotAdds[i] >= 3)
            {
                UnreadyCoins();
                StartCoroutine(ClosePickmode(i));
            }
        }
    }


    void ShowResult(int pot)
    {
        StartCoroutine(DoShowResult(pot));
    }

    /// <summary>
    /// The amount comes from the spin result's JackpotWin, coloured and backed according to the
    /// pot; the popup hides after 5 seconds.
    /// </summary>
    IEnumerator DoShowResult(int pot)
    {
        IntroEffectShow(true, "Out");

        long[] pots = ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).GetPot();
        JackpotResultPopup.SetActive(true);
        JackpotResultPopupText.text = string.Format("{0:##,##0}", BaseSlotManager.a.SpinResult.JackpotWin);
        JackpotResultPopupText.color = GetResultColor(pot);
        PlayPopup(pot);

    

        yield return new WaitForSeconds(5.0f);
        JackpotResultPopup.SetActive(false);
    }

    void PlayPopup(int pot)
    {
        for (int i = 0; i < JackpotResultPopupBG.Length; i++)
        {
            if (i == pot)
            {
                JackpotResultPopupBG[i].SetActive(true);
            }
            else
            {
                JackpotResultPopupBG[i].SetActive(false);
            }
        }
    }

    void HitCoins(int pot)
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            // Coins receive the 1-based pot, matching the value that NextPickMap returns.
            Coins[i].HitPicks(pot + 1);
        }
    }

    /// <summary>
    /// Runs the close sequence on fixed timings: PickCoinAnimTime, two hit sounds 3 seconds apart,
    /// a further 3 seconds before the result popup, 5 seconds for the popup, then 1 second of
    /// closing animations. Resetting the trigger level first leaves the strap at level 0 for the
    /// next spin.
    /// </summary>
    IEnumerator ClosePickmode(int pot)
    {

        GreatFortuneFirecrackerJackpotTrigger.a.ResetTrigerLevel();
        yield return new WaitForSeconds(PickCoinAnimTime);


        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_PICKMODE_HIT);

        HitCoins(pot);

        yield return new WaitForSeconds(3);
        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_PICKMODE_HIT);
        yield return new WaitForSeconds(3);


        ShowResult(pot);

        yield return new WaitForSeconds(5);
        ResetMarkers();
        ResetCoins();


        SetLionAnim("Idle");
        SetFirecrackerAnim("Idle");

        ShowJackpotUI("Close");
        MarkersAnim.Play("Close");
        JackpotBG.Play("Close");

        yield return new WaitForSeconds(1);

        ShowJackpotUI("Idle");

        // The winning pot's highlight stays on until StopHitWinners.
        Winners[pot].SetActive(true);

        PickMode.SetActive(false);
        Picks.SetActive(false);
        MarkersObjects.SetActive(false);

        // EndPick, set right after this, tells the slot manager that pick mode has finished.
        IntroEffectShow(false, "Out");




        ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).EndPick = true;



        yield break;
    }

    void ResetCoins()
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            Coins[i].ResetAll();
        }
    }

    void ReadyCoins()
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            Coins[i].Ready();
        }
    }

    /// <summary>
    /// Maps pot 0-4 to a fixed HTML colour string and parses it with Unity's ColorUtility.
    /// </summary>
    Color32 GetResultColor(int pot)
    {
        string Hex = "#";

        switch (pot)
        {
            case 0:
                Hex += "60cbff";
                break;
            case 1:
                Hex += "4edc00";
                break;
            case 2:
                Hex += "d7a3fb";
                break;
            case 3:
                Hex += "fda701";
                break;
            case 4:
                Hex += "ff0000";
                break;
        }



        Color _color;
        UnityEngine.ColorUtility.TryParseHtmlString(Hex, out _color);



        return _color;
    }

    /// <summary>
    /// Clears the winner highlight that ClosePickmode leaves on.
    /// </summary>
    public void StopHitWinners()
    {
        for (int i = 0; i < Winners.Length; i++)
        {
            Winners[i].SetActive(false);
        }

    }
}
