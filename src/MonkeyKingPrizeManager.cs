using UnityEngine;

public class MonkeyKingPrizeManager : BasePrizeManager
{
    public override bool IsMultiplier()
    {
        return BaseSlotManager.instance.IsFreeSpinMode;
    }

    public override bool IsPrizeScatter()
    {
        // Scatter handling also runs for the DIRECT and RETURN extra modes and in free spins,
        // not only on a real scatter hit.
        return BaseSlotManager.instance.IsFreeSpinMode || base.IsPrizeScatter() || MKGameMode.instance.gameMode == MKGameMode.EXTRA_BONUS_MODE.DIRECT || MKGameMode.instance.gameMode == MKGameMode.EXTRA_BONUS_MODE.RETURN;
    }

    public override void PlayPrizeSymbol()
    {
        base.PlayPrizeSymbol();

        // The plain win display is shown only when peaches did not hit, because the peach path
        // shows its own multiplied display.
        if (!((MonkeyKingSlotManager)BaseSlotManager.instance).HitPeaches)
        {
            MKMultiHitManager.instance.ShowNormalHit(0, ((MonkeyKingSlotManager)BaseSlotManager.instance).SpinResult.NormalWin);
        }
    }
}
