/*
 * Adds pay line drawing to the base prize manager. The payline bitmap is passed on to the pay line
 * manager, and each prize draws its line when the prize symbols play. Stopping removes the lines
 * and the multiplier reel's symbol effects.
 */
using UnityEngine;


public class GreatFortunePondPrizeManager : BasePrizeManager
{
    public override void SetBitmap(int[][][] paylines)
    {
        base.SetBitmap(paylines);
        GreatFortunePondPayLineManager.a.InitLines(paylines);
    }

    public override void PlayPrizeSymbol()
    {
        base.PlayPrizeSymbol();
        for (int i = 0; i < prizeList.Count; ++i)
        {
            GreatFortunePondPayLineManager.a.DrawPayLine(prizeList[i].line);
        }


    }

    public override void StopPrizeSymbol()
    {
        base.StopPrizeSymbol();

        // The first StopShowPayline call already removes every line, so later passes find empty
        // lists.
        for (int i = 0; i < prizeList.Count; ++i)
        {
            GreatFortunePondPayLineManager.a.StopShowPayline(prizeList[i].line);
        }
        GreatFortunePondMultiSlot.a.StopPrizeMulti();

    }

}
