/*
 * Reel-stop sequencing for this machine. In the DIRECT and RETURN extra modes the reels stop in a
 * fixed dramatic order, and RETURN then spins reel 3 upward again to a second stop position.
 * Normal spins stop the reels left to right and add extra time before each speed reel. Symbol play
 * and stop calls are routed through the expanding-wild bitmap, and at init each reel is given its
 * own depth offset.
 */
using UnityEngine;
using System.Collections;

public class MonkeyKingSlotMachine : BaseSlotMachine
{
    protected bool bIsExtra;
    [SerializeField] private GameObject m_ExtraEffect;
    [SerializeField] private float m_ExtraEffectTimer = 0.0f;

    private const string SOUND_SPEEDREEL = "003_SFX_Reel_spin_2";//기존 릴사운드
    private const string SOUND_EXTRA_SPEEDREEL = "003_SFX_Reel_spin_3";//익스트라 릴사운드

    IEnumerator ExtraEffectOn()
    {
        m_ExtraEffect.SetActive(true);
        GameManager.SoundPlay(SOUND_EXTRA_SPEEDREEL);
        yield return new WaitForSeconds(m_ExtraEffectTimer);
        m_ExtraEffect.SetActive(false);
    }

    protected override IEnumerator ReelEnd()
    {
        // The game mode read here was set from the spin response in
        // MonkeyKingSlotManager.OnSpinRequestCallback.
        bIsExtra = MKGameMode.instance.gameMode == MKGameMode.EXTRA_BONUS_MODE.DIRECT || MKGameMode.instance.gameMode == MKGameMode.EXTRA_BONUS_MODE.RETURN;

        if (bIsExtra)
        {
            ((MonkeyKingSlotManager)BaseSlotManager.instance).ExtraCantSkip();
            SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
            StartCoroutine(ExtraEffectOn());
            // The switch skips indices 0 and 4, so only reels 1, 2 and 3 show the speed
            // background.
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                        continue;
                    case 4:
                        continue;
                }
                reels[i].ShowSpeedReelBG();
            }

            GameManager.SoundPlay(SOUND_SPEEDREEL);
            // The first stop waits addStopTime minus reelStopTimeTerm. For example, addStopTime 2
            // and a term of 0.3 give 1.7 seconds.
            yield return new WaitForSeconds(addStopTime - reelStopTimeTerm);

            for (int i = 0; i < 5; i++)
            {
                // Reel 3 gets an extra addStopTime wait and another spin sound before it stops.
                if (i == 3)
                {
                    GameManager.SoundPlay(SOUND_SPEEDREEL);
                    yield return new WaitForSeconds(addStopTime);
                }
                reels[i].ReelStop(targetIndexs[i]);
                yield return new WaitForSeconds(bSpinSkip == true ? 0.0f : reelStopTimeTerm);
            }

            if (MKGameMode.instance.gameMode == MKGameMode.EXTRA_BONUS_MODE.RETURN)
            {
                yield return new WaitForSeconds(0.5f);
                // The direction is turned Up only for this back-spin and set back to Down
                // afterwards, so the next spin moves normally.
                reels[3].ReelDirection = ReelDirection.Up;
                reels[3].ShowSpeedReelBG();
                reels[3].ReelStart();
                GameManager.SoundPlay(SOUND_SPEEDREEL);
                yield return new WaitForSeconds(addStopTime);
                // The stop sound is emptied before the second stop. ScatterSoundCheck treats an
                // empty name like the wild stop sound and may replace it with the scatter sound.
                Singleton<BaseSlotMachine>.instance.reels[3].reelStopSound = null;
                reels[3].ReelStop(((MonkeyKingSlotManager)BaseSlotManager.instance).SpinResult.reel_stop2);
                yield return new WaitForSeconds(0.6f);
                reels[3].ReelDirection = ReelDirection.Down;
                ((MonkeyKingSlotManager)BaseSlotManager.instance).OnEndBackSpin();
            }
        }
        else
        {
            for (int i = 0; i < reels.Length; i++)
            {
                // A nonzero SpeedReel entry replaces the usual gap with a spin sound, the speed
                // background and an addStopTime wait. Reel 0 without a speed reel stops with no
                // wait at all.
                if (BaseSlotManager.instance.SpinResult.SpeedReel[i] != 0)
                {
                    GameManager.SoundPlay(SOUND_SPEEDREEL);

                    reels[i].ShowSpeedReelBG();
                    yield return new WaitForSeconds(addStopTime);
                }
                else if (i != 0)
                {
                    yield return new WaitForSeconds(bSpinSkip == true ? 0.0f : reelStopTimeTerm);
                }

                reels[i].ReelStop(targetIndexs[i]);
            }
        }
    }

    public override void PlaySymbols(int[][] targets)
    {
        for (int i = 0; i < reels.Length; ++i)
        {
            // A positive bitmap cell marks column i as holding an expanded wild. That column is
            // not played symbol by symbol: symbol 1 plays the expanded prize if the column's
            // targets add up to more than 0, for example {0,1,0} gives 1.
            if (0 < Singleton<MonkeyKingExpWildManager>.instance.WildExpBitmap[0, i])
            {
                int Prize = 0;
                for (int j = 0; j < targets[i].Length; j++)
                {
                    Prize += targets[i][j];
                }
                if (Prize > 0)
                {
                    ((MonkeyKingSymbols)reels[i].symbols[1]).PrizeExp(true);
                }
            }
            else
            {
                reels[i].PlaySymbols(targets[i]);
            }
        }
    }

    public override void StopSymbols()
    {
        for (int i = 0; i < reels.Length; ++i)
        {
            // When the bitmap is null, no reel gets StopSymbols at all.
            if (Singleton<MonkeyKingExpWildManager>.instance.WildExpBitmap != null)
            {
                if (0 < Singleton<MonkeyKingExpWildManager>.instance.WildExpBitmap[0, i])
                {
                    ((MonkeyKingSymbols)reels[i].symbols[1]).PrizeExp(false);
                }
                reels[i].StopSymbols();
            }
        }
    }
    public void ExpandWild(int Col)
    {
        int wildRow = FindWild(Col);
        // The row from FindWild is 0 to 2. The expansion runs on symbol slots 1 to 3, and only
        // slot 1 gets the true flag.
        if (wildRow >= 0 && wildRow < 3)
        {
            ((MonkeyKingSymbols)reels[Col].symbols[2]).DoExp(false, wildRow);
            ((MonkeyKingSymbols)reels[Col].symbols[3]).DoExp(false, wildRow);
            ((MonkeyKingSymbols)reels[Col].symbols[1]).DoExp(true, wildRow);
        }
    }
    int FindWild(int reel)
    {
        // Symbol slots 1 to 3 are checked for index 101, and i-1 maps them to rows 0 to 2. If no
        // wild is found the result is 0, the same as a wild in the top row.
        for (int i = 1; i < 4; i++)
        {
            if (reels[reel].symbols[i].GetCurrentIndex() == 101)//WILD
            {
                return i - 1;
            }
        }
        return 0;
    }

    public override void InitSlotMachine()
    {
        base.InitSlotMachine();
        // For five reels the z offsets are -0.2, -0.1, 0, 0.1 and 0.2. originalPos is recorded
        // after this shift, so it already includes the offset.
        float z = -0.2f;
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].transform.Translate(new Vector3(0.0f, 0.0f, z));
            z += 0.1f;

            reels[i].SetSpeedReelFree();

            reels[i].originalPos = reels[i].transform.localPosition;
            reels[i].ReelDirection = ReelDirection.Down;
        }
    }
}
