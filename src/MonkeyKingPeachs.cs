/*
 * Animates one peach through idle levels, growth steps and a fall, hiding all child objects before
 * each stage. A drop plays a triggered fall animation and then regrows from level 0 through
 * GrowPeaches. GrowPeaches shows the next growth object for 0.5s before settling on its idle
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonkeyKingPeachs : MonoBehaviour
{
    [SerializeField]
    GameObject dropSmoke;
    [SerializeField]
    GameObject dropParticle;

    [SerializeField]
    GameObject[] Idle;
    [SerializeField]
    GameObject[] Grow;
    [SerializeField]
    GameObject Drop;

    [SerializeField]
    int m_NowPeach;
    float DropTimer = 0f;

    /// <summary>
    /// Keys are the values after the row remap in DropPeachs, not the raw rows.
    /// </summary>
    Dictionary<int, string> DropTrigger = new Dictionary<int, string>()
    {
        { 0, "Top" },
        { 1, "Mid" },
        { 2, "Bot" },
        { 3, "Drop" }
    };

    public void SetNowPeach(int grow)
    {
        m_NowPeach = grow;
    }

    public void DropPeachs(int Col)
    {
        DropTimer = 0;
        if (Col == 3)
        {
            DropTimer = 0.7f;
        }
        else
        {
            // Rows are flipped before the trigger lookup: row 0 plays Bot, row 1 Mid and row 2
            // Top. A value of 3 plays Drop and waits 0.7s instead of 0.9s.
            Col = 2 - Col;
            DropTimer = 0.9f;
        }

        StartCoroutine(StartDropPeachs(Col));
    }
    IEnumerator StartDropPeachs(int Col)
    {
        DeactiveAll();
        Drop.SetActive(true);
        Drop.GetComponent<Animator>().SetTrigger(DropTrigger[Col]);
        m_NowPeach = -1;
        yield return new WaitForSeconds(DropTimer);
        DeactiveAll();
        GrowPeaches();
    }
    
    public void GrowPeaches()
    {
        StartCoroutine(StartGrowPeachs());
    }
    IEnumerator StartGrowPeachs()
    {
        DeactiveAll();
        m_NowPeach++;
        Grow[m_NowPeach].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        IdlePeaches(m_NowPeach);
    }
    
    public void IdlePeaches(int lev)
    {
        DeactiveAll();
        m_NowPeach = lev;
        // Level -1 grows to level 0 and then idles there.
        if (lev < 0)
        {
            GrowPeaches();
        }
        else
        {
            Idle[lev].SetActive(true);
        }
    }

    public void Clear()
    {
        DeactiveAll();
    }

    void DeactiveAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).SetActive(false);
        }
        
        dropSmoke.SetActive(false);
        dropParticle.SetActive(false);
    }
}
