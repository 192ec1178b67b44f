/*
 * Sets up the main reels and stops them in order. After base setup, the reels and their symbols
 * are shifted along z in steps so they sit at staggered depths. Loaded data supplies the normal
 * and bonus strips for the multiplier reel. The opening display always uses the fixed table here
 * plus the multiplier reel's initial values. ReelEnd stops the reels one at a time and adds a
 * speed-reel pause wherever the spin result marks one.
 */
using System.Collections;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class GreatFortunePondSlotMachine : BaseSlotMachine
{
    [SerializeField]
    private float m_WidthDepth = 0.94f;
    [SerializeField]
    private float m_HeighDepth = 0.5f;

    public int[][] initSymbolIndexesGreatFortunePond = new int[][]{
                                                                    new int[]{  1, 13, 3,},
                                                                    new int[]{  11, 200, 11,},
                                                                    new int[]{  13, 6, 13,},
                                                                    new int[]{ 12, 200, 12,},
                                                                    new int[]{  2, 13, 4,},
                                                                    };

    public override void InitSlotMachine()
    {
        base.InitSlotMachine();

        // Reel z offsets start at 2 * m_WidthDepth and drop by m_WidthDepth per reel, so 0.94
        // gives 1.88, 0.94, 0, -0.94 and -1.88 for five reels. Symbols within a reel start at
        // m_HeighDepth and drop the same way.
        float newPos = 2 * m_WidthDepth;
        for (int i = 0; i < reels.Length; ++i)
        {
            reels[i].transform.Translate(new Vector3(0, 0, newPos));
            newPos -= m_WidthDepth;
            float heightPos = m_HeighDepth;
            for (int j = 0; j < reels[i].symbols.Length; ++j)
            {
                reels[i].symbols[j].transform.Translate(new Vector3(0, 0, heightPos));
                heightPos -= m_HeighDepth;
            }
            reels[i].SetSpeedReelFree();
            // Saved after the shift so the reel keeps its staggered position as its base.
            reels[i].originalPos = reels[i].transform.localPosition;
            reels[i].ReelDirection = ReelDirection.Down;
        }

    }
    protected override void AdditionalSetting(JToken jData)
    {
        GreatFortunePondMultiSlot.a.SaveMultiReelStrip(GetReelStrips(jData, "multi_reel"), GetReelStrips(jData, "multi_reel_bonus"));
    }

    int[] GetReelStrips(JToken jData, string key)
    {
        // If the key is missing, jData[key] is null and this call throws.
        int[] reelStrips = jData[key].ToObject<int[]>();
        return reelStrips;
    }

    public override void ReelInitDisplaySymbols(int[][] values)
    {
        // The values argument is not used; the fixed table above is shown instead.
        base.ReelInitDisplaySymbols(initSymbolIndexesGreatFortunePond);
        GreatFortunePondMultiSlot.a.ReelInitDisplaySymbolsBonus();

    }
    protected override IEnumerator ReelEnd()
    {
        for (int i = 0; i < reels.Length; i++)
        {
            // A reel flagged for speed reel waits reelStopTimeTerm, shows its background, and then
            // waits addStopTime more before it stops.
            if (BaseSlotManager.a.SpinResult.SpeedReel[i] != 0)
            {
                yield return new WaitForSeconds(reelStopTimeTerm);
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime);
            }
            else
            {
                // The first reel stops without a delay, while later ones wait reelStopTimeTerm
                // with bSpinSkip as the condition.
                if (i != 0)
                    yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => { return !bSpinSkip; });
            }
            // ReelStop is retried every frame until it returns true, so the next reel's delay only
            // begins once this one has accepted its stop.
            while (!reels[i].ReelStop(targetIndexs[i]))
            {
                yield return null;
            }
        }
    }

}
