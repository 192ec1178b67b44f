/*
 * Runs the per-reel MonkeyKingPeachs animations from state held in MKGameMode and records whether
 * the last drop landed on a row.
 */
using UnityEngine;

public class MonkeyKingPeachManager : Singleton<MonkeyKingPeachManager>
{
    public MonkeyKingPeachs[] Peachs;
    
    /// <summary>
    /// Result of DropPeaches: 0 means no reel was flagged, 2 means a peach landed on a row, and 3
    /// means every flagged peach fell to nothing.
    /// </summary>
    private int IsDrop;
    const string SOUND_PEACH_LEV = "003_SFX_Peach_1";
    public void CheckDropPos(int index)
    {
        int Pos = 3;
        for (int i = 0; i < 3; i++)
        {
            if (MKGameMode.instance.peachHitmap[i * 5 + index] == 1)
            {
                Pos = i;
                break;
            }
        }

    }

    public void CreatePeaches(int[] state)
    {
        for (int i = 0; i < Peachs.Length; i++)
        {
            // state needs at least as many entries as Peachs.
            Peachs[i].IdlePeaches(state[i]);
        }
    }

    public void GrowPeaches()
    {
        GameManager.SoundPlay(SOUND_PEACH_LEV, false);

        for (int i = 0; i < Peachs.Length; i++)
        {
            Peachs[i].GrowPeaches();
        }
    }

    public bool DropPeaches()
    {
        bool Prize = false;
        IsDrop = 0;
        
        MKMultiHitManager.instance.PrepareMultiplier();
        for (int i = 0; i < 5; i++)
        {
            if (MKGameMode.instance.peachDrop[i] == 1)
            {
                int Pos = 3;
                for (int j = 0; j < 3; j++)
                {
                    // There is no break, so the last matching row wins: hits in rows 0 and 2 of a
                    // column give Pos 2, and no hit leaves 3.
                    if (MKGameMode.instance.peachHitmap[j * 5 + i] == 1)
                    {
                        Pos = j;
                    }
                }
                Prize = true;
                // Without a prize, every peach falls to position 3 and Prize is cleared; Prize
                // reflects the check made for the last flagged reel.
                if (!BasePrizeManager.Instance.IsPrize())
                {
                    Pos = 3;
                    Prize = false;
                }

                Peachs[i].DropPeachs(Pos);
                if (Pos != 3)
                {
                    IsDrop = 2;
                }
                else if(IsDrop == 0)
                {
                    IsDrop = 3;
                }
            }
        }
        return Prize;
    }

    public int IsDropPeach()
    {
        return IsDrop;
    }

    public void ClearPeachAll()
    {
        for (int i = 0; i < Peachs.Length; i++)
        {
            Peachs[i].Clear();
        }
    }
}
