/*
 * Customizes reel behavior around three symbol indexes and the jackpot trigger bitmap. Symbol
 * index 15 is treated as the unuse symbol, whose action fires when it lands, and index 200 as the
 * notable symbol. Stop sounds switch to the scatter sound or the trigger sound. After the reel
 * stops, MySpecialNumber reads this reel's column of the trigger bitmap, and ChangeSpecialSymbols
 * compares its count against that result to mark symbol slot 0 for triggering.
 */
using UnityEngine;

public class GreatFortuneFirecrackerReel : BaseReel
{
    public override bool isUnuseSymbol(BaseSymbol symbol)
    {
		if (symbol.GetCurrentIndex() == 15)
		{
			return true;	
		}

		return false;
    }

	public override void PlayUnuseSymbol()
	{
		// Checks only symbol slots 1 through Length-2, skipping the first and the last slot.
		for (int row = 1; row < symbols.Length - 1; row++)
		{
			if (isUnuseSymbol(symbols[row]))
            {
                ((GreatFortuneFirecrackerSymbol)symbols[row]).TriggerAction();
            }
		}
	}

	public override bool isNotableSymbol(BaseSymbol symbol)
	{
		if (symbol.GetCurrentIndex() == 200)
		{
			return true;
		}

		return false;
	}

    protected override void ChangeSpecialSymbols(int count)
    {
        if (count == SpecialSymbol)
        {
            symbols[0].SetOnTrigger(currentReelStripIndex, reelIndex);
        }
    }

    public int GetCurrentSymbolIndex(int index)
    {
        // Offsets the requested index by symbols.Length - 1 before reading the reel strip.
        return getReelStrip(index + symbols.Length - 1);
    }

    public override void MySpecialNumber()
    {
        // A value of -1 means this reel's column has no trigger cell. When several rows are set,
        // the highest row wins: rows 0 and 2 set gives SpecialSymbol 3.
        SpecialSymbol = -1;
        for (int i = 0; i < 3; i++)
        {
            if (Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.TriggerBitmap[i, reelIndex] == 1)
            {
                SpecialSymbol = i + 1;
            }
        }
    }

	public override void ScatterSoundCheck(int scattercount)
	{
		if (reelIndex == scattercount)
		{
			if (string.IsNullOrEmpty(reelStopSound))
			{
				reelStopSound = BaseSlotManager.Get.SOUND_REELSTOP_SCATTER;
			}
			scattercount = scattercount + 2;
		}
		base.ScatterSoundCheck(scattercount);
	}

    public override void ReelStopSoundCheck()
    {
        if (Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.isExist() > 0)
        {
            // A scatter stop sound that is already chosen is kept. Otherwise any positive trigger
            // cell in this reel's column switches the stop sound to SOUND_TRIGGER.
            if (reelStopSound != BaseSlotManager.Get.SOUND_REELSTOP_SCATTER)
            {
                for (int i = 0; i < Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.TriggerBitmap.GetLength(0); i++)
                {
                    if (Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.TriggerBitmap[i, reelIndex] > 0)
                    {
                        reelStopSound = ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.Get).SOUND_TRIGGER;
                    }
                }
            }
        }
    }
}
