/*
 * Counts a spin as a big win when its total win divided by the total bet is at least 8. For
 * example, a win of 400 on a bet of 50 gives exactly 8 and counts.
 */
using UnityEngine;

#pragma warning disable 414
public class FortuneCashPrizeManager : BasePrizeManager {

	public override bool IsBigWin () {
        return (float)BaseSlotManager.a.SpinResult.TotalWin / (float)BaseSlotUI<MultipleSlotUI>.a.TotalBetting() >= 8f;
	}

}
