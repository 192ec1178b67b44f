/*
 * Shows the cat game's free-spin popups: an opening choice, the chosen spin-count popup and a
 * result popup with the free-spin winnings. An opening popup starts a 30-second timer that picks
 * option 2 if the player makes no choice. SelectedPopup sends the choice to the server and plays
 * the select sounds. It then waits for the reply that sets the free-spin count, closes the popup
 * and marks the selection on the slot manager. Each display method first hides every popup.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using Newtonsoft.Json.Linq;

public class CutieCatPopupManager : Singleton<CutieCatPopupManager>
{
    /// <summary>
    /// The values index m_IntroPopup, so that array must list the opening popup first and then the
    /// three spin choices.
    /// </summary>
    public enum PopupType
    {
        POPUP_Open = 0,
        SELECT_SPIN_3,
        SELECT_SPIN_8,
        SELECT_SPIN_12,
    }
    
    private Animator                    PopupCloseAni = null;
    /// <summary>
    /// Set by HandleSelectBonus; DoSelectedPopup cannot close until it is true.
    /// </summary>
    private bool                        isCallBack = false;
    
    private Canvas                      myCanvas;

    
    private int                         freeSpins;
    
    [SerializeField]
    private TextMeshProUGUI             m_ScoreText;
    [SerializeField]
    private GameObject[]                m_IntroPopup;
    [SerializeField]
    private GameObject[]                m_OutPopup;
    


    /// <summary>
    /// When true, DoSelectedPopup sends no selection request; it is set once SkipTimer ends.
    /// </summary>
    private bool AutoSkip;

    /// <summary>
    /// Both positions are overwritten in Start; minYPos sits 0.16 below the score text.
    /// </summary>
    [SerializeField]
    Vector3 MaxYPos;
    [SerializeField]
    Vector3 minYPos;

    /// <summary>
    /// Ends the SkipTimer loop once a spin choice is made.
    /// </summary>
    private bool Selected;

    void Start()
    {
        DeactiveAll();

        myCanvas = transform.GetComponent<Canvas>();
        if (GameObject.Find("SlotCamera") != null)
        {
            myCanvas.worldCamera = GameObject.Find("SlotCamera").GetComponent<Camera>();
        }

        MaxYPos = m_ScoreText.transform.localPosition;
        minYPos = new Vector3(MaxYPos.x, MaxYPos.y - 0.16f, MaxYPos.z);
    }

    public void SetFreeSpins(int FreeSpins)
    {
        freeSpins = FreeSpins;
    }

    public int GetFreeSpins()
    {
        return freeSpins;
    }

    private void DeactiveAll()
    {
        m_ScoreText.gameObject.SetActive(false);
        for (int i = 0; i < m_IntroPopup.Length; i++)
        {
            m_IntroPopup[i].SetActive(false);
        }

        for (int i = 0; i < m_OutPopup.Length; i++)
        {
            m_OutPopup[i].SetActive(false);
        }
    }

    /// <summary>
    /// true shows the result popup and, after 1 s, the free-spin winnings; false shows the closing
    /// popup and hides everything after 1 s.
    /// </summary>
    public void ShowResult(bool on)
    {
        DeactiveAll();

        if (on)
        {
            m_OutPopup[0].SetActive(true);
            StartCoroutine(ResultShow());
        }
        else
        {
            m_OutPopup[1].SetActive(true);
            StartCoroutine(ResultClose());
        }
    }

    IEnumerator ResultShow()
    {
        yield return new WaitForSeconds(1f);
        m_ScoreText.gameObject.SetActive(true);

        // Groups thousands with no decimals, so 1234567 becomes "1,234,567" (separator per current
        // culture) and 0 becomes "0".
        m_ScoreText.text = string.Format("{0:##,##0}", BaseSlotManager.a.GetFreeWins());
    }

    IEnumerator ResultClose()
    {
        m_ScoreText.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        DeactiveAll();
    }

    public void ShowOpenPopup(PopupType type)
    {
        DeactiveAll();
        m_IntroPopup[(int)type].SetActive(true);
        PopupCloseAni = m_IntroPopup[(int)type].GetComponent<Animator>();


        // Only the opening popup starts the auto-select timer.
        if (type == PopupType.POPUP_Open)
        {
                StartCoroutine(SkipTimer());
        }
    }

    public void SelectedPopup(int type)
    {
        StartCoroutine(DoSelectedPopup(type));
    }

    IEnumerator DoSelectedPopup(int type)
    {
        // Opening the first popup does not count as a selection.
        if (type != (int)PopupType.POPUP_Open)
            Selected = true;

        isCallBack = false;
        if (!AutoSkip)
        {
            // Sends type - 1, so SELECT_SPIN_3 goes to the server as 0.
            NetworkManager.instance.SelectBonus("HHHH-HIJK-9ABC-DEFHIJKLMN", type - 1, (JToken jData) =>
            {
                HandleSelectBonus(jData);
            });
        }

        ShowOpenPopup((PopupType)type);

        Sound.PauseBg();
        Sound.Stop(((CutieCatSlotManager)BaseSlotManager.a).SOUND_SHOW_POPUP);

        GameManager.SoundPlay(((CutieCatSlotManager)BaseSlotManager.a).SOUND_POPUP_SELECT);

        yield return new WaitForSeconds(2.29f);
        GameManager.SoundPlay(((CutieCatSlotManager)BaseSlotManager.a).SOUND_POPUP_SELECT_END);
        // Waits for the server reply; without one the popup stays open.
        yield return new WaitUntil(()=> isCallBack);
        

        // Uses the Animator stored by ShowOpenPopup above.
        PopupCloseAni.SetTrigger("Close");

        yield return new WaitForSeconds(1.22f);
        DeactiveAll();
        ((CutieCatSlotManager)BaseSlotManager.a).Selected = true;
    }


    /// <summary>
    /// Adds up frame time until a selection is made; past 30 s it chooses SELECT_SPIN_8 by itself.
    /// </summary>
    IEnumerator SkipTimer()
    {
        float Timer = 0;
        AutoSkip = false;
        Selected = false;
        while (!Selected)
        {
            Timer += Time.deltaTime;
            if(Timer > 30)
            {
                SelectedPopup(2);
                break;
            }
            yield return null;
        }

        AutoSkip = Timer > 30;

    }

    public void HandleSelectBonus(JToken jData)
    {
        // int.Parse throws on a non-integer value, and then isCallBack stays false.
        SetFreeSpins(int.Parse(jData["free_spin"].ToString()));
        isCallBack = true;
    }
}
