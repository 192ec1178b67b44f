/*
 * Spins one reel of the bonus slot. It accelerates along startCurve, loops at loopSpeed until
 * stopping is requested, then decelerates onto StopReelIndex along endCurve and reports the stop
 * to the slot manager. ReelInitDisplaySymbolsBonus fills the symbols from a repeating value list.
 */
using UnityEngine;
using System.Collections;

public class GoldenDragonBonusReel : BaseReel {

    public void ReelInitDisplaySymbolsBonus(int[] values) {
        int index = 0;
        for (int i = 0; i < symbols.Length; i++) {
            // Values wrap around, so five symbols with three values get values 0, 1, 2, 0, 1. An
            // empty list cannot be used.
            if (index >= values.Length) {
                index = 0;
            }
            symbols[i].ChangeSymbolIndex(values[index]);
            index++;
        }
    }

    public override IEnumerator ReelSpin() {

        yield return RountineStart();

        float time = 0.0f;
        float prePose = 0.0f;

        while (time < startCurve.keys[startCurve.length - 1].time) {
            yield return null;
            time += Time.deltaTime;
            // Each frame moves by the difference between the previous and current curve
            // displacement, so the total distance tracks heightInterval × symbol count × curve
            // value.
            ReelTranslate(prePose - heightInterval * symbols.Length * startCurve.Evaluate(time), false);
            prePose = heightInterval * symbols.Length * startCurve.Evaluate(time);
        }
        
        m_ReelingMode = (int)ReelMove.READYTOSTOP;

        yield return RountineSpin();

        while (!bStopping) {
            ReelTranslate(loopSpeed * Time.deltaTime, false);
            yield return null;
        }

        yield return RountineStopping();

        m_ReelingMode = (int)ReelMove.STOPPING;
        stopCount = 0;

        HideSpeedReelBG();

        float currentStopOffset;

        // The stop distance is the current drift from originalPos in the spin direction plus one
        // full strip of symbols.
        if (ReelDirection == BaseSlotMachine.ReelDirection.Up) {
            currentStopOffset = originalPos.y - transform.localPosition.y + heightInterval * symbols.Length;
        } else {
            currentStopOffset = transform.localPosition.y - originalPos.y + heightInterval * symbols.Length;
        }

        currentReelStripIndex = StopReelIndex;

        time = 0.0f;
        prePose = currentStopOffset;

        while (time < endCurve.keys[endCurve.length - 1].time) {
            time += Time.deltaTime;
            ReelTranslate(prePose - currentStopOffset * endCurve.Evaluate(time), true);
            prePose = currentStopOffset * endCurve.Evaluate(time);
            yield return null;
        }

        // This final step lands exactly on the curve's last key, since frame times rarely hit that
        // key exactly.
        ReelTranslate(prePose - currentStopOffset * endCurve.Evaluate(endCurve.keys[endCurve.length - 1].time), true);

        while (stopCount < symbols.Length) {
            ReelTranslate(ReelDirection == BaseSlotMachine.ReelDirection.Up ? -heightInterval : heightInterval, true);
        }

        yield return null;

        if (reelIndex == 0) {
            GameManager.SoundPlay(((GoldenDragonSlotManager)BaseSlotManager.inst).SOUND_BONUS_INTRO_REELSELECT, false);
        }

        yield return new WaitForSeconds(0.2f);

        ((GoldenDragonSlotManager)BaseSlotManager.inst).BonusNotable(reelIndex);

        // Only reels after the first signal the end of the free-spin selection.
        if(reelIndex >= 1) {
            ((GoldenDragonSlotManager)BaseSlotManager.inst).FreeSelectSpinEnd();
        }

    }
}
