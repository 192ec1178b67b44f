/*
 * Main slot machine with fixed starting layouts: a normal symbol set for each of the five reels,
 * and a bonus layout that the bonus slot switches to and back from. It clears the balls when a
 * spin starts and forwards scatter-multiplier and wild-to-bonus calls to the reels and symbols. It
 * stops the reels one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldenDragonSlotMachine : BaseSlotMachine {

    public int[][] initSymbolIndexesGoldenDragon = new int[5][] {
        new int[] { -1, 200, 1, 14 },
        new int[] { 11, 2, 12, 13 },
        new int[] { 100, 200, 100, 100 },
        new int[] { 13, 3, 14, 12 },
        new int[] { -1, 200, 4, 11 }

    };

    public int[][] initSymbolIndexesGoldenDragonBonus = new int[5][] {
        new int[] { 100, 11, 13, 4},
        new int[] { 100, 12, 2, 12},
        new int[] { 100, 3, -1, 2},
        new int[] { 100, 13, 3, 14},
        new int[] { 100, 2, 14, 14},

    };

    public override void ReelInitDisplaySymbols(int[][] values) {
        for (int i = 0; i < reels.Length; i++) {
            reels[i].ReelInitDisplaySymbols(initSymbolIndexesGoldenDragon[i]);
        }
    }

    public void ReelInitDisplaySymbolsBonus(bool open) {
        // The reels fill from symbols[1] onward, so entry 0 of each row lands on symbols[1].
        if (open) {
            for (int i = 0; i < reels.Length; i++) {
                ((GoldenDragonReels)reels[i]).ReelInitDisplaySymbolsBonus(initSymbolIndexesGoldenDragonBonus[i]);
            }
        } else {
            for (int i = 0; i < reels.Length; i++) {
                ((GoldenDragonReels)reels[i]).ReelInitDisplaySymbolsBonus(initSymbolIndexesGoldenDragon[i]);
            }
        }
        
    }

    public override void SpinStart() {
        base.SpinStart();
        Singleton<GoldenDragonBalls>.inst.ClearAll();
    }

    public void PlayScatterMulty() {
        for (int i = 0; i < reels.Length; i++) {
            ((GoldenDragonReels)reels[i]).PlayScatterMulty();
        }
    }

    public void ChangeWildToBonus() {
        for (int i = 0; i < reels.Length; i++) {
            ((GoldenDragonSymbols)reels[i].symbols[1]).WildToBonus();
        }
    }

    protected override IEnumerator ReelEnd() {
        for (int i = 0; i < reels.Length; i++) {
            // Every reel, the first included, waits through a WaitForSecondsOrWhile of
            // reelStopTimeTerm tied to bSpinSkip being unset. It then retries ReelStop every frame
            // until the call succeeds, so the reels stop strictly in order.
            yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => !bSpinSkip);
            while (!reels[i].ReelStop(targetIndexs[i])) {
                yield return null;
            }
        }
    }
}
