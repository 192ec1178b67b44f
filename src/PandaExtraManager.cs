/*
 * Tracks the free-spin bonus colour and two five-entry reel bitmaps, one for bonus expansion and
 * one for extra reels, and turns them into expansion calls on the Panda slot machine. The bitmaps
 * come from spin JSON or direct assignment by the slot manager. GetCountBigBambooByBonus must run
 * before Expandbonuss is called with BigBamboo true, because it sets BigBambooBitmapIndex.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PandaExtraManager : Singleton<PandaExtraManager>
{
    [SerializeField]
    private BONUS_MODE_TYPE bonusModeType = BONUS_MODE_TYPE.GREEN;
    /// <summary>
    /// Zero-based first reel of the run counted by GetCountBigBambooByBonus; it only holds a useful
    /// value after that call.
    /// </summary>
    public int BigBambooBitmapIndex;
    public int[] bonusBitmap = new int[5];

    public int[] extraBitmap = new int[5];

    public enum BONUS_MODE_TYPE
    {
        GREEN = 11,
        RED = 12,
    }

    public void SetBonusModeType(BONUS_MODE_TYPE Type)
    {
        bonusModeType = Type;
    }

    public BONUS_MODE_TYPE GetBonusModeType()
    {
        return bonusModeType;
    }


    public void SetbonusMap(JToken jsonBitmap)
    {
        bonusBitmap = jsonBitmap.ToObject<int[]>();
    }
    
    public void ResetbonusMap()
    {
        for (int i = 0; i < bonusBitmap.Length; i++)
        {
            bonusBitmap[i] = 0;
        }
    }
    /// <summary>
    /// Returns the first 3, 2 or 1 met in reel order, so [0,1,3,0,0] stops at reel 1 and gives 1; 0
    /// means no reel is set.
    /// </summary>
    public int ExistbonusExp()
    {
        foreach (int option in bonusBitmap)
        {
            if (option == 3) return 3;
            
            if (option == 2) return 2;

            if (option == 1) return 1;
        }

        return 0;
    }

    /// <summary>
    /// Loops over exactly five reels, so the bitmap needs at least five entries. Reels with a
    /// positive entry get the run start as their second argument when BigBamboo is set, and -1
    /// otherwise.
    /// </summary>
    public void Expandbonuss(bool BigBamboo, int count)
    {
        for (uint reel = 0; reel < 5; reel++)
        {
            if (bonusBitmap[reel] > 0)
            {
                if (BigBamboo)
                {
                    ((PandaSlotMachine)BaseSlotMachine.a).Expandbonus((int)reel, BigBambooBitmapIndex,count);
                }
                else
                {
                    ((PandaSlotMachine)BaseSlotMachine.a).Expandbonus((int)reel, -1 ,count);
                }
            }
        }
    }

    public void SetextraMap(JToken jsonBitmap)
    {
        extraBitmap = jsonBitmap.ToObject<int[]>();
    }

    public int GetextraCount()
    {
        int count = 0;
        for (uint reel = 0; reel < 5; reel++)
        {
            if (extraBitmap[reel] > 0)
                count++;
        }

        return count;
    }
    public void ResetextraMap()
    {
        for (int i = 0; i < extraBitmap.Length; i++)
        {
            extraBitmap[i] = 0;
        }
    }
    /// <summary>
    /// The first flagged reel passes itself as the second argument and later reels pass -1; all get
    /// the same length. With IsBonus the length grows by the run of bonus reels that starts
    /// extraCount reels past the first flagged one. For example, extra [1,1,0,0,0], count 2 and
    /// bonus [0,0,1,1,0] give check 2, so the calls are (0,0,4) and (1,-1,4).
    /// </summary>
    public void ExpandExtra(int extraCount, bool IsBonus)
    {
        bool first = true;
        int check = 0;
        for (uint reel = 0; reel < 5; reel++)
        {

            if (extraBitmap[reel] > 0)
            {
                if (first)
                {
                    if(IsBonus)
                    {
                        // If reel + extraCount is already 5 or more, the loop does not run and
                        // check stays 0.
                        for (int i = (int)reel + extraCount; i < 5; i++)
                        {
                            if(bonusBitmap[i] > 0)
                            {
                                check++;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    ((PandaSlotMachine)BaseSlotMachine.a).ExpandExtra((int)reel, (int)reel, extraCount + check);
                    first = false;
                }
                else
                {
                    ((PandaSlotMachine)BaseSlotMachine.a).ExpandExtra((int)reel, -1, extraCount + check);
                }
            }


        }
    }
    /// <summary>
    /// Returns 0 unless the middle reel is set. Otherwise it counts entries equal to 1, where only
    /// the first one or one directly after another 1 is counted. For example [0,1,1,1,0] gives
    /// count 3, and the index ends at 4, then 1.
    /// </summary>
    public int GetCountBigBambooByBonus()
    {
        int count = 0;
        BigBambooBitmapIndex = 0;
        if (bonusBitmap[2] == 0)
            return 0;
        for (int i = 0; i < bonusBitmap.Length; i++)
        {
            if (bonusBitmap[i] == 1)
            {
                if (i == 0 || count == 0)
                {
                    count++;
                    BigBambooBitmapIndex = i + 1;
                }

                else if (bonusBitmap[i - 1] == 1)
                {
                    count++;
                    BigBambooBitmapIndex = i + 1;
                }
            }
        }
        // Turns the one-past-last position into the run's first reel.
        BigBambooBitmapIndex -= count;
        return count;
    }

    public bool isExistBigBamboo()
    {
        if (GetCountBigBambooByBonus() >= 3)
            return true;

        return false;
    }
}
