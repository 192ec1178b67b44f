/*
 * Hides the wild overlays before running the base prize-symbol stop.
 */
using UnityEngine;

public class FortunePhoenixPrizeManager : BasePrizeManager
{
    public override void StopPrizeSymbol()
    {
        Singleton<FortunePhoenixWildManager>.instance.HideWild();

        base.StopPrizeSymbol();
    }
}
