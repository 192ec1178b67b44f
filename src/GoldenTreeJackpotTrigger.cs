/*
 * Singleton holding one spin's jackpot data, filled from outside through the setters: a 3x5
 * trigger bitmap of coin positions, the trigger level, an ordered list of pick results and an
 * extra flag. MoveTrigger scans the bitmap and fires each trigger symbol on the slot machine.
 * After TriggerMoveTime it raises the tree level on the jackpot manager. SetMyLine moves a
 * particle along one of the bezier lines over the same TriggerMoveTime. NextPickMap hands the
 * picks, in order, to the jackpot manager's CheckJackpot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoldenTreeJackpotTrigger : Singleton<GoldenTreeJackpotTrigger>
{
    public int TriggerLevel;
    [SerializeField] Transform TreeObject;
    [SerializeField] GoldenTreeBezierLines[] m_Lines;
    [HideInInspector]
    public GoldenTreeBezierLines ParticleWay;
    [SerializeField] GameObject ParticleObject;

    /// <summary>
    /// Three rows by five reels; a cell above zero marks a trigger coin.
    /// </summary>
    public int[,] TriggerBitmap = new int[3, 5];
    public int[] PickBitmap = new int[12];
    int PickMapCount;
    bool bExtra;

    public void SetBExtra(bool extra)
    {
        bExtra = extra;
    }
    public bool GetBExtra()
    {
        return bExtra;
    }
    public void SetTrigerBitmap(int[,] bitmap)
    {
        // Keeps the passed array itself rather than a copy, so Clear later zeroes the caller's
        // array as well.
        TriggerBitmap = bitmap;
    }
    public void SetPickBitmap(int[] pick)
    {
        PickBitmap = pick;
    }
    public void SetTrigerLevel(int level)
    {
        TriggerLevel = level;
    }
    public void ExtraTreeLevel()
    {
        // 10 equals the manager's MAXLEVEL, so the tree goes straight to its top level.
        TriggerLevel = 10;
        ((GoldenTreeJackpotManager)Singleton<BaseJackpotManager>.Instance).ExtraTreeLevel();
    }
    public void Clear()
    {
        for(int i = 0; i < TriggerBitmap.GetLength(0); i++)
        {
            for(int j = 0; j < TriggerBitmap.GetLength(1); j++)
            {
                TriggerBitmap[i, j] = 0;
            }
        }
        for(int i = 0; i < PickBitmap.Length; i++)
        {
            PickBitmap[i] = 0;
        }
        // Restarting the counter makes the next NextPickMap read PickBitmap[0].
        PickMapCount = 0;
    }
    /// <summary>
    /// Returns how many cells are above zero, not just whether any exist. For example, two coin
    /// cells return 2.
    /// </summary>
    public int isExist()
    {
        int rtn = 0;
        for(int i = 0; i < TriggerBitmap.GetLength(0); i++)
        {
            for (int j = 0; j < TriggerBitmap.GetLength(1); j++)
            {
                if (TriggerBitmap[i, j] > 0)
                {
                    rtn++;
                }
            }
        }
        return rtn;
    }
    public void MoveTrigger()
    {
        StartCoroutine(FindNDoTrigger());
    }

    IEnumerator FindNDoTrigger()
    {
        // Scans from bitmap row 2 up to row 0, left to right, and passes row as 2 - i. For
        // example, cell [2,0] calls PrizeJackpotTrigger(0, 0).
        for (int i = TriggerBitmap.GetLength(0) - 1; i >= 0; i--)
        {
            for (int j = 0; j < TriggerBitmap.GetLength(1); j++)
            {
                if (TriggerBitmap[i, j] > 0)
                {
                    ((GoldenTreeSlotMachine)Singleton<BaseSlotMachine>.Instance).PrizeJackpotTrigger(j, 2 - i);
                }
            }
        }
        GameManager.SoundPlay(((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_COIN_TRIGGER_UP, false);
        // This wait matches the particle travel time in DoMoveTrigger, so the tree grows after the
        // coin path ends.
        yield return new WaitForSeconds(((GoldenTreeSlotManager)BaseSlotManager.Instance).TriggerMoveTime);
        ((GoldenTreeJackpotManager)Singleton<BaseJackpotManager>.Instance).IncreaseTreeLevel();
        yield return new WaitForSeconds(((GoldenTreeSlotManager)BaseSlotManager.Instance).TriggerActionTime);
    }
    public void SetMyLine(int col, int row)
    {
        // Lines are stored row-major, five per row. For example, col 3 and row 1 select
        // m_Lines[8].
        ParticleWay = m_Lines[row * 5 + col];
        StartCoroutine(DoMoveTrigger());
    }
    IEnumerator DoMoveTrigger()
    {
        float Timer = 0.0f;
        float endTimer = ((GoldenTreeSlotManager)BaseSlotManager.Instance).TriggerMoveTime;
        ParticleObject.SetActive(true);
        while (Timer < endTimer)
        {
            // Progress runs from 0 up to just under 1. If TriggerMoveTime is zero the loop never
            // runs, and the particle is switched on and then straight off.
            ParticleObject.transform.position = ParticleWay.GetLinePoint(Timer / endTimer);
            Timer += Time.deltaTime;
            yield return null;
        }
        ParticleObject.SetActive(false);
    }
    public int NextPickMap()
    {
        ((GoldenTreeJackpotManager)Singleton<BaseJackpotManager>.Instance).CheckJackpot(PickBitmap[PickMapCount]);
        PickMapCount++;
        // Returns the pot as a 1-based number. PickBitmap has twelve slots by default, and there
        // is no bounds check on the counter.
        return PickBitmap[PickMapCount - 1] + 1;
    }
}
