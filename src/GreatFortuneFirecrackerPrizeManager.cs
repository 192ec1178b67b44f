/// <summary>
/// Keeps a 4-row by 5-reel wild overlay grid that the slot manager fills from each spin, reports
/// whether any cell is positive, and passes the grid to the slot machine for the multiplier
/// animation. Big-win checks divide the spin's win by total bet and pass at a ratio of 8 or more,
/// using TotalWin in free spins and NormalWin otherwise. For example, a NormalWin of 4,000 on a bet
/// of 500 gives 8, which counts as a big win. A scatter prize needs at least three scatters.
/// </summary>
public class GreatFortuneFirecrackerPrizeManager : BasePrizeManager
{
	public int[,] WildOverlay = new int[4, 5]; //0~3 Row, 0~4 Reel

	public void ClearOverlay()
	{
		for (int row = 0; row < WildOverlay.GetLength(0); row++)
		{
			for (int reel = 0; reel < WildOverlay.GetLength(1); reel++)
			{
				WildOverlay[row, reel] = 0; //0~3 Row, 0~4 Reel
			}
		}
	}
	public bool HasOverlay()
	{
		for (int row = 0; row < WildOverlay.GetLength(0); row++)
		{
			for (int reel = 0; reel < WildOverlay.GetLength(1); reel++)
			{
				if (WildOverlay[row, reel] > 0)
				{
					return true; //0~3 Row, 0~4 Reel
				}
			}
		}
		return false;
	}
	public void ActiveMulti()
	{
		((GreatFortuneFirecrackerSlotMachine)Singleton<BaseSlotMachine>.Get).ActiveMultiple(WildOverlay);
	}
	public override bool IsBigWin()
	{
		if (BaseSlotManager.Get.IsFreeSpinMode)
		{
			return (float)BaseSlotManager.Get.SpinResult.TotalWin / (float)SlotBet.instance.TotalBet >= 8; 
		}
		else
		{
			GreatFortuneFirecrackerSlotManager CurrentSlotManager = (GreatFortuneFirecrackerSlotManager)BaseSlotManager.Get;
			return (float)CurrentSlotManager.SpinResult.NormalWin / (float)SlotBet.instance.TotalBet >= 8; 
		}
	}

	public override bool IsPrizeScatter()
	{
		return BaseSlotManager.Get.IsFreeSpinMode ? (scatterCount >= 3) : (scatterCount >= 3);
	}
}
