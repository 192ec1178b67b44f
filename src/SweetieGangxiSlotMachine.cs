/*
 * Runs this game's slot machine, which uses its single reel at index 0. It starts with nine bets
 * of 1, forwards bet changes to the slot manager, and chooses one of four speed presets to copy
 * into the reel. ReelEnd goes through the reels in turn, handling extra-squares mode or the normal
 * gap between stops, then polls each reel until it has stopped on its target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Speed preset for a reel: step counts for speeding up, slowing down and the minimum number of
/// steps, plus the step intervals. SweetieGangxiReels.SetReelAction copies it into the reel.
/// </summary>
[System.Serializable]
public class MarbleReelingSpeed
{
    public int STARTCOUNT = 4;
    public int STOPCOUNT = 4;
    public int MINIMUMMOVECOUNT = 11;
    public float MaxSpinTimer = 0.1f;
    public float StartSpinTimer = 0.3f;
    public float StopSpinTimer = 0.3f;
}

public class SweetieGangxiSlotMachine : BaseSlotMachine
{

    public enum ReelActions { NORMAL, AUTOSPIN, EXTRA1, EXTRA2 }

    [Header("NormalReelAction")]
    public MarbleReelingSpeed NormalReelAction; 
    [Header("AutoSpinReelAction")]
    public MarbleReelingSpeed AutoSpinReelAction;
    [Header("Extra1ReelAction")]
    public MarbleReelingSpeed Extra1ReelAction;
    [Header("Extra2ReelAction")]
    public MarbleReelingSpeed Extra2ReelAction;

    public override void InitSlotMachine()
    {
        // Nine starting bets of 1, one per symbol credit, passed to the slot manager.
        int[] value = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
        (BaseSlotManager.a as SweetieGangxiSlotManager).SetSlotbet(value);
    }

    public override void ReelInitDisplaySymbols(int[][] values)
    {

    }

    public void PlaySymbols()
    {
        ((SweetieGangxiReels)reels[0]).PlaySymbols();
    }

    /// <summary>
    /// Any bet change also resets the inactivity warning before the new bet is stored.
    /// </summary>
    public void SetSymbolBet(int id,int credit)
    {
        BaseSlotManager.a.ResetInactivityWarning();
        (BaseSlotManager.a as SweetieGangxiSlotManager).SetSlotbet(id, credit);
    }

    protected override IEnumerator ReelEnd()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            // In extra-squares mode, reel 0 switches to extra mode, the background sound changes,
            // the EXTRA2 preset and animation are applied, and the speed background shows. The
            // reel is then asked to stop only after addStopTime.
            if (((SweetieGangxiSlotManager)BaseSlotManager.a).IsExtraSquares)
            {
                ((SweetieGangxiReels)Singleton<BaseSlotMachine>.a.reels[0]).IsExtra = true;
                ((SweetieGangxiSlotManager)BaseSlotManager.a).SoundChangeBg(2, true);
                (Singleton<BaseSlotMachine>.a as SweetieGangxiSlotMachine).SetReelAction(ReelActions.EXTRA2);
                Singleton<SweetieGangxiGangxi>.a.PlayGangXiAnim(SweetieGangxiGangxi.GangXiAnim.Extra2);
                reels[i].ShowSpeedReelBG();

                yield return new WaitForSeconds(addStopTime);
            }
            else if (i != 0)
            {
                // Reels after the first wait reelStopTimeTerm between stops; the condition passed
                // in stays true only while bSpinSkip is false.
                yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => !bSpinSkip);
            }
            // Wait until engaged reel stop
            while (!reels[i].ReelStop(targetIndexs[i]))
            {
                // ReelStop is called again each frame until it reports that the reel has accepted
                // its target.
                yield return null;
            }
        }
    }

    /// <summary>
    /// Every preset is applied to reel 0 only.
    /// </summary>
    public void SetReelAction(ReelActions action)
    {
        switch (action)
        {
            case ReelActions.NORMAL:
                (reels[0] as SweetieGangxiReels).SetReelAction(NormalReelAction);
                break;
            case ReelActions.AUTOSPIN:
                (reels[0] as SweetieGangxiReels).SetReelAction(AutoSpinReelAction);
                break;
            case ReelActions.EXTRA1:
                (reels[0] as SweetieGangxiReels).SetReelAction(Extra1ReelAction);
                break;
            case ReelActions.EXTRA2:
                (reels[0] as SweetieGangxiReels).SetReelAction(Extra2ReelAction);
                break;
        }
    }
}
