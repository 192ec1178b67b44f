/*
 * Coordinates the credit slots. At Start it numbers each slot and pushes the shared timing
 * settings into it. Spin clears the stop flags and starts every slot, and each slot calls
 * SetReelStop when it lands. EveryReelStopped turns true once every flag is set, and the main reel
 * waits for that before it stops.
 */
using UnityEngine;

public class SweetieGangxiCreditSlotManager : Singleton<SweetieGangxiCreditSlotManager>
{
    [SerializeField]
    private SweetieGangxiCreditSlot[] m_CreditSlot = null;
    public bool EveryReelStopped;

    public float MaxSpinTimer = 0.1f;
    public float StartSpinTimer = 0.3f;
    [SerializeField]
    private int MINIMUMMOVECOUNT = 11;
    public int STARTSTOPCOUNT = 3;
    
    /// <summary>
    /// Holds one stop flag per slot id, 0 while spinning and 1 once landed; CheckStopIndex tests
    /// these two entries.
    /// </summary>
    private int[] stopIndex = new int[2];

    /// <summary>
    /// The slots get their id and timing only here, so this must run before the first Spin.
    /// </summary>
    private void Start()
    {
        for (int a = 0; a < m_CreditSlot.Length; a++)
        {
            m_CreditSlot[a].SetMyId(a);
            m_CreditSlot[a].SetMaxSpinTimer(MaxSpinTimer);
            m_CreditSlot[a].SetStartSpinTimer(StartSpinTimer);
            m_CreditSlot[a].SetSTARTSTOPCOUNT(STARTSTOPCOUNT);
            m_CreditSlot[a].SetMINIMUMMOVECOUNT(MINIMUMMOVECOUNT);
        }

    }

    public void SetTargetIndex(int id, int target)
    {
        m_CreditSlot[id].SetTargetIndex(target);
    }

    public void Spin()
    {
        EveryReelStopped = false;
        ClearStopIndex();
        for (int a=0;a< m_CreditSlot.Length;a++)
        {
            m_CreditSlot[a].Spin();
        }
    }

    private void ClearStopIndex()
    {
        for (int a = 0; a < stopIndex.Length; a++)
        {
            stopIndex[a] = 0;
        }
    }

    /// <summary>
    /// Returns true only when every flag is positive, meaning every slot has reported its stop.
    /// </summary>
    private bool CheckStopIndex()
    {
        for (int a=0;a< stopIndex.Length;a++)
        {
            if (stopIndex[a] <= 0)
                return false;
        }

        return true;
    }

    public void SetReelStop(int id)
    {
        stopIndex[id] = 1;
        EveryReelStopped = CheckStopIndex();
    }
}
