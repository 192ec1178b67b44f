/*
 * Runs the golden tree jackpot: it keeps a tree level taken from the trigger singleton, runs the
 * timed pick mode, counts picks per pot on marker rows, and plays the win sequence for a pot that
 * reaches three picks. ShowPickMode clears the counts and starts PickModeShow, which resets the
 * tree, shows the pick screen and readies the coins. Each pick then goes through CheckJackpot,
 * which raises that pot's count and, at three, starts ClosePickmode. ClosePickmode shows the win,
 * resets counts and coins, restores the background and clears the slot manager's isPickmode flag.
 * JackpotAdds is the state shared by ResetMarkers and CheckJackpot.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class GoldenTreeJackpotManager : BaseJackpotManager
{
    [SerializeField] GameObject CoinPrefab;
    [SerializeField] GameObject BackGround;
    [SerializeField] GoldenTreeCoins[] Coins;
    [SerializeField] GoldenTreeMarkers[] Markers;
    [SerializeField] GameObject[] Winners;
    [SerializeField] GameObject[] m_JackpotPopups;
    /// <summary>
    /// SetJackpotAmount reads pots by the same index as these texts, so pots needs at least as many
    /// entries as there are texts.
    /// </summary>
    [SerializeField] TextMeshPro[] m_JackpotTexts;

    [SerializeField] GameObject m_Pickmode;
    [SerializeField] Animator m_PickmodeAnim;
    [SerializeField] GameObject m_PickmodeCoin;
    [SerializeField] GameObject m_PickmodeCoinAnim;
    [SerializeField] GameObject m_PickmodeAlarm;
    [SerializeField] GameObject m_PickmodeFireWork;
    [SerializeField] GoldenTreeTree m_TreeObject;

    [SerializeField] int m_TreeLevel;
    /// <summary>
    /// Pick count per pot, indexed by the pot number given to CheckJackpot. Markers, Winners and
    /// m_JackpotPopups use the same index.
    /// </summary>
    int[] JackpotAdds = new int[4];
    [HideInInspector]
    int MAXLEVEL = 10;

    public float JackpotPrizeTime = 3.0f;
    public float PickCoinAnimTime = 2.0f;
    public float JackpotPopupTime = 5.0f;
    public float PickModeOutTime = 2.0f;

    public void SetJackpotAmount(long[] pots)
    {
        for (int i = 0; i < m_JackpotTexts.Length; i++)
        {
            // The format adds group separators and keeps at least one digit, so 1234567 shows as
            // "1,234,567" and 0 shows as "0".
            m_JackpotTexts[i].text = string.Format("{0:##,##0}", pots[i]);
        }
    }
    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < Coins.Length; i++)
        {
            // Every coin gets the shared prefab here, before any Ready, Hit or ResetAll call
            // reaches it.
            Coins[i].Init(CoinPrefab);
        }
    }

    public void IncreaseTreeLevel()
    {
        // The level only moves up: it takes the trigger's level when that is higher, then is
        // clamped. For example, stored 4 and trigger 12 gives 12, which is clamped to 10.
        if(Singleton<GoldenTreeJackpotTrigger>.Instance.TriggerLevel > m_TreeLevel)
        {
            m_TreeLevel = Singleton<GoldenTreeJackpotTrigger>.Instance.TriggerLevel;
        }
        if(m_TreeLevel > MAXLEVEL)
        {
            m_TreeLevel = MAXLEVEL;
        }
        m_TreeObject.SetLevel(m_TreeLevel);
    }
    public void ExtraTreeLevel()
    {
        m_TreeLevel = MAXLEVEL;
        m_TreeObject.SetLevel(m_TreeLevel);
    }
    public void ResetTreeLevel()
    {
        m_TreeLevel = 0;
        m_TreeObject.ResetLevel();
    }
    public void ShowPickMode()
    {
        m_TreeObject.DoAction();
        // Counts and markers are cleared at once, before the delayed show, so picks always start
        // from zero.
        ResetMarkers();
        StartCoroutine(PickModeShow());
    }
    IEnumerator PickModeShow()
    {
        // Fixed 3.42 s delay after DoAction; the tree level is reset only after it.
        yield return new WaitForSeconds(3.42f);
        ResetTreeLevel();
        m_Pickmode.SetActive(true);
        BackGround.SetActive(false);
        m_PickmodeCoinAnim.SetActive(true);
        m_PickmodeAnim.Play("In");
        GameManager.SoundBg(((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_TRIGGER_PICKMODE_BGM, true);
        yield return new WaitForSeconds(1.0f);
        m_PickmodeAlarm.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        m_PickmodeAlarm.SetActive(false);
        m_PickmodeCoinAnim.SetActive(false);
        // Coins are reset before being readied, and only after the alarm is hidden.
        ResetCoins();
        m_PickmodeCoin.SetActive(true);
        ReadyCoins();
    }
    void ReadyCoins()
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            // (i + i/4) % 2 flips its pattern every four coins. i=0..3 gives
            // false,true,false,true; i=4..7 gives true,false,true,false; i=8 gives (8+2)%2, which
            // is false again.
            Coins[i].Ready(((i + i / 4) % 2) != 0);
        }
    }
    void ResetCoins()
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            Coins[i].ResetAll();
        }
    }
    void UnreadyCoins()
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            Coins[i].UnReady();
        }
    }
    void ResetMarkers()
    {
        for(int i = 0; i < JackpotAdds.Length; i++)
        {
            JackpotAdds[i] = 0;
        }
        for(int i = 0; i < Markers.Length; i++)
        {
            Markers[i].SetLevel(0);
        }
    }
    public void CheckJackpot(int pot)
    {
        // pot must be a valid index into JackpotAdds (0 to 3) and Markers, or this throws.
        JackpotAdds[pot]++;
        Markers[pot].SetLevel(JackpotAdds[pot]);
        GameManager.SoundPlay(((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_PICK_TRIGGER + (pot + 1).ToString(), false);
        // Every pot is checked after each pick. Any pot at three or more freezes the coins and
        // starts the close sequence for that pot.
        for (int i = 0; i < JackpotAdds.Length; i++)
        {
            if (JackpotAdds[i] >= 3)
            {
                UnreadyCoins();
                StartCoroutine(ClosePickmode(i));
            }
        }
    }
    /// <summary>
    /// With the default times this runs 2 s to the coin hit, 3 s to the popup and 5 s to the reset.
    /// After one frame the screen is restored, and a further 2 s passes before pick mode is hidden,
    /// about 12 s in all.
    /// </summary>
    IEnumerator ClosePickmode(int pot)
    {
        yield return new WaitForSeconds(PickCoinAnimTime);
        HitCoins(pot);
        GameManager.SoundPlay(((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_TRIGGER_PICKMODE_JACKPOT_HIT, false);
        yield return new WaitForSeconds(JackpotPrizeTime);
        m_PickmodeFireWork.SetActive(true);
        m_JackpotPopups[pot].SetActive(true);
        GameManager.SoundBg(((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_TRIGGER_PICKMODE_JACKPOT_BGM, true);
        yield return new WaitForSeconds(JackpotPopupTime);
        m_JackpotPopups[pot].SetActive(false);
        ResetMarkers();
        ReadyCoins();
        ResetCoins();
        // Waits one frame between the reset calls and hiding the coin group.
        yield return null;
        m_PickmodeCoin.SetActive(false);
        m_PickmodeCoinAnim.SetActive(false);
        BackGround.SetActive(true);
        // The out animation starts while pick mode is still active; m_Pickmode is only turned off
        // after PickModeOutTime.
        m_PickmodeAnim.Play("Out");
        ((GoldenTreeSlotManager)BaseSlotManager.Instance).isPickmode = false;
        GameManager.SoundBg(((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_REEL_BG, true);
        Sound.PauseBg();
        yield return new WaitForSeconds(PickModeOutTime);
        m_Pickmode.SetActive(false);
        m_PickmodeFireWork.SetActive(false);
    }
    void HitCoins(int pot)
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            // Coins receive the pot as a 1-based number, the same numbering NextPickMap returns.
            Coins[i].Hit(pot + 1);
        }
        // The winner object stays on until StopHitWinners turns all of them off.
        Winners[pot].SetActive(true);
    }
    public void StopHitWinners()
    {
        for (int i = 0; i < Winners.Length; i++)
        {
            Winners[i].SetActive(false);
        }
    }
}
