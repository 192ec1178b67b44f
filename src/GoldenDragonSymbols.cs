/*
 * Picks visual variants for a reel symbol from the multipliers stored in
 * GoldenDragonFreespinManager. In free spins a wild is redrawn as a multiplier wild. Scatter wins
 * can show one of the ScatterMultiplier objects, which are hidden again when the symbol action
 * ends.
 */
using UnityEngine;

public class GoldenDragonSymbols : BaseSymbol
{
	public GameObject[] ScatterMultiplier;

	int CalcScatterMulty()
	{
		// ScatterMultiplier 5, 10 and 20 map to array slots 0, 1 and 2; any other value falls back
		// to slot 0.
		int mul = 0;
		switch (Singleton<GoldenDragonFreespinManager>.instance.ScatterMultiplier)
		{
			case 5:
				mul = 0;
				break;
			case 10:
				mul = 1;
				break;
			case 20:
				mul = 2;
				break;

		}


		return mul;
	}

	public void DeactiveAll()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public void DeactiveAllScatter()
	{
		for (int i = 0; i < ScatterMultiplier.Length; i++)
		{
			ScatterMultiplier[i].SetActive(false);
		}
	}




	public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
	{
		base.ChangeSymbolIndex(symbolIndex, bAppear);

		if (BaseSlotManager.instance.IsFreeSpinMode == true && symbolIndex == (int)Name.WILD)
		{
			// The base call runs twice here; the second replaces the wild with its multiplier
			// index, e.g. WildMultiplier 3 gives 102.
			base.ChangeSymbolIndex(WildMulty(), false);
		}

	}

	public override void ChangeSymbolAction(Symbol_Action action)
	{
		base.ChangeSymbolAction(action);
		switch (action)
		{
			case Symbol_Action.End:
				DeactiveAllScatter();
				break;
		}

	}

	public void PrizeScatterMulty()
	{
		// Every direct child is switched off before the chosen multiplier object is switched on.
		DeactiveAll();
		ScatterMultiplier[CalcScatterMulty()].SetActive(true);
	}

	int WildMulty()
	{
		// WildMultiplier values 2 to 5 map to indices 101 to 104; any other value gives 100.
		int mul = 100;
		switch (Singleton<GoldenDragonFreespinManager>.instance.WildMultiplier)
		{
			case 2:
				mul = 101;
				break;
			case 3:
				mul = 102;
				break;
			case 4:
				mul = 103;
				break;
			case 5:
				mul = 104;
				break;
		}

		return mul;
	}

	public void WildToBonus()
	{
		ChangeSymbolIndex(WildMulty(), false);
		ChangeSymbolAction(Symbol_Action.Unuse);
	}

}
