/*
 * A main-slot reel with no speed background and a notable check that accepts only index 200. It
 * plays the scatter multiplier only on interior symbols, and its bonus layout fill leaves
 * symbols[0] unchanged. It also applies a scatter stop-sound rule.
 */
using UnityEngine;

public class GoldenDragonReels : BaseReel {

    public override void ShowSpeedReelBG() {
    }

    public override void HideSpeedReelBG() {
    }

    public override bool isNotableSymbol(BaseSymbol symbol) {
        if (symbol.GetCurrentIndex() == 200) {
            return true;
        }
        return false;
    }

    public void PlayScatterMulty() {
        for (int i = 1; i < symbols.Length - 1; i++) {
            if (isScatterSymbol(symbols[i])) {
                ((GoldenDragonSymbols)symbols[i]).PrizeScatterMulty();
            }
        }
    }

    public void ReelInitDisplaySymbolsBonus(int[] values) {
        int index = 0;
        for (int i = 1; i < symbols.Length; i++) {
            if (index >= values.Length) {
                index = 0;
            }
            symbols[i].ChangeSymbolIndex(values[index]);
            index++;
        }
    }

    public override void ScatterSoundCheck(int scattercount) {
        // For example, reelIndex 4 with 2 scatters so far gives 2, which is below 3. The scatter
        // stop sound is then set if none is set yet, and the count passed on grows to 3.
        if (reelIndex - scattercount < 3) {
            if (string.IsNullOrEmpty(reelStopSound)) {
                reelStopSound = BaseSlotManager.inst.SOUND_REELSTOP_SCATTER;
            }
            scattercount++;
        }
        base.ScatterSoundCheck(scattercount);
    }


}
