
/// <summary>
/// Extends prize handling with payline drawing. Playing prize symbols draws each prize entry's line
/// through GDPayLineRenderer, and stopping them disables all lines. A multiplier applies only when
/// ScatterMultiplier exceeds 1 and a prize exists. Scatter prizes count whenever free spins were
/// awarded.
/// </summary>
public class GoldenDragonPrizeManager : BasePrizeManager {
    public override bool IsMultiplier() {
        return Singleton<GoldenDragonFreespinManager>.inst.ScatterMultiplier > 1 && Singleton<BasePrizeManager>.inst.IsPrize();
    }

    public override void PlayPrizeSymbol() {
        base.PlayPrizeSymbol();

        for (int i = 0; i < prizeList.Count; i++) {
            Singleton<GDPayLineRenderer>.inst.DrawLines(prizeList[i].line);
        }
    }

    public override void StopPrizeSymbol() {
        base.StopPrizeSymbol();

        Singleton<GDPayLineRenderer>.inst.AllDisable();
    }

    public override bool IsPrizeScatter() {
        return BaseSlotManager.inst.SpinResult.FreeSpin > 0 ? true : false;
    }

}
