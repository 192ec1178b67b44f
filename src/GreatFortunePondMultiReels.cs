/*
 * Reel for the multiplier strip: it fills its symbols from a repeating value list and signals a
 * stop through a flag on the multi slot.
 */
using System.Collections;
using UnityEngine;

public class GreatFortunePondMultiReels : BaseReel
{
    public void ReelInitDisplaySymbolsMulti(int[] values)
    {
        int j = 0;
        for (int i = 0; i < symbols.Length; i++)
        {
            // Values wrap around, so 7 symbols with 5 values get values 0 to 4 and then 0 to 1.
            if (j >= values.Length)
            {
                j = 0;
            }
            symbols[i].ChangeSymbolIndex(values[j], false);
            j++;
        }
    }

    public override IEnumerator RountineStop()
    {
        GreatFortunePondMultiSlot.a.ReelStopping = true;
        // Sets the flag as soon as the stop routine is requested and returns null instead of an
        // enumerator.
        return null;
    }
}
