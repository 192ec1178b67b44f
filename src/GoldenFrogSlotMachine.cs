using System.Collections;
using UnityEngine;

/// <summary>
/// The reels of this theme. Before the reels stop, reels the spin gave wilds (action or stack) show
/// their effect, and from half-way through it those reels may roll wilds in.
/// </summary>
public class GoldenFrogSlotMachine : BaseSlotMachine
{
    protected override IEnumerator ReelStart()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            ((GoldenFrogReels)reels[i]).CanShowStackReel = false;
        }
        yield return base.ReelStart();
    }

    protected override IEnumerator ReelEnd()
    {
        if (Singleton<GoldenFrogStackReelManager>.a.ExistWild())
        {
            float effectTime = Singleton<GoldenFrogStackReelManager>.a.StackreelShowTimer;
            Singleton<GoldenFrogStackReelManager>.a.ShowStackReel();
            yield return new WaitForSeconds(effectTime / 2f);
            for (int i = 0; i < reels.Length; i++)
            {
                ((GoldenFrogReels)reels[i]).CanShowStackReel = true;
            }
            yield return new WaitForSeconds(effectTime / 2f);
        }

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
        }
    }
}
