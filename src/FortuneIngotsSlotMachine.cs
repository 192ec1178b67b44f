/*
 * Sets the free-spin reel speed on every reel at init, and stops the reels left to right with this
 * game's timing.
 */
using System.Collections;
using UnityEngine;

public class FortuneIngotsSlotMachine : BaseSlotMachine
{
    public override void InitSlotMachine()
    {
        base.InitSlotMachine();

        for(int i = 0 ; i < reels.Length ; ++i)
        {
            reels[i].SetSpeedReelFree();
        }
    }

    protected override IEnumerator ReelEnd()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            // A flagged last reel shows its speed-reel background and waits addStopTime. Every
            // other reel after the first waits reelStopTimeTerm, cut short once bSpinSkip is set.
            // Reel 0 stops with no wait.
            if (i == reels.Length - 1 && BaseSlotManager.instance.SpinResult.SpeedReel[i] != 0)
            {
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime);
            }
            else if (i != 0)
            {
                yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => !bSpinSkip);
            }
            // Checks once per frame until ReelStop reports the reel has landed on its target.
            while (!reels[i].ReelStop(targetIndexs[i]))
                yield return null;
        }
    }
}
