/*
 * Keeps a snapshot of the 15 visible reel symbols, refreshed from the slot machine, and answers
 * two questions about RWWildLayerManager's per-cell state. GetSlotmachineInstance must run first,
 * as RedWallSlotManager.StateInit does, because every refresh reads through slotMachine. Both
 * checks refresh the snapshot and then scan only updateInfo.
 */
using UnityEngine;

public class RWDisplaySymbolManager : MonoBehaviour
{
    public static RWDisplaySymbolManager instance;
    public RedWallSymbols[] displaySymbols=new RedWallSymbols[15];
    private const int MAX_DISPLAY_SYMBOL = 15;

    private RedWallSlotMachine slotMachine;

    int ScatterCounter;

    private void Awake()
    {
        instance = this;
        ScatterCounter = 0;
    }

    public void GetSlotmachineInstance(RedWallSlotMachine machine)
    {
        slotMachine = machine;
    }

    public void SortDisplaySymbols()
    {
        // Takes the machine's own buffer, so this array is the one RedWallSlotMachine rewrites on
        // each later sort.
        displaySymbols = slotMachine.SortDisplaySymbols();
    }

    public bool ExistWild()
    {
        SortDisplaySymbols();
        int index = 0;
        for (int i = 0; i < RWWildLayerManager.instance.updateInfo.Length; i++)
        {
            index++;
            // Returns on the first cell equal to -1, so an empty updateInfo gives false.
            if (RWWildLayerManager.instance.updateInfo[i] == -1)
            {
                return true;
            }
        }
        return false;
    }

    public bool ExistUnLockWild()
    {
        SortDisplaySymbols();
        for (int i = 0; i < RWWildLayerManager.instance.updateInfo.Length; i++)
        {
            // A cell counts only if its value is above 100 and the PrizeList entry at the same
            // index is positive.
            if (RWWildLayerManager.instance.updateInfo[i] > 100 && RWWildLayerManager.instance.PrizeList[i]>0)
            {
                return true;
            }
        }
        return false;
    }
}
