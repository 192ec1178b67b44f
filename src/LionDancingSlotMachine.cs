using System.Collections;
using UnityEngine;

/// <summary>
/// The reels of this theme. A cell marked in the spin's trigger map fires its symbol toward the
/// red light when the jackpot step runs; the symbol hidden under the trigger is kept by strip
/// position in m_SymbolOriginalIndex and its reel in m_SymbolOriginalReelIndex.
/// </summary>
public class LionDancingSlotMachine : BaseSlotMachine
{
    public int m_SymbolOriginalIndex;
    public int m_SymbolOriginalReelIndex;

    /// <summary>
    /// The slot manager's spin time outside free spins, which spin with no minimum time.
    /// </summary>
    public float RealSpinDuration;

    public override void InitSlotMachine()
    {
        base.InitSlotMachine();
        RealSpinDuration = BaseSlotManager.a.spinDuration;
        for (int i = 0; i < reels.Length; i++)
        {
            for (int j = 0; j < reels[i].symbols.Length; j++)
            {
                ((LionDancingSymbols)reels[i].symbols[j]).SetColRow(i, j);
            }
        }
    }

    protected override IEnumerator ReelEnd()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            if (BaseSlotManager.a.SpinResult.SpeedReel[i] != 0)
            {
                yield return new WaitForSeconds(reelStopTimeTerm);
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime);
            }
            else if (i != 0)
            {
                yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => !bSpinSkip);
            }
            while (!reels[i].ReelStop(targetIndexs[i]))
            {
                yield return null;
            }
            // Read once the stop is asked for and before the stop ease, which places the trigger.
            reels[i].MySpecialNumber();
        }
    }

    /// <summary>
    /// Fires every trigger cell of the spin. The trigger slots hold 3 rows of 5 reels, rows from
    /// the bottom of the window: row 0 is symbols[3], row 2 is symbols[1].
    /// </summary>
    public void StartTrigger()
    {
        int[] trigger = LDJackpotTriggerManager.instance.jackpotTrigger;
        for (int row = 0; row < 3; row++)
        {
            for (int col = 0; col < reels.Length; col++)
            {
                if (trigger[row * reels.Length + col] == 1)
                {
                    ((LionDancingSymbols)reels[col].symbols[3 - row]).JackpotTriggerOn();
                }
            }
        }
    }
}
