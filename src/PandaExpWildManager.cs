/*
 * Holds a per-reel wild expansion bitmap, filled from spin JSON or assigned directly by the slot
 * manager, and asks the Panda slot machine to expand each reel whose entry is positive.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class PandaExpWildManager : Singleton<PandaExpWildManager>
{
    public int[] WildExpBitmap = new int[5];

    public void SetWildExpMap(JToken jsonBitmap)
    {
        WildExpBitmap = jsonBitmap.ToObject<int[]>();
    }
    
    public void ResetWildMap()
    {
        for(int i = 0; i < WildExpBitmap.Length; i++)
        {
            WildExpBitmap[i] = 0;
        }
    }
    /// <summary>
    /// Returns the first 2 or 1 met in reel order, not the largest, so [0,1,2,0,0] gives 1; other
    /// values are skipped and 0 means none.
    /// </summary>
    public int ExistWildExp()
    {
        foreach (int option in WildExpBitmap)
        {
            if (option == 2) return 2;

            if (option == 1) return 1;
        }

        return 0;
    }

    public void ExpandWilds()
    {
        for (uint reel = 0; reel < 5; reel++)
        {
            if (WildExpBitmap[reel] > 0)
                ((PandaSlotMachine)BaseSlotMachine.a).ExpandWild((int)reel);
        }
    }
}
