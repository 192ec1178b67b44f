/*
 * Drives the lantern effects and the locked wilds they leave behind. Start fills a pool of hidden
 * decorative lanterns. GoLanterns reads the spin's overlay grid, flies a random number of pooled
 * lanterns upward and spawns one extra lantern per positive overlay cell. Each extra lantern calls
 * WildLock on arrival, which creates or reuses a wild symbol at that cell's target slot. The
 * Prize/Active methods then drive those wilds from the cached Overlay grid, keyed by the flattened
 * index y * width + x. That index is shared by Overlays, m_TargetPos and WildSymbols.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FortuneLanternFestivalLanternManager : Singleton<FortuneLanternFestivalLanternManager>
{
    [SerializeField]
    private GameObject m_LanternPrefab;
    [SerializeField]
    private GameObject m_WildLockPrefab;

    [Serializable]
    public struct MinMaxRange
    {
        public float MIN;
        public float MAX;
    }

    [SerializeField]
    private MinMaxRange m_LanternNumRange;
    [SerializeField]
    private MinMaxRange m_LanternYRange;
    [SerializeField]
    private MinMaxRange m_LanternXRange;
    [SerializeField]
    private MinMaxRange m_LanternSpeedRange;
    [SerializeField]
    private MinMaxRange m_LanternScaleRange;    

    public FortuneLanternFestivalLanterns[] LanternScripts;
    public GameObject[] Lanterns;

    public FortuneLanternFestivalWildSymbols[] WildSymbols;
    public GameObject WildSymbolsPrefab;

    [SerializeField]
    private Transform[] m_TargetPos;    
    /// <summary>
    /// Cached copy of the spin's overlay grid. It is refreshed by OverlayCount, ExistWild and
    /// ExistWildMulti, and read by the Prize/Active methods.
    /// </summary>
    public int[,] Overlay;

    public bool HasOverlay;
    /// <summary>
    /// Flattened indices of positive overlay cells; for example, with a width of 5, cell y=2, x=3
    /// becomes 13.
    /// </summary>
    private List<int> Overlays = new List<int>();

    /// <summary>
    /// Rebuilds Overlays from scratch on each call; a null overlay leaves HasOverlay false and the
    /// list empty, without touching the cached Overlay.
    /// </summary>
    private void OverlayCount()
    {
        Overlays.Clear();
        if(BaseSlotManager.instance.SpinResult.Overlay == null)
        {
            HasOverlay = false;
            return;
        }

        Overlay = BaseSlotManager.instance.SpinResult.Overlay;
        for(int y=0;y< Overlay.GetLength(0); y++)
        {
            for(int x=0; x< Overlay.GetLength(1); x++)
            {
                if (Overlay[y, x] > 0)
                {
                    Overlays.Add(y * Overlay.GetLength(1) + x);
                }
            }
        }

        HasOverlay = true;        
    }

    void Start()
    {
        // The pool size is MAX, the largest count GoLanterns asks for, so pooled lanterns are
        // created once and reused rather than instantiated per spin.
        Lanterns = new GameObject[(int)m_LanternNumRange.MAX];
        LanternScripts = new FortuneLanternFestivalLanterns[(int)m_LanternNumRange.MAX];
        for (int i=0;i< m_LanternNumRange.MAX; i++)
        {            
            Lanterns[i] = Instantiate(m_LanternPrefab,transform);
            LanternScripts[i] = Lanterns[i].GetComponent<FortuneLanternFestivalLanterns>();
            Lanterns[i].SetActive(false);
        }
    }    

    public void GoLanterns()
    {        
        OverlayCount();
        // The float draw runs to MAX + 1 so that truncation can reach MAX; with MIN 3 and MAX 6, a
        // draw of 6.4 gives 6 lanterns.
        int lanternNum = (int)UnityEngine.Random.Range(m_LanternNumRange.MIN, m_LanternNumRange.MAX + 1);
        float zFactor = -1;

        for (int i=0;i< lanternNum; i++)
        {            
            Lanterns[i].SetActive(true);
            // InitLantern takes the target before the origin, so these lanterns start at endPos (Y
            // MIN) and rise to startPos (Y MAX). Each one is 0.1 further along z than the
            // previous, starting from -1, so no two share a depth.
            Vector3 startPos = new Vector3(UnityEngine.Random.Range(m_LanternXRange.MIN, m_LanternXRange.MAX), m_LanternYRange.MAX, transform.position.z+zFactor);
            Vector3 endPos = new Vector3(startPos.x, m_LanternYRange.MIN, transform.position.z + zFactor);
            LanternScripts[i].InitLantern(UnityEngine.Random.Range(m_LanternScaleRange.MIN, m_LanternScaleRange.MAX), UnityEngine.Random.Range(m_LanternSpeedRange.MIN, m_LanternSpeedRange.MAX), startPos, endPos, false);
            zFactor += 0.1f;
        }

        // Overlay lanterns start at -1.1 and step by -0.02, which keeps them at depths apart from
        // the decorative ones.
        zFactor = -1.1f;
        if (HasOverlay)
        {
            for(int i=0;i< Overlays.Count; i++)
            {
                // These are instantiated rather than pooled, because a lock lantern destroys
                // itself when it arrives.
                GameObject lantern = Instantiate(m_LanternPrefab, transform);
                Vector3 startPos = new Vector3(m_TargetPos[Overlays[i]].position.x, m_LanternYRange.MIN, transform.position.z + zFactor);
                Vector3 endPos = new Vector3(m_TargetPos[Overlays[i]].position.x, m_LanternYRange.MAX, transform.position.z + zFactor);
                float curSpeed = UnityEngine.Random.Range(m_LanternSpeedRange.MIN, m_LanternSpeedRange.MAX);
                // Speed is the travel time for a lantern (see FortuneLanternFestivalLanterns), so
                // it is scaled by the fraction of the full climb actually flown. For example, a
                // target halfway up with a draw of 4 gives 2, which keeps the same units per
                // second as a decorative lantern.
                curSpeed = Vector3.Distance(m_TargetPos[Overlays[i]].position, startPos) / Vector3.Distance(endPos, startPos) * curSpeed;
                lantern.SetActive(true);
                lantern.GetComponent<FortuneLanternFestivalLanterns>().InitLantern(1, curSpeed, m_TargetPos[Overlays[i]].position, startPos, true, Overlays[i]);
                zFactor -= 0.02f;
            }
        }        
    }
    
    /// <summary>
    /// Called by a lock lantern on arrival; the wild for a slot is created only the first time and
    /// then reused after ClearWild.
    /// </summary>
    public void WildLock(int target)
    {
        if(WildSymbols[target] == null)
        {
            GenWild(target);
        }
        GameManager.SoundPlay(((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SOUND_FREESPIN_LANTERN_HIT, false);
        WildSymbols[target].gameObject.SetActive(true);
        WildSymbols[target].SetMyId(target);
        WildSymbols[target].ShowLock();
    }
    
    public void GenWild(int i)
    {
        // Parented to the target slot transform, so the wild follows that slot.
        GameObject wildObj = Instantiate(WildSymbolsPrefab, m_TargetPos[i].position, Quaternion.Euler(0, 0, 0), m_TargetPos[i]);
        WildSymbols[i] = wildObj.GetComponent<FortuneLanternFestivalWildSymbols>();
    }

    /// <summary>
    /// Values 1 to 99 play the prize state and exactly 100 plays the non-prize state; zero,
    /// negatives and values above 100 are skipped. A WildSymbols entry must already exist for every
    /// such cell, as WildLock creates them when lanterns land.
    /// </summary>
    public void PrizeWildNormal()
    {
        if (Overlay != null)
        {
            for (int y = 0; y < Overlay.GetLength(0); y++)
            {
                for (int x = 0; x < Overlay.GetLength(1); x++)
                {
                    if (Overlay[y, x] > 0 && Overlay[y, x] < 100)
                    {
                        WildSymbols[y * Overlay.GetLength(1) + x].PrizeNormal();
                    }
                    else if(Overlay[y, x] == 100)
                    {
                        WildSymbols[y * Overlay.GetLength(1) + x].NonPrizeNormal();
                    }
                }
            }
        }
    }

    public void ActiveWildMulti()
    {
        if (Overlay != null)
        {
            for (int y = 0; y < Overlay.GetLength(0); y++)
            {
                for (int x = 0; x < Overlay.GetLength(1); x++)
                {
                    if (Overlay[y, x] > 0 && Overlay[y, x] < 100)
                    {
                        WildSymbols[y * Overlay.GetLength(1) + x].ActiveSymbolMulti();
                    }
                    else if (Overlay[y, x] == 100)
                    {
                        WildSymbols[y * Overlay.GetLength(1) + x].NonPrizeNormal();
                    }
                }
            }
        }
    }

    public void PrizeWildMulti()
    {
        if (Overlay != null)
        {
            for (int y = 0; y < Overlay.GetLength(0); y++)
            {
                for (int x = 0; x < Overlay.GetLength(1); x++)
                {
                    if (Overlay[y, x] > 0 && Overlay[y, x] < 100)
                    {
                        WildSymbols[y * Overlay.GetLength(1) + x].PrizeSymbolMulti();                        
                    }
                    else if (Overlay[y, x] == 100)
                    {
                        WildSymbols[y * Overlay.GetLength(1) + x].NonPrizeNormal();
                    }
                }
            }
        }
    }

    public void ClearWild()
    {
        // Wilds are cleared but kept, so WildLock reuses them instead of instantiating again.
        for(int i=0;i< WildSymbols.Length; i++)
        {
            if (WildSymbols[i] != null)
            {
                WildSymbols[i].Clear();
            }
        }
    }

    /// <summary>
    /// Besides answering, this replaces the cached Overlay that the Prize/Active methods read.
    /// </summary>
    public bool ExistWild()
    {
        if (BaseSlotManager.instance.SpinResult.Overlay == null)
        {
            return false;
        }

        Overlay = BaseSlotManager.instance.SpinResult.Overlay;
        for (int y = 0; y < Overlay.GetLength(0); y++)
        {
            for (int x = 0; x < Overlay.GetLength(1); x++)
            {
                if (Overlay[y, x] > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same as ExistWild, but it only counts values from 1 to 99, so a grid containing only 100s
    /// returns false.
    /// </summary>
    public bool ExistWildMulti()
    {
        if (BaseSlotManager.instance.SpinResult.Overlay == null)
        {
            return false;
        }

        Overlay = BaseSlotManager.instance.SpinResult.Overlay;
        for (int y = 0; y < Overlay.GetLength(0); y++)
        {
            for (int x = 0; x < Overlay.GetLength(1); x++)
            {
                if (Overlay[y, x] > 0 && Overlay[y, x] < 100)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
