/*
 * Golden tree slot machine on top of BaseSlotMachine. It adds fixed opening symbols per reel and
 * its own stop sequence in ReelEnd. Wild and scatter sounds play once each, gated by flags on the
 * slot manager. PrizeJackpotTrigger fires a coin symbol and sends an effect toward a target.
 * ReelEnd first plays the extra tree effect when the trigger's extra flag is set, then the
 * free-spin wild reel effects. It then stops the reels in order and calls MySpecialNumber on each
 * one right after it stops.
 */
using UnityEngine;
using System.Collections;

public class GoldenTreeSlotMachine : BaseSlotMachine
{
    [SerializeField] GameObject ExtraEffect;

    public float ExtraTime = 5.5f;

    public int[] m_SymbolOriginalIndex = new int[5];
    /// <summary>
    /// One array of three indices per reel. ReelInitDisplaySymbols ignores its argument and uses
    /// these, so the third reel always opens as 100, 100, 100.
    /// </summary>
    public int[][] initSymbolIndexesGoldenTree =
    {
        new int[] { 15,  200, 1,},
        new int[] { 11,  11,  12,},
        new int[] { 100, 100, 100,},
        new int[] { 13,  3,   14,},
        new int[] { 15,  200, 4,},
    };
    [SerializeField] Transform JackpotTriggerTarget;
    [SerializeField] GameObject JackpotTriggerEffect;
    public float addWildEffectTimer = 2.0f;

    public void ShowWildStack(int index, bool show)
    {
        ((GoldenTreeReel)reels[index]).ShowStackReel(show);
    }
    public override void InitSlotMachine()
    {
        m_SymbolOriginalIndex = new int[5];
        base.InitSlotMachine();
        for(int i = 0; i < reels.Length; i++)
        {
            // Each reel's stack reel is detached once, at init.
            reels[i].SetSpeedReelFree();
        }
        ExtraEffect.SetActive(false);
    }
    public override void ReelInitDisplaySymbols(int[][] values)
    {
        for (int i = 0; i < reels.Length; i++)
        {
            ((GoldenTreeReel)reels[i]).ReelInitDisplaySymbols(initSymbolIndexesGoldenTree[i]);
        }
    }

    protected override IEnumerator ReelEnd()
    {
        if (Singleton<GoldenTreeJackpotTrigger>.Instance.GetBExtra())
        {
            ExtraEffect.SetActive(true);
            GameManager.SoundPlay(((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_COIN_TRIGGER_IN, false);
            // ExtraTime is split so the tree jumps to its top level 2 s before the effect ends:
            // 3.5 s then 2 s with the default 5.5.
            yield return new WaitForSeconds(ExtraTime - 2.0f);
            Singleton<GoldenTreeJackpotTrigger>.Instance.ExtraTreeLevel();
            yield return new WaitForSeconds(2.0f);
            ExtraEffect.SetActive(false);
        }

        if (BaseSlotManager.Instance.IsFreeSpinMode && Singleton<GoldenTreeFreespinManager>.Instance.ExistWild())
        {
            GameManager.SoundPlay(((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_BONUS_WILD_REEL, false);
            Singleton<GoldenTreeFreespinManager>.Instance.ShowWildReelEffects();
            yield return new WaitForSeconds(addWildEffectTimer);
        }
        for (int i = 0; i < reels.Length; i++)
        {
            // A speed reel waits reelStopTimeTerm, shows its background, then waits addStopTime.
            // Other reels after the first wait reelStopTimeTerm with a condition that stays true
            // until bSpinSkip is set.
            if (BaseSlotManager.Instance.SpinResult.SpeedReel[i] != 0)
            {
                yield return new WaitForSeconds(reelStopTimeTerm);
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime);
            }
            else
            {
                if(i != 0)
                {
                    yield return new WaitForSecondsOrWhile(reelStopTimeTerm, delegate { return !bSpinSkip; });
                }
            }
            // Polls ReelStop every frame until it reports the reel stopped on its target.
            while (!reels[i].ReelStop(targetIndexs[i]))
            {
                yield return null;
            }
            reels[i].MySpecialNumber();
            Singleton<GoldenTreeFreespinManager>.Instance.DeactiveWildReelEffects(i);
        }
    }
    public override void PlaySymbols(int[][] targets)
    {
        //WildSound
        if (BaseSlotManager.Instance.IsFreeSpinMode && Singleton<GoldenTreeFreespinManager>.Instance.ExistWild() && ExistWild(targets) && ((GoldenTreeSlotManager)BaseSlotManager.Instance).bonuswildsound)
        {
            ((GoldenTreeSlotManager)BaseSlotManager.Instance).bonuswildsound = false;
            GameManager.SoundPlay(((GoldenTreeSlotManager)BaseSlotManager.Instance).SOUND_BONUS_WILD, false);
        }

        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].PlaySymbols(targets[i]);
        }
    }
    public override void PlayScatterSymbols()
    {
        if(((GoldenTreeSlotManager)BaseSlotManager.Instance).scattersound)
        {
            // Plays the scatter hit sound only while the manager's scattersound flag is set, then
            // clears it.
            GameManager.SoundPlay(hitscattersound, false);
            ((GoldenTreeSlotManager)BaseSlotManager.Instance).scattersound = false;
        }
        
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].PlayScatterSymbols();
        }
    }
    public void PrizeJackpotTrigger(int col, int row)
    {
        // row is offset by one into symbols, so row 0 reads symbols[1]. Only a symbol showing
        // index 15 fires.
        if (reels[col].symbols[row + 1].GetCurrentIndex() == 15)
        {
            ((GoldenTreeSymbol)reels[col].symbols[row + 1]).FireTrigger();
            EmitAnimator.Create(JackpotTriggerEffect, reels[col].symbols[row + 1].transform.position, JackpotTriggerTarget.position);
        }
    }
    bool ExistWild(int[][] target)
    {
        // The outer index, named row, selects the reel and is bounded by rowNum. A target entry
        // above zero counts only if the symbol at col + 1 is index 100.
        for(int row = 0; row < rowNum; row++)
        {
            for(int col = 0; col < target[row].Length; col++)
            {
                if(target[row][col] > 0)
                {
                    if(reels[row].symbols[col + 1].GetCurrentIndex() == 100)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
