/*
 * Manages the row of symbol credit (bet) buttons. It keeps them in inspector order in m_Credits
 * and by symbol index in m_CreditArray. It copies bet values into the buttons, toggles their
 * interactivity and hit highlights, and runs two light animations. The jackpot-ready animation
 * bounces a light back and forth across the buttons until it is turned off, and the respin-ready
 * animation flashes every button a fixed number of times. Animationbreak is shared by both, and
 * while it is set the respin flash does not start.
 */
using System.Collections;
using System.Collections.Generic;
using SlotCommon;
using UnityEngine;

public class SweetieGangxiCreditsManager : Singleton<SweetieGangxiCreditsManager>
{
    [SerializeField]
    private SweetieGangxiSymbolCredits[] m_Credits = null;

    /// <summary>
    /// Keyed by each button's m_MySymbolIndex and filled in Start; two buttons with the same index
    /// make Add throw.
    /// </summary>
    private Dictionary<int, SweetieGangxiSymbolCredits> m_CreditArray = new Dictionary<int, SweetieGangxiSymbolCredits>();

    public int MaxCredit = 10;

    [Header("Timer of next credit light on")]
    public float CreditMoveNextTimer = 0.1f;

    [Header("Must igger than the NextTimer")]
    public float CreditOffTimer = 0.25f;

    [Header("TwinkleTimes")]
    [SerializeField]
    private int TwinkleTimes = 3;

    [Header("TwinkleTimer")]
    [SerializeField]
    private float TwinkleTimer = 0.2f;

    private void Start()
    {
        for(int a=0;a<m_Credits.Length;a++)
        {
            m_CreditArray.Add(m_Credits[a].m_MySymbolIndex, m_Credits[a]);
        }
    }

    /// <summary>
    /// The bets must match m_Credits in count and order. On a mismatch it logs an error and changes
    /// nothing.
    /// </summary>
    public void SetCredit(int[] bets)
    {
        if (bets.Length != m_Credits.Length)
        {
            Debug.LogError("Mismatch setting Bets!");
            return;
        }
 
        for(int a=0;a<m_Credits.Length;a++)
        {
            m_Credits[a].NowCredit = bets[a];
        }
    }

    /// <summary>
    /// This overload leaves the buttons untouched and sends the new bet through the slot machine to
    /// the slot manager.
    /// </summary>
    public void SetCredit(int id,int credit)
    {
        ((SweetieGangxiSlotMachine)Singleton<BaseSlotMachine>.a).SetSymbolBet(id, credit);
    }

    public void SetButtonInteractable(bool interacts)
    {
        for (int a=0;a<m_Credits.Length;a++)
        {
            m_Credits[a].SetInteractable(interacts);
        }
    }

    public void SetCreditsHit(int id,bool hit)
    {
        if (id < 0)
            return;
        // Ids of 100 or more all fall on key 100. Any id that is not a key throws
        // KeyNotFoundException.
        if (id >= 100)
            id = 100;

        m_CreditArray[id].ShowHit(hit);
    }

    private int AnimationHead = 0;
    private bool Animationbreak;

    public void JackpotReadyAnimation(bool ready)
    {
        // While extra respins remain, a request to stop is ignored and the animation keeps
        // running.
        if (((SweetieGangxiSlotManager)BaseSlotManager.a).ExtraRespinCount > 0 && !ready)
            return;

        AnimationHead = 0;
        if(ready)
        {
            // Stops a second animation coroutine from starting while one is already running.
            if (Animationbreak)
                return;

            Animationbreak = true;
            StartCoroutine(DoJackpotReadyAnimation());
        }
        else
        {
            // Clearing the flag ends the running loop when it next wakes, and every highlight is
            // then switched off.
            Animationbreak = false;
            StopCoroutine(DoJackpotReadyAnimation());
            for (int a=0;a<m_Credits.Length;a++)
            {
                m_Credits[a].ShowHit(false);
            }
        }
    }
    IEnumerator DoJackpotReadyAnimation()
    {
        while (Animationbreak)
        {
            // PingPong over Length-1 walks the indices forward and back. With 4 buttons, heads 0
            // to 6 light buttons 0, 1, 2, 3, 2, 1, 0.
            m_Credits[(int)Mathf.PingPong(AnimationHead, m_Credits.Length-1)]
                .JackpotReady(true, CreditOffTimer);
            AnimationHead ++ ;

            yield return new WaitForSeconds(CreditMoveNextTimer);
        }
    }

    public void RespinReadyAnimation()
    {
        if(!Animationbreak)
            StartCoroutine(DoRespinReadyAnimation());
    }

    IEnumerator DoRespinReadyAnimation()
    {
        // Each round turns all highlights on for TwinkleTimer and then off for TwinkleTimer. With
        // the defaults that makes 3 rounds of 0.4 seconds, 1.2 seconds in all.
        for(int times = TwinkleTimes;times>0;times--)
        {
            for(int a =0; a < m_Credits.Length; a++)
            {
                m_Credits[a].ShowHit(true);
            }
            yield return new WaitForSeconds(TwinkleTimer);

            for (int a = 0; a < m_Credits.Length; a++)
            {
                m_Credits[a].ShowHit(false);
            }
            yield return new WaitForSeconds(TwinkleTimer);
        }
    }
}
