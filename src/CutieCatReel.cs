/*
 * Cat-game reel that adds a slowing speed-reel stop and delays the stop sound of the fourth reel.
 * When the speed-reel background appears, SlowDown lowers loopSpeed to 20% over SlowDownTimer
 * seconds. GetNonSkipEndEaseValue then eases out the last distance and starts DelaySound, which
 * plays the saved stop sound 1.5 s later. ReelStopSoundCheck moves reel 3's stop sound into that
 * delayed slot, and the scatter and wild checks choose which sound is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutieCatReel : BaseReelNoneSkippable {

    private bool IsdelayReelStopSound = false;
    private string delayReelStopSound = string.Empty;

    public float SlowDownTimer = 5;

    private Coroutine slowDownRoutine;

    public override IEnumerator RountineStopping()
    {
        // Only reel 3 with a nonzero SpeedReel entry is not skipped; the method has no coroutine
        // body and returns null.
        IsSkipReelStop = (BaseSlotManager.a.SpinResult.SpeedReel[reelIndex] == 0 || reelIndex != 3);
        return null;
    }

    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        // Only index 200 counts as notable on this reel.
        if (symbol.GetCurrentIndex() == 200)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Fills symbols from index 1 and cycles through values: with 3 values and 5 symbols, symbols 1
    /// to 4 get v0, v1, v2, v0.
    /// </summary>
    public void ReelInitDisplaySymbolsBonus(int[] values)
    {
        int index = 0;
        for (int i = 1; i < symbols.Length; i++)
        {
            if (index >= values.Length) index = 0;
            symbols[i].ChangeSymbolIndex((int)values[index], false);
            index++;
        }
    }

    public override void ShowSpeedReelBG()
    {
        // Arms the one-time delayed stop sound for this stop.
        IsdelayReelStopSound = true;
        slowDownRoutine = StartCoroutine(SlowDown());
        base.ShowSpeedReelBG();
    }

    public override void HideSpeedReelBG()
    {
        if (slowDownRoutine != null)
        {
            StopCoroutine(slowDownRoutine);
            slowDownRoutine = null;
        }
        // Restores the machine's loop speed, since SlowDown may have lowered it.
        Singleton<BaseSlotMachine>.a.reels[reelIndex].loopSpeed = Singleton<BaseSlotMachine>.a.loopSpeed;
        base.HideSpeedReelBG();
    }

    IEnumerator SlowDown()
    {
        var timer = 0f;
        while(SlowDownTimer > timer)
        {
            // Example: with SlowDownTimer 5, at 2.5 s the speed is 1 − 0.5 × 0.8 = 0.6 of the
            // machine speed.
            loopSpeed = Singleton<BaseSlotMachine>.a.loopSpeed * (1-(timer/SlowDownTimer)*0.8f);

            timer += Time.deltaTime;
            yield return null;
        }

        loopSpeed = Singleton<BaseSlotMachine>.a.loopSpeed * 0.2f;
    }

    /// <summary>
    /// Yields one step per frame until the distance is covered; the last step is the remainder.
    /// Steps stay at full speed while more than NoneSkipReelSpeed × stopTime / 2 remains. After
    /// that stopTime shrinks each frame, so the steps fall toward 5% of full speed.
    /// </summary>
    protected override IEnumerable<float> GetNonSkipEndEaseValue(float distace)
    {
        float curP = 0.0f;
        var stopTime = 2f;

        for (; ; )
        {
            if (distace > NoneSkipReelSpeed * stopTime / 2)
            {

                curP = Time.deltaTime * NoneSkipReelSpeed;
            }
            else
            {
                if (IsdelayReelStopSound)
                {
                    // DelaySound clears the flag, so the delayed sound starts only once.
                    StartCoroutine(DelaySound());
                }

                stopTime -= Time.deltaTime;
                // The floor keeps each step above zero so the easing always finishes.
                if (stopTime < 0.1f) stopTime = 0.1f;
                curP = Time.deltaTime * NoneSkipReelSpeed * stopTime / 2;

            }
            if (distace >= curP)
            {
                yield return curP;
            }
            else
            {
                yield return distace;
                break;
            }

            distace -= curP;
        }
    }

    IEnumerator DelaySound()
    {
        IsdelayReelStopSound = false;

        yield return new WaitForSeconds(1.5f);

        Sound.Stop(speedReelSound);
        GameManager.SoundPlay(delayReelStopSound);
    }

    //Scatter
    public override void ScatterSoundCheck(int scattercount)
    {
        // Applies when every earlier reel had a scatter, e.g. reel 2 with a count of 1. A wild or
        // empty stop sound becomes the scatter sound, and the base check gets the raised count.
        if (this.reelIndex - 1 == scattercount)
        {
            if (reelStopSound == BaseSlotManager.a.SOUND_REELSTOP_WILD || string.IsNullOrEmpty(reelStopSound))
            {
                reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_SCATTER;
            }

            scattercount++;
        }
        base.ScatterSoundCheck(scattercount);
    }

    //Wild
    public override void WildSoundCheck(int symbolIndex)
    {
        // Sets the wild sound only in free spins, for index 100 and when no sound is set yet, so
        // it never replaces a scatter sound.
        if (BaseSlotManager.a.IsFreeSpinMode
            && symbolIndex == 100
            && string.IsNullOrEmpty(reelStopSound))
        {
            reelStopSound = BaseSlotManager.a.SOUND_REELSTOP_WILD;
        }

    }

    public override void ReelStopSoundCheck()
    {
        // The non-skipped reel (reel 3) hands its sound to DelaySound and clears it so it does not
        // play at the stop; other reels clear the delayed sound.
        if (!IsSkipReelStop)
        {
            if (this.reelIndex == 3)
            {
                this.delayReelStopSound = this.reelStopSound;
                this.reelStopSound = null;
            }
        }
        else
        {
            this.delayReelStopSound = null;
        }
    }
}
