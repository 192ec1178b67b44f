/*
 * Sets up the five-reel machine and runs its reel-stop and wild-multiplier sequences.
 * InitSlotMachine staggers reels and symbols in depth. ReelEnd stops the reels in order, adding
 * extra time on speed reels. PrizeJackpotTrigger and ActiveMultiple map grid rows to symbol slots,
 * with offsets of one and 3 - row respectively. MultipleActive plays each overlay cell in turn and
 * then sets the slot manager's ChangedOverlay flag, which releases the slot manager's
 * ChangeOverlay wait.
 */
using UnityEngine;
using System.Collections;

public class GreatFortuneFirecrackerSlotMachine : BaseSlotMachine
{
    public int[] m_SymbolOriginalIndex = new int[5];

    /// <summary>
    /// Fixed starting symbols for each reel. ReelInitDisplaySymbols uses this table instead of the
    /// values passed to it.
    /// </summary>
    public int[][] initSymbolIndexesGFF = new int[][] {
        new int[]{ 11, 200, 14, },
        new int[]{ 1, 4, 5, },
        new int[]{ 100, 100, 100, },
        new int[]{ 2, 3, 6, },
        new int[]{ 12, 200, 13, },
    };

	public override void ReelInitDisplaySymbols(int[][] values)
    {
        // The loop is bounded by reels.Length while the table has five rows, so the reel count
        // must not exceed five.
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].ReelInitDisplaySymbols(initSymbolIndexesGFF[i]);
        }
    }

    public override void InitSlotMachine()
    {
        base.InitSlotMachine();
        // Each reel sits 0.5 lower in z than the previous one (1, 0.5, 0, -0.5, -1 for five
        // reels), and symbols inside each reel are staggered the same way.
        float z = 1f;
        for(int i = 0; i < reels.Length; i++)
        {
            reels[i].transform.Translate(new Vector3(0f, 0f, z));
			z = z - 0.5f;
            float z2 = 1f;
            for (int j = 0; j < reels[i].symbols.Length; j++)
            {
                reels[i].symbols[j].transform.Translate(new Vector3(0f, 0f, z2));
                z2 = z2 - 0.5f;
            }
			reels[i].SetSpeedReelFree();
            // Captured after the z translation, so originalPos includes the depth offset.
            reels[i].originalPos = reels[i].transform.localPosition;
            reels[i].ReelDirection = ReelDirection.Down;
        }
    }

    protected override IEnumerator ReelEnd()
    {
        for (int i = 0; i < reels.Length; i++)
        {
			// A speed reel waits reelStopTimeTerm, shows its speed background, then waits
			// addStopTime. Other reels after the first wait reelStopTimeTerm, and bSpinSkip can
			// end that wait early.
			if (BaseSlotManager.Get.SpinResult.SpeedReel[i] != 0)
			{
				yield return new WaitForSeconds(reelStopTimeTerm);
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime);
            }
			else  if (i != 0)
            {
                yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => !bSpinSkip);
            }
			
            // Polls each frame until ReelStop accepts the target index; MySpecialNumber runs only
            // once the reel has stopped.
            while (!reels[i].ReelStop(targetIndexs[i]))
            {
                yield return null;
            }
            reels[i].MySpecialNumber();
        }
    }

    public Vector3 PrizeJackpotTrigger(int col, int row)
    {
        // Grid row r is read from symbol slot r + 1, because slot 0 is not part of the grid.
        if (reels[col].symbols[row+1].GetCurrentIndex() == 15)
        {
            ((GreatFortuneFirecrackerSymbol)reels[col].symbols[row + 1]).FireTrigger();
        }
        return ((GreatFortuneFirecrackerSymbol)reels[col].symbols[row + 1]).MyPos();
    }

    public void ActiveMultiple(int[,] overlay) //row, col
	{
		Singleton<BasePrizeManager>.Get.WallSwitch(true);

		// Overlay row r maps to symbol slot 3 - r, so row 0 goes to slot 3 and row 3 to slot 0.
		for (int row = overlay.GetLength(0) - 1; row >= 0; row--)
		{
			for (int col = 0; col < overlay.GetLength(1); col++)
			{
				if (overlay[row, col] > 0)
				{
					((GreatFortuneFirecrackerSymbol)reels[col].symbols[3 - row]).ActiveMulti(overlay[row, col]);
				}
			}
		}

		StartCoroutine(MultipleActive(overlay));
	}

	IEnumerator MultipleActive(int[,] overlay)
	{
        // Walks reel by reel from the last row to the first. Each positive cell plays the wild
        // sound and prize action, then waits 1.5 seconds, so three wild cells take 4.5 seconds
        // before ChangedOverlay is set.
        for (int col = 0; col < overlay.GetLength(1); col++)
		{
			for (int row = overlay.GetLength(0) - 1; row >= 0; row--)
			{
				if (overlay[row, col] > 0)
				{
                    GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.Get).SOUND_BONUS_WILD);
					reels[col].symbols[3 - row].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
					yield return new WaitForSeconds(1.5f);
				}
			}
		}

		((GreatFortuneFirecrackerSlotManager)BaseSlotManager.Get).ChangedOverlay = true;
	}
}
