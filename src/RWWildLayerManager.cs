/*
 * Keeps the locked wild overlays for a 15-cell grid of five columns and three rows, and drives
 * their life cycle from per-cell codes in updateInfo. WildLock acts on -1 cells, WildUpdate on -2
 * cells, and WildUnLock, WildDestroy and WildDestroyEnd on codes above 100. Prize display and the
 * timing helpers read updateInfo together with PrizeList, which SetPrizeList fills from the prize
 * bitmaps; ClearUpdateInfo resets both arrays. Overlays clear their own slot in wildSymbols
 * through RWWildSymbol.DeActiveAll, so slots become null as wilds are removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RWWildLayerManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so a later instance replaces an earlier one.
    /// </summary>
    public static RWWildLayerManager instance = null;

    /// <summary>
    /// One overlay per cell index 0..14, null where none exists; every loop indexes up to 14, so
    /// the array needs at least 15 slots.
    /// </summary>
    public RWWildSymbol[] wildSymbols;

    /// <summary>
    /// Codes 101, 102 and 103 select the x2, x3 and x5 multiplier destroys.
    /// </summary>
    public int[] updateInfo; // 이번 턴에 변경된 값 0 ~15 
                             // -1 NEW
                             // -2 LIFE2 TO LIFE1
                             // other Destroy

    public int[] PrizeList;

    const int MAX_WILD_SYMBOLS = 15;

    void Awake()
    {
        instance = this;

        updateInfo = new int[MAX_WILD_SYMBOLS];

        PrizeList = new int[MAX_WILD_SYMBOLS];
    }

    public void SetPrizeList()
    {
        var prizeList = Singleton<BasePrizeManager>.Instance.prizeList;
        for (int i = 0; i < prizeList.Count; i++)
        {
            for (int j = 0; j < prizeList[i].bitmap.Length; j++)
            {
                for (int k = 0; k < prizeList[i].bitmap[j].Length; k++)
                {
                    if (prizeList[i].bitmap[j][k] > 0)
                    {
                        // With bitmap indices j and k, cell = (2 - k) * 5 + j, so k = 0 maps to
                        // cells 10..14 and k = 2 to cells 0..4; for example, j = 1, k = 0 gives
                        // 11. Later prizes overwrite earlier values for the same cell, and
                        // unmarked cells keep their old value until ClearUpdateInfo.
                        PrizeList[(2 - k) * 5 + j] = prizeList[i].bitmap[j][k];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both arrays have 15 entries, so one loop clears them together.
    /// </summary>
    public void ClearUpdateInfo()
    {
        for (int i = 0; i < updateInfo.Length; ++i)
        {
            updateInfo[i] = 0;
            PrizeList[i] = 0;
        }
    }

    public bool HitWild(int updateNum)
    {
        // updateNum must be in 0..14; there is no bounds check.
        if (PrizeList[updateNum] > 0)
            return true;

        return false;
    }

    public bool ExistWild()
    {
        return RWDisplaySymbolManager.instance.ExistWild();
    }

    public bool ExistUnLockWild()
    {
        return RWDisplaySymbolManager.instance.ExistUnLockWild();
    }

    public void WildLock()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            if (updateInfo[i] == -1)
            {
                // A cell marked new reuses its existing overlay if one is still present.
                if (wildSymbols[i] == null)
                {
                    GenWild(i);
                }
                wildSymbols[i].gameObject.SetActive(true);
                wildSymbols[i].ChangeNormalToLife2();
            }
        }
    }

    public void GenWild(int i, bool fake = false)
    {
        if (fake)
        {
            // This copy is moved far away, deactivated and detached from this object, and is never
            // stored in wildSymbols.
            var go = Instantiate(Singleton<AssetBundleManager>.Instance.GetAsset<GameObject>(BaseSlotManager.Instance.AssetName, "Prefabs/WildSymbol.prefab"), transform);
            go.transform.position = new Vector3(go.transform.position.x + 999999f, go.transform.position.y + 999999f, go.transform.position.z - 3f + 999999f);
            go.SetActive(false);
            go.transform.parent = null;
        }
        else
        {
            var go = Instantiate(Singleton<AssetBundleManager>.Instance.GetAsset<GameObject>(BaseSlotManager.Instance.AssetName, "Prefabs/WildSymbol.prefab"), transform);
            var slotMachine = Singleton<BaseSlotMachine>.Instance;
            // Converts the cell to column and row: with colsNum 5, cell 11 gives column 1 and row
            // 3 - 2 = 1, and cell 0 gives row 3.
            go.transform.position = slotMachine.GetSymbolPosition(i % slotMachine.colsNum, 3 - i / slotMachine.colsNum);
            // Shifts the overlay 3 units toward negative z from the symbol position.
            go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z - 3f);
            wildSymbols[i] = go.GetComponent<RWWildSymbol>();
            wildSymbols[i].SetWildFire(3 - i / slotMachine.colsNum);
            // wildIndex lets the overlay clear its own slot later in DeActiveAll.
            wildSymbols[i].wildIndex = i;
        }
    }

    public void WildUnLock()
    {
        StartCoroutine(WildUnlockDelay());
    }

    IEnumerator WildUnlockDelay()
    {
        // lastchecker counts the qualifying cells up front, so the flag below can be raised on the
        // last one.
        int last = 0, lastchecker = LastChecker();
        for (int i = 0; i < MAX_WILD_SYMBOLS; ++i)
        {
            // Walks column by column, visiting cells 10, 5 and 0 of each: i = 3 gives 10 + 1 - 0 =
            // 11, i = 4 gives 6, and i = 14 gives 4.
            int realindex = 10 + i / 3 - i % 3 * 5;
            if (wildSymbols[realindex] != null && updateInfo[realindex] > 100 && PrizeList[realindex] > 0)
            {
                last++;
                // StartUnlock is raised as the last qualifying wild begins, before its animation
                // and waits. When no cell qualifies it is never set, but EndUnlock below still is.
                if (last >= lastchecker)
                {
                    (BaseSlotManager.Instance as RedWallSlotManager).StartUnlock = true;
                }
                wildSymbols[realindex].SetWildTypeToDestroy(updateInfo[realindex]);
                GameManager.SoundPlay("002_FX_Wild_02_4", false);
                wildSymbols[realindex].UnLockMulti();
                // Two waits of reelStopTimeTerm per wild, which matches the 2.0 factor in
                // AdditionalWaiter.
                yield return new WaitForSeconds(Singleton<BaseSlotMachine>.Instance.reelStopTimeTerm * 1.0f);
                GameManager.SoundPlay("002_FX_Wild_02_5", false);
                yield return new WaitForSeconds(Singleton<BaseSlotMachine>.Instance.reelStopTimeTerm * 1.0f);
            }
        }
        (BaseSlotManager.Instance as RedWallSlotManager).EndUnlock = true;
    }

    int LastChecker()
    {
        int checker = 0;
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            if (updateInfo[i] > 100 && PrizeList[i] > 0)
            {
                ++checker;
            }
        }
        return checker;
    }

    public float AdditionalWaiter()
    {
        float timer = 0.0f;
        for (int i = 0; i < MAX_WILD_SYMBOLS; ++i)
        {
            if (wildSymbols[i] != null && updateInfo[i] > 100 && PrizeList[i] > 0)
            {
                timer += Singleton<BaseSlotMachine>.Instance.reelStopTimeTerm * 2.0f;
            }
        }
        // Pads the unlock time up to the next multiple of 1.5 seconds. With reelStopTimeTerm 0.5
        // and two wilds, timer 2.0 becomes 2.0 % 1.5 = 0.5 and 1.0 is returned; with no wilds, or
        // with an exact multiple, the full 1.5 is returned.
        timer %= (0.5f * 3);
        timer = (0.5f * 3) - timer;
        Debug.Log("::나는웨이터::: " + timer);
        return timer;
    }

    public float CoinApplyTimer()
    {
        float timer = 0.0f;
        for (int i = 0; i < MAX_WILD_SYMBOLS; ++i)
        {
            if (wildSymbols[i] != null && updateInfo[i] > 100 && PrizeList[i] > 0)
            {
                timer += Singleton<BaseSlotMachine>.Instance.reelStopTimeTerm;
            }
        }
        Debug.Log("::::::::::::::::: " + timer);
        // One reelStopTimeTerm per qualifying wild plus one second, so three wilds at 0.5 give
        // 2.5.
        return timer + 1.0f;
    }

    public bool ExistWildToUpdate()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            if (updateInfo[i] == -2)
                return true;
        }

        return false;
    }

    public void WildUpdate()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            if (updateInfo[i] == -2)
            {
                if (wildSymbols[i] != null)
                {
                    wildSymbols[i].ChangeLife2ToLife1();
                }
            }
        }
    }

    public bool ExistWildToDestroy()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            // Uses >= 100, so a code of exactly 100 counts here, while the destroy loops require
            // more than 100.
            if (updateInfo[i] >= 100)
                return true;
        }

        return false;
    }

    /*
        잠금 해제 -> 파괴 변경 중 프레임 벌어짐
        잠금 해제 판단하는 구조로 변경
     */
    public void WildDestroy()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            // UnLockMulti hides Life1 for x2, x3 and x5 wilds, so those fail CanDestroyMulti and
            // fall through to the multiplier branches below. A wild still showing Life1 takes the
            // plain destroy start instead.
            if (wildSymbols[i] != null && wildSymbols[i].CanDestroyMulti() &&updateInfo[i] > 100)
            {
                if (wildSymbols[i] != null)
                {
                    wildSymbols[i].ChangeLife1ToDestroyStart();
                }
            }
            else if(wildSymbols[i] != null && updateInfo[i] == 101)
            {
                if (wildSymbols[i] != null)
                {
                    wildSymbols[i].ChangeLife1ToDestroyX2Ani();
                }
            }
            else if(wildSymbols[i] != null && updateInfo[i] == 102)
            {
                if (wildSymbols[i] != null)
                {
                    wildSymbols[i].ChangeLife1ToDestroyX3Ani();
                }
            }
            else if (wildSymbols[i] != null && updateInfo[i] == 103)
            {
                if (wildSymbols[i] != null)
                {
                    wildSymbols[i].ChangeLife1ToDestroyX5Ani();
                }
            }
        }
    }

    public void WildDestroyEnd()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            // Codes 101 to 103 end their multiplier animation, and that end step calls
            // DeActiveAll; any other code above 100 is removed directly. Run this after
            // WildDestroy, since these end steps hide the animations WildDestroy showed.
            if (updateInfo[i] == 101)
            {
                if (wildSymbols[i] != null)
                {
                    wildSymbols[i].ChangeLife1ToDestroyX2End();
                }
            }
            else if (updateInfo[i] == 102)
            {
                if (wildSymbols[i] != null)
                {
                    wildSymbols[i].ChangeLife1ToDestroyX3End();
                }
            }
            else if (updateInfo[i] == 103)
            {
                if (wildSymbols[i] != null)
                {
                    wildSymbols[i].ChangeLife1ToDestroyX5End();
                }
            }
            else if (updateInfo[i] > 100 && wildSymbols[i] != null)
            {
                wildSymbols[i].DeActiveAll();
            }
        }
    }

    public void EndOfFreeSpin()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            // Only active overlays play the end animation, and each one destroys itself when it
            // finishes.
            if (wildSymbols[i] != null && wildSymbols[i].gameObject.activeSelf)
            {
                wildSymbols[i].EndOfFreeSpin();
            }
        }
    }

    public void WildDestroyAll()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            if (wildSymbols[i] != null)
            {
                // DeActiveAll destroys the object and nulls this slot, so later loops skip the
                // cell.
                wildSymbols[i].DeActiveAll();
            }
        }
    }

    public void PlayPrize()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            // Plays only where SetPrizeList marked the cell.
            if (wildSymbols[i] != null && HitWild(i))
            {
                wildSymbols[i].PlayPrize();
            }
        }
    }

    /// <summary>
    /// Sets the multiplier type before PlayPrize so that the prize visual shown is the multiplier
    /// one. Cells whose slot in wildSymbols is empty are skipped.
    /// </summary>
    public void PlayPrizeMulti()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            if (wildSymbols[i] != null && updateInfo[i] > 100 && PrizeList[i] > 0)
            {
                wildSymbols[i].SetWildTypeToDestroy(updateInfo[i]);
            }
            if (wildSymbols[i] != null && HitWild(i))
            {
                wildSymbols[i].PlayPrize();
            }
        }
    }

    public void StopPrize()
    {
        for (int i = 0; i < MAX_WILD_SYMBOLS; i++)
        {
            // Each overlay returns to the idle visual for its current type.
            if (wildSymbols[i] != null)
            {
                wildSymbols[i].StopPrize();
            }
        }
    }
}
