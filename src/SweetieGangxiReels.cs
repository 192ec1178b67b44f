/*
 * Runs a single circular reel of 24 symbols on which a highlighted window, m_Length cells long,
 * moves round the ring. ReelSpin first clears the highlights and speeds up over STARTCOUNT steps.
 * It then runs at full speed until the base class is stopping, more than MINIMUMMOVECOUNT steps
 * have been taken and every credit slot has landed. It carries on until the head is STOPCOUNT
 * places short of StopReelIndex, then slows down over those steps to land. In extra mode the
 * window grows by one cell per step, up to six. During extra respins the landed heads are kept in
 * RespinStack so that they stay lit over the following spins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SweetieGangxiReels : BaseReel
{
    private bool isJackpot;
    [SerializeField]
    private int m_HeadIndex;

    private int Count;
    public bool IsExtra;

    /// <summary>
    /// Length of the highlighted window. It is reset to 1 at the start of each spin and grown by
    /// DoExtra.
    /// </summary>
    private int m_Length = 1;
    private readonly int NORMALLENTH = 1;
    private readonly int EXTRALENTH = 6;

    private readonly int MAXSYMBOLNUM = 24;

    private int TargetIndex;
    private int ExtraRespinCount;
    /// <summary>
    /// Head positions where the reel landed during extra respins. They are lit again in each later
    /// spin until the slot manager's respin count runs out.
    /// </summary>
    private List<int> RespinStack = new List<int>();

    private int STARTCOUNT = 4;
    private int STOPCOUNT = 4;
    private int MINIMUMMOVECOUNT = 11;
    private float MaxSpinTimer = 0.1f;
    private float StartSpinTimer = 0.3f;
    private float StopSpinTimer = 0.3f;

    private float SpinTimer = 0.1f;

    /// <summary>
    /// Applies the jackpot-ready look to every symbol before reselecting the head. The flag is
    /// stored last, and later steps pass it on to Selected and Hit.
    /// </summary>
    public void SetIsJeckpot(bool jackpot)
    {
        IsJackpotReady(jackpot);
        if (jackpot)
            ((SweetieGangxiSymbols)symbols[m_HeadIndex]).Selected(true, true);
        isJackpot = jackpot;
    }

    public void SetReelAction(MarbleReelingSpeed action)
    {
        STARTCOUNT = action.STARTCOUNT;
        STOPCOUNT = action.STOPCOUNT;
        MINIMUMMOVECOUNT = action.MINIMUMMOVECOUNT;
        MaxSpinTimer = action.MaxSpinTimer;
        StartSpinTimer = action.StartSpinTimer;
    }

    public override IEnumerator ReelSpin()
    {
        ClearAll();

        //ReelStart
        m_Length = NORMALLENTH;
        yield return RountineStart();

        // Speeding up: the interval shrinks from StartSpinTimer to MaxSpinTimer. With the defaults
        // 0.3, 0.1 and 4, the intervals are 0.3, 0.25, 0.2 and 0.15 seconds.
        while (Count < STARTCOUNT)
        {
            SpinTimer = Mathf.Lerp(StartSpinTimer, MaxSpinTimer, (float)Count / STARTCOUNT);

            while (SpinTimer > 0f)
            {
                SpinTimer -= Time.deltaTime;
                yield return null;
            }
            while (SpinTimer < 0f)
            {
                GangXiReelTrans();
                // This is worked out after GangXiReelTrans has raised Count, so the next interval
                // is already the shorter one.
                SpinTimer += Mathf.Lerp(StartSpinTimer, MaxSpinTimer, (float)Count / STARTCOUNT);
            }
        }

        m_ReelingMode = 0;
        yield return RountineSpin();

        while (true)
        {
            SpinTimer = MaxSpinTimer;

            // All three must hold: the base class has set bStopping, more than MINIMUMMOVECOUNT
            // steps have been taken, and every credit slot has reported its stop.
            if (bStopping && Count > MINIMUMMOVECOUNT && Singleton<SweetieGangxiCreditSlotManager>.a.EveryReelStopped)
                break;

            // Runs once per full-speed step, so the window grows by one cell each step until it
            // reaches EXTRALENTH.
            if (IsExtra)
            {
                DoExtra();
            }

            while (SpinTimer > 0f)
            {
                SpinTimer -= Time.deltaTime;
                yield return null;
            }
            while (SpinTimer < 0f)
            {
                GangXiReelTrans();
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
                GangXiReelTrans();

                // Leaves full speed STOPCOUNT places before the stop index. For example, with
                // StopReelIndex 2 and STOPCOUNT 4 the head must reach 22, and four slowing steps
                // then land it on 2.
                if (m_HeadIndex == CalcNextIndex(StopReelIndex - STOPCOUNT))
                {
                    isStopable = false;
                    break;
                }

                SpinTimer += MaxSpinTimer;
            }
        }

        yield return RountineStopping();

        //Stopping
        m_ReelingMode = 1;

        HideSpeedReelBG();

        Count = 0;

        while (Count < STOPCOUNT)
        {
            // Slowing down: the interval grows from MaxSpinTimer to StopSpinTimer. With the
            // defaults 0.1, 0.3 and 4, the intervals are 0.1, 0.15, 0.2 and 0.25 seconds.
            SpinTimer = Mathf.Lerp(MaxSpinTimer, StopSpinTimer, (float)Count / STOPCOUNT);

            while (SpinTimer > 0f)
            {
                SpinTimer -= Time.deltaTime;
                yield return null;
            }
            while (SpinTimer < 0f)
            {
                GangXiReelTrans();
                SpinTimer += Mathf.Lerp(MaxSpinTimer, StopSpinTimer, (float)Count / STOPCOUNT);
            }
        }

        // Every cell of the window is checked against the jackpot cells.
        for (int a = 0; a < m_Length; a++)
            SetJackpotReady(m_HeadIndex - a);

        // During extra respins the landed head is saved so that it stays lit in later spins.
        if (((SweetieGangxiSlotManager)BaseSlotManager.a).IsExtraRespin)
            RespinStack.Add(m_HeadIndex);

        // Loop until a frame has passed since stopping moment to render transform matrix by manual.
        yield return null;
        IsStopped = true;

        BaseSlotManager.a.OnReelDown(reelIndex);

        yield return RountineStop();

        // The reel's own count goes down once per spin, but only while the slot manager still has
        // respins left.
        if (((SweetieGangxiSlotManager)BaseSlotManager.a).ExtraRespinCount > 0)
            ExtraRespinCount--;

        // The reel with the highest index announces that every reel has stopped.
        if (this.reelIndex >= (Singleton<BaseSlotMachine>.a).GetRowNum() - 1)
        {
            BaseSlotManager.a.OnReelStopAll();
        }
    }

    private void SetJackpotReady(int head)
    {
        // Cells 3 and 15 are the jackpot cells; PlayJackpotSymbols and ClearAll use the same two.
        if (head == 3 || head == 15)
            ((SweetieGangxiSlotManager)BaseSlotManager.a).JackpotReady = true;
    }

    public void SetRespinCount(int respin)
    {
        ExtraRespinCount = respin;
    }

    /// <summary>
    /// Advances the head by one, selects every cell of the window and deselects the cell just
    /// behind it. During an extra respin that trailing cell is selected again if it is a saved
    /// respin position, so saved results stay lit as the window passes.
    /// </summary>
    public void GangXiReelTrans()
    {
        m_HeadIndex = CalcNextIndex(m_HeadIndex + 1);

        for (int a = 0; a < m_Length; a++)
            ((SweetieGangxiSymbols)symbols[CalcNextIndex(m_HeadIndex - a)]).Selected(true, isJackpot);


        ((SweetieGangxiSymbols)symbols[CalcNextIndex(m_HeadIndex - m_Length)]).Selected(false,isJackpot);

        if (((SweetieGangxiSlotManager)BaseSlotManager.a).IsExtraRespin && IsRespinSymbol())
            ((SweetieGangxiSymbols)symbols[CalcNextIndex(m_HeadIndex - m_Length)]).Selected(true, isJackpot);

        Count++;
    }

    private bool IsRespinSymbol()
    {
        for (int a=0;a< RespinStack.Count;a++)
        {
            if (RespinStack[a] == CalcNextIndex(m_HeadIndex - m_Length))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Each call lengthens the window by one. IsExtra is cleared once the length reaches 6, which
    /// stops further growth.
    /// </summary>
    public void DoExtra()
    {
        m_Length++;
        if (m_Length >= EXTRALENTH)
            IsExtra = false;
    }

    private int CalcNextIndex(int num)
    {
        // Wraps any value into 0..23; -1 becomes 23.
        return (int)Mathf.Repeat(num, MAXSYMBOLNUM);
    }

    /// <summary>
    /// Prepares the reel for a new spin. It resets Count and clears the hits on the window and the
    /// cell behind it. Saved respin cells are cleared only once the manager's respin count is 0 or
    /// less; otherwise they are selected again. The head is selected last as the starting cell.
    /// </summary>
    private void ClearAll()
    {
        Count = 0;

        for (int a = 0; a < m_Length; a++)
            ((SweetieGangxiSymbols)symbols[CalcNextIndex(m_HeadIndex - a)]).Hit(false, isJackpot);

        ((SweetieGangxiSymbols)symbols[CalcNextIndex(m_HeadIndex - m_Length)]).Hit(false, isJackpot);

        if (RespinStack != null && ((SweetieGangxiSlotManager)BaseSlotManager.a).ExtraRespinCount <= 0)
        {
            for (int a = 0; a < RespinStack.Count; a++)
                ((SweetieGangxiSymbols)symbols[CalcNextIndex(RespinStack[a])]).Hit(false, isJackpot);

            RespinStack.Clear();
        }

        if (RespinStack.Count > 0)
        {
            for (int a = 0; a < RespinStack.Count; a++)
                ((SweetieGangxiSymbols)symbols[CalcNextIndex(RespinStack[a])]).Selected(true, isJackpot);
        }
        // After a jackpot, the two jackpot cells are cleared only when no respins remain.
        if (Singleton<BaseJackpotManager>.a.IsJackpot && ((SweetieGangxiSlotManager)BaseSlotManager.a).ExtraRespinCount <= 0)
        {
            ((SweetieGangxiSymbols)symbols[CalcNextIndex(3)]).Hit(false, isJackpot);
            ((SweetieGangxiSymbols)symbols[CalcNextIndex(15)]).Hit(false, isJackpot);
        }

        ((SweetieGangxiSymbols)symbols[CalcNextIndex(m_HeadIndex)]).Selected(true,isJackpot);
    }

    /// <summary>
    /// Shows a hit on every window cell and clears the trailing cell. During extra respins it also
    /// shows a hit on every saved respin cell.
    /// </summary>
    public void PlaySymbols()
    {
        for (int a = 0; a < m_Length; a++)
            ((SweetieGangxiSymbols)symbols[CalcNextIndex(m_HeadIndex - a)]).Hit(true, false);

        ((SweetieGangxiSymbols)symbols[CalcNextIndex(m_HeadIndex - m_Length)]).Hit(false, isJackpot);

        if (((SweetieGangxiSlotManager)BaseSlotManager.a).IsExtraRespin)
        {
            for (int a = 0; a < RespinStack.Count; a++)
                ((SweetieGangxiSymbols)symbols[CalcNextIndex(RespinStack[a])]).Hit(true, false);
        }
    }

    public override void PlayJackpotSymbols()
    {
        ((SweetieGangxiSymbols)symbols[CalcNextIndex(3)]).Hit(true, false);
        ((SweetieGangxiSymbols)symbols[CalcNextIndex(15)]).Hit(true, false);
    }

    /// <summary>
    /// Sets the ready state on all 24 symbols, then reselects the saved respin cells in that same
    /// state.
    /// </summary>
    public void IsJackpotReady(bool ready)
    {
        for (int a = 0; a < symbols.Length; a++)
        {
            ((SweetieGangxiSymbols)symbols[a]).SetJackpotReady(ready);
        }

        if (RespinStack.Count > 0)
        {
            for (int a = 0; a < RespinStack.Count; a++)
            {
                Debug.Log(RespinStack[a]);
                ((SweetieGangxiSymbols)symbols[CalcNextIndex(RespinStack[a])]).Selected(true, ready);
            }
        }
    }
}
