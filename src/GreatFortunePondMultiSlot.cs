/*
 * Builds and runs the single multiplier reel. Awake makes colsNum copies of the template symbol,
 * stacks them downward HeightTerm apart, copies speed, curves and spacing into the reel, and then
 * initializes it. SaveMultiReelStrip stores the strips, and ChangeReelStrips picks the normal or
 * bonus set. For a spin, SetTargetIndex is called first. DOSpinStart then starts the reel, stops
 * it after reelStopTimeTerm, waits until the reel sets ReelStopping, and plays the symbols marked
 * in MultireelBitmap.
 */
using System.Collections;
using UnityEngine;

public class GreatFortunePondMultiSlot : Singleton<GreatFortunePondMultiSlot>
{
    public int[] initSymbolIndexesMultiReel = new int[]{
                                        300, 301, 302, 303, 300,
                                        };
    public int colsNum;
    public BaseSymbol symbolObject;
    public AnimationCurve startCurve;
    public AnimationCurve endCurve;
    public float loopSpeed;
    public float reelLoopTime;
    public float reelStopTimeTerm;

    [SerializeField]
    private float HeightTerm = 2.08f;
    public int[] multiReelStrips;
    public int[] multiReelBonusStrips;
    int targetIndex;
    public BaseReel reels;
    /// <summary>
    /// Passed to PlaySymbols once the reel has stopped.
    /// </summary>
    public int[] MultireelBitmap = new int[3];
    public float PrizeTime;

    /// <summary>
    /// Cleared when a spin starts and set by the reel's stop routine; DOSpinStart waits on it.
    /// </summary>
    public bool ReelStopping;
    protected override void Awake()
    {
        base.Awake();
        reels.symbols = new BaseSymbol[colsNum];

        for (int j = 0; j < colsNum; j++)
        {
            reels.symbols[j] = Instantiate(symbolObject);
            reels.symbols[j].transform.parent = reels.transform;
            // The first symbol sits at HeightTerm times colsNum / 2 (integer division), and each
            // next one is a step lower. For example, colsNum 5 with HeightTerm 2.08 gives y 4.16,
            // 2.08, 0, -2.08, -4.16.
            reels.symbols[j].transform.localPosition = new Vector3(0f, HeightTerm * (colsNum / 2) - j * HeightTerm, 0f);
            reels.symbols[j].gameObject.SetActive(true);
        }


        reels.reelIndex = 0;

        reels.originalPos = reels.transform.localPosition;
        reels.loopSpeed = loopSpeed;
        reels.heightInterval = HeightTerm;
        reels.startCurve = startCurve;
        reels.endCurve = endCurve;
        reels.SetSpeedReelFree();

        reels.InitReel();
        reels.ReelDirection = BaseSlotMachine.ReelDirection.Down;

    }

    public void SaveMultiReelStrip(int[] normal, int[] bonus)
    {
        multiReelStrips = normal;
        multiReelBonusStrips = bonus;

        // Saving always selects the normal strips.
        ChangeReelStrips(true);
    }

    public void ChangeReelStrips(bool normal)
    {
        if (normal)
            reels.reelStips = multiReelStrips;
        else
            reels.reelStips = multiReelBonusStrips;
    }


    public void ReelInitDisplaySymbolsBonus()
    {
        ((GreatFortunePondMultiReels)reels).ReelInitDisplaySymbolsMulti(initSymbolIndexesMultiReel);

    }
    public void SetTargetIndex(int target)
    {
        targetIndex = target;
    }
    public void SpinStart()
    {
        StartCoroutine(DOSpinStart());
    }

    IEnumerator DOSpinStart()
    {
        ReelStopping = false;
        // The speed reel sound is the multi reel sound while spinning and changes to the regular
        // speed reel sound before ReelStop.
        reels.speedReelSound = ((GreatFortunePondSlotManager)BaseSlotManager.a).SOUND_MULTI_REEL;
        reels.ReelStart();
        reels.ShowSpeedReelBG();
        yield return new WaitForSeconds(reelStopTimeTerm);
        reels.HideSpeedReelBG();
        reels.speedReelSound = ((GreatFortunePondSlotManager)BaseSlotManager.a).SOUND_SPEED_REEL;
        // Uses whatever SetTargetIndex last stored, which is 0 if it was never called.
        reels.ReelStop(targetIndex);
        yield return new WaitUntil(() => ReelStopping);
        PrizeMulti();
    }

    public void PrizeMulti()
    {
        GameManager.SoundPlay(((GreatFortunePondSlotManager)BaseSlotManager.a).SOUND_FISH, false);
        reels.PlaySymbols(MultireelBitmap);
    }

    public void StopPrizeMulti()
    {
        reels.StopSymbols();
    }
}
