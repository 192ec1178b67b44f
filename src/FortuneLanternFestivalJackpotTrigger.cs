/*
 * Plays the trigger-symbol sequence for the current spin result's trigger map. isExist counts the
 * positive cells in the whole map, and isReelExist counts the non-zero cells in one column for
 * reel-stop sounds. MoveTrigger caches the map and starts FindNDoTrigger, which fires each
 * positive cell on the slot machine. It then waits, updates the cake level and finally sets
 * ParticleOver on the slot manager. The cached TriggerBitmap is overwritten by each of the three
 * public methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortuneLanternFestivalJackpotTrigger : Singleton<FortuneLanternFestivalJackpotTrigger>
{
    [Header("TriggerSymbolDisappearTime")]
    [SerializeField]
    private float TriggerMoveTime = 1.5f;

    [Header("PickCakeActionTime")]
    [SerializeField]
    private float TriggerActionTime = 1.5f;

    private int[,] TriggerBitmap;

    public int isExist()
    {

        // Returns 0 when the spin has no trigger; otherwise the result is the number of cells with
        // a value above zero.
        int i = 0;
        if (((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SpinResult.trigger == null)
        {
            return 0;
        }
        TriggerBitmap = ((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SpinResult.trigger.Map;
        for (int y = 0; y < TriggerBitmap.GetLength(0); y++)
        {
            for (int x = 0; x < TriggerBitmap.GetLength(1); x++)
            {
                if (TriggerBitmap[y, x] > 0)
                {
                    i++;
                }
            }
        }
        return i;
    }
    
    /// <summary>
    /// Unlike isExist this counts any non-zero value, negatives included, and only in column
    /// reelIndex, so reelIndex must be within the map's second dimension.
    /// </summary>
    public int isReelExist(int reelIndex)
    {
        int i = 0;
        if (((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SpinResult.trigger == null)
        {
            return 0;
        }
        TriggerBitmap = ((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SpinResult.trigger.Map;
        for (int y = 0; y < TriggerBitmap.GetLength(0); y++)
        {
            if (TriggerBitmap[y, reelIndex] != 0)
            {
                i++;
            }
        }
        return i;
    }
    /// <summary>
    /// The trigger is read without a null check, so callers should only reach this when the spin
    /// has a trigger (isExist above zero).
    /// </summary>
    public void MoveTrigger()
    {
        TriggerBitmap = ((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SpinResult.trigger.Map;
        StartCoroutine(FindNDoTrigger());
    }
    private IEnumerator FindNDoTrigger()
    {
        // Rows are walked from the last to the first, and the row is flipped with 3 - y: map row 3
        // fires display row 0 and map row 0 fires display row 3, the same flip
        // FortuneLanternFestivalReels.PlaySymbols uses.
        for (int y = TriggerBitmap.GetLength(0) - 1; y >= 0; y--)
        {
            for (int x = 0; x < TriggerBitmap.GetLength(1); x++)
            {
                if (TriggerBitmap[y, x] > 0)
                {
                    ((FortuneLanternFestivalSlotMachine)Singleton<BaseSlotMachine>.instance).PrizeJackpotTrigger(x, (3 - (y)));
                }
            }
        }
        yield return new WaitForSeconds(TriggerMoveTime);
        GameManager.SoundPlay(((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SOUND_TRIGGER_CAKE_PUT, false);
        Singleton<FortuneLanternFestivalPickCake>.instance.SetLevel(((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).SpinResult.trigger.Level);
        yield return new WaitForSeconds(TriggerActionTime);
        ((FortuneLanternFestivalSlotManager)BaseSlotManager.instance).ParticleOver = true;
    }
}
