/// <summary>
/// In free spins, stopping prize symbols also stops the wild layer and overlay prize effects, after
/// the wall is switched off.
/// </summary>
public class RedWallPrizeManager : BasePrizeManager
{
    public override void StopPrizeSymbol()
    {
        WallSwitch(false);
        BaseSlotMachine.a.StopSymbols();

        if (BaseSlotManager.a.IsFreeSpinMode)
        {
            RWWildLayerManager.instance.StopPrize();
            RWOverlayPrizeManager.instance.Stop();
        }
    }
}
