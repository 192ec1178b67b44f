/*
 * Drives one small credit reel of three lights. A coroutine moves the lit position along on a
 * timer and keeps spinning until a target has been set and a minimum number of steps has passed.
 * It then keeps going until it is STARTSTOPCOUNT positions short of the target, slows down over
 * those last steps to land on it, and reports its id to SweetieGangxiCreditSlotManager. The
 * manager fills the timing fields through the setters before Spin is called, and SetTargetIndex
 * can arrive at any time while the reel spins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SweetieGangxiCreditSlot : MonoBehaviour
{
    public int[] CreditIndex;

    private int m_MySlotId;
    /// <summary>
    /// Maps each credit value in CreditIndex to its position in that array, so a credit value can
    /// be turned into a light position; duplicate values make Add throw in Awake.
    /// </summary>
    private Dictionary<int, int> CreditIndexArray = new Dictionary<int, int>();

    private int TargetIndex;
    private bool CallBack;
    [SerializeField]
    private int m_HeadIndex;

    private readonly int MAXSYMBOLNUM = 3;

    [SerializeField]
    private GameObject[] CreditLight = null;

    private float MaxSpinTimer;
    private float StartSpinTimer;
    private float SpinTimer = 0.1f;

    private int STARTSTOPCOUNT;
    private int MINIMUMMOVECOUNT;
    private int Count;

    public void SetMyId(int id)
    {
        m_MySlotId = id;
    }

    public void SetTargetIndex(int target)
    {
        // Only values listed in CreditIndex are valid keys here; any other value throws
        // KeyNotFoundException. Raising CallBack is what lets DoSpin leave its free-spinning loop.
        TargetIndex = CreditIndexArray[target];
        CallBack = true;
    }

    public void SetMaxSpinTimer(float timer)
    {
        MaxSpinTimer = timer;
    }

    public void SetStartSpinTimer(float timer)
    {
        StartSpinTimer = timer;
    }

    public void SetSTARTSTOPCOUNT(int count)
    {
        STARTSTOPCOUNT = count;
    }

    public void SetMINIMUMMOVECOUNT(int count)
    {
        MINIMUMMOVECOUNT = count;
    }

    private void Awake()
    {
        for (int a=0;a<CreditIndex.Length;a++)
        {
            CreditIndexArray.Add(CreditIndex[a],a);
        }
    }

    private int CalcNextIndex(int num)
    {
        // Mathf.Repeat wraps any value into 0..2, including negatives: -1 gives 2 and 3 gives 0.
        return (int)Mathf.Repeat(num, MAXSYMBOLNUM);
    }

    private void ReelTrans()
    {
        m_HeadIndex = CalcNextIndex(m_HeadIndex + 1);
        // The new head light is switched on and the one just behind it is switched off, so exactly
        // one light moves one place per step.
        CreditLight[CalcNextIndex(m_HeadIndex)].SetActive(true);
        CreditLight[CalcNextIndex(m_HeadIndex-1)].SetActive(false);
        Count++;
    }

    public void Spin()
    {
        CallBack = false;
        StartCoroutine(DoSpin());
    }

    private IEnumerator DoSpin()
    {
        Count = 0;

        while (true)
        {
            // Both conditions are needed: a target must have been set and more than
            // MINIMUMMOVECOUNT steps must have been taken in this spin.
            if (CallBack && Count>MINIMUMMOVECOUNT)
                break;

            SpinTimer = MaxSpinTimer;

            while (SpinTimer > 0f)
            {
                SpinTimer -= Time.deltaTime;
                yield return null;
            }
            // If a frame took longer than one interval, the reel catches up by taking several
            // steps before it waits again.
            while (SpinTimer < 0f)
            {
                ReelTrans();
                SpinTimer += MaxSpinTimer;
            }
        }

        bool isStopable = true;
        while (isStopable)
        {
            SpinTimer = MaxSpinTimer;

            while (SpinTimer > 0f)
            {
                SpinTimer -= Time.deltaTime;
                yield return null;
            }
            while (SpinTimer < 0f)
            {
                ReelTrans();

                // The reel stops stepping at a constant speed STARTSTOPCOUNT places before the
                // target, so the slowing phase below takes exactly that many steps and lands on
                // it. For example, with target 1 and STARTSTOPCOUNT 3 the check is against
                // Repeat(-2, 3) = 1, and three more steps bring the head back round to 1.
                if (m_HeadIndex == CalcNextIndex(TargetIndex - STARTSTOPCOUNT))
                {
                    isStopable = false;
                    break;
                }

                SpinTimer += MaxSpinTimer;
            }
        }

        Count = 0;

        while (Count < STARTSTOPCOUNT)
        {
            // The interval grows from MaxSpinTimer toward StartSpinTimer as Count rises, so each
            // step takes longer. With the manager defaults 0.1, 0.3 and 3, the intervals are 0.1,
            // about 0.167 and about 0.233 seconds.
            SpinTimer = Mathf.Lerp(MaxSpinTimer, StartSpinTimer, (float)Count / STARTSTOPCOUNT);

            while (SpinTimer > 0f)
            {
                SpinTimer -= Time.deltaTime;
                yield return null;
            }
            while (SpinTimer < 0f && Count < STARTSTOPCOUNT)
            {
                ReelTrans();
                SpinTimer += Mathf.Lerp(MaxSpinTimer, StartSpinTimer, (float)Count / STARTSTOPCOUNT);
            }
        }

        // Tells the manager that this slot has landed, which marks its stop flag.
        Singleton<SweetieGangxiCreditSlotManager>.a.SetReelStop(m_MySlotId);
    }

}
