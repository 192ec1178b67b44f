/*
 * Adds per-column symbol bets to the base slot machine. symbolbet holds one value from 0 to 5 for
 * each column and starts as 1, 0, 0, 0, 0. SetSymbolBet changes one column, passes the whole array
 * to the slot manager, then refreshes that popup column and regenerates the numbers on every reel
 * symbol. Bet changes are ignored during auto-spin and while the spin button is in a stop or
 * invisible state. When the popup is hidden, the first tap only reopens it. Setup reads a symbol
 * ratio table from the server data, and ReelEnd stops the reels from left to right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;

#pragma warning disable 414
public class FortuneCashSlotMachine : BaseSlotMachine {

	public override void InitSlotMachine()
	{
		base.InitSlotMachine();

		// Every call to InitSlotMachine resets the bets to a new array and hands that array to the
		// slot manager.
		symbolbet = new int[5] { 1, 0, 0, 0, 0 };
		((FortuneCashSlotManager)FortuneCashSlotManager.a).SetSlotbet(symbolbet);
	}

	public int[] symbolbet = new int[5] { 1, 0, 0, 0, 0 };



	public int[][] initSymbolIndexesFortuneCash = new int[][]
	{
		new int[3],new int[3],new int[3],new int[3],new int[3]
	};

	public void SetSymbolBet(int col, int change = 0)
	{
        if (BaseSlotUI.a.autoSpin)
            return;

        if (SpinButton.instance.CurrentSpinButtonState == SpinButtonState.STOP_DISABLED
            || SpinButton.instance.CurrentSpinButtonState == SpinButtonState.STOP_ENABLED
            || SpinButton.instance.CurrentSpinButtonState == SpinButtonState.INVISIBLE)
            return;

        BaseSlotManager.a.ResetInactivityWarning();

        if (!FortuneCashPopupManager.a.IsPopup())
        {
            FortuneCashPopupManager.a.Show();
            return;
        }

        if (col >= 0 && col <= 5)
        {
            // Values wrap within 0 to 5. A change of -1 on 0 gives 5, and +1 on 5 gives 0.
            symbolbet[col] += change;
            if (symbolbet[col] < 0)
                symbolbet[col] = 5;
            if (symbolbet[col] > 5)
                symbolbet[col] = 0;
        }

        ((FortuneCashSlotManager)FortuneCashSlotManager.a).SetSlotbet(symbolbet);
        FortuneCashPopupManager.a.UpdateSymbols(col);
        UpdateReelSymbols();
	}

	public void SetSymbolBet(int[] bet)
	{
		// This keeps the caller's array itself rather than a copy, so later changes made by the
		// column overload are visible through that array.
		symbolbet = bet;
	}

	private void UpdateReelSymbols()
	{
		for (int i = 0; i < rowNum; ++i)
		{
			for (int j = 0; j < colsNum; ++j)
			{
				// Each symbol goes back to its idle action before its number is regenerated for
				// the new bet.
				reels[i].symbols[j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
				((FortuneCashSymbol)reels[i].symbols[j]).SymbolNumberGen(null);
			}
		}
	}

	#region ic

	public Dictionary<int,Dictionary<int,int>> SymbolRatio = new Dictionary<int, Dictionary<int, int>>();

	protected override void AdditionalSetting(JToken jData)
	{
		JToken jSymbolRatio = jData["symbol_ratio"];
		// If "symbol_ratio" is missing, the indexer returns null and ToString throws. Json.NET
		// parses the object's string keys into the integer keys.
		SymbolRatio = JsonConvert.DeserializeObject<Dictionary<int, Dictionary<int, int>>>(jSymbolRatio.ToString());
	}
	
	#region ic

	private int InitKey(JToken jData)
	{
		// Throws FormatException if the token is not an integer.
		return int.Parse(jData.ToString());
	}

	private Dictionary<int, int> InitValue(JArray jData)
	{
		Dictionary<int, int> temp = new Dictionary<int, int>();
		for (int i = 0; i < jData.Count; i++)
		{
			// Each entry is a "key,value" string. For example, "3,20" maps 3 to 20. A repeated key
			// makes Add throw ArgumentException.
			string[] paytempstr = jData[i].ToString().Split(',');
			temp.Add(int.Parse(paytempstr[0]), int.Parse(paytempstr[1]));
		}
		return temp;
	}
	#endregion
	#endregion

	public override void ReelInitDisplaySymbols(int[][] values) {
		for (int i = 0; i < reels.Length; i++)
		{
			// The values argument is not used; each reel takes its own entry of
			// initSymbolIndexesFortuneCash, which holds three zeros unless something assigns it.
			reels[i].ReelInitDisplaySymbols(initSymbolIndexesFortuneCash[i]);
		}
	}
	protected override IEnumerator ReelEnd()
	{
		for (int i = 0; i < reels.Length; i++)
		{
			if (i != 0)
			{
				// The first reel stops right away. Each later reel first waits on reelStopTimeTerm
				// together with a check of bSpinSkip.
				yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => { return !bSpinSkip; });
			}
			// ReelStop is polled once per frame until it reports that the reel has settled on its
			// target index.
			while (!reels[i].ReelStop(targetIndexs[i]))
			{
				yield return null;
			}
		}
	}
}
