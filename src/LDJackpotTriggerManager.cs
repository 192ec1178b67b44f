/*
 * Holds a 15-slot trigger grid that is filled from outside and answers two questions about it:
 * which slot is the first one marked 1, and what each of five columns holds.
 */
using UnityEngine;

public class LDJackpotTriggerManager : MonoBehaviour
{
    public static LDJackpotTriggerManager instance;

    public const int MAX_JACKPOTTRIGGER_SYMBOLS = 15;
    public int[] jackpotTrigger = new int[MAX_JACKPOTTRIGGER_SYMBOLS];

    private void Awake()
    {
        instance = this;
    }
    public void Clear()
    {
        for (int i = 0; i < jackpotTrigger.Length; i++)
        {
            jackpotTrigger[i] = 0;

        }
    }

    public int isExist()
    {
        for (int i = 0; i < jackpotTrigger.Length; i++)
        {
            if (jackpotTrigger[i] == 1)
            {
                return i;
            }
        }
        return -1;
    }

    public int[] GetTriggerReelIndex()
    {
        int[] result = new int[5];

        int i = 0;
        // Slots are read row by row, with i = row*5 + column, and each column keeps the first
        // nonzero value from the top; e.g. if slots 2 and 12 hold 0 and slot 7 holds 1, column 2
        // gets 1.
        for (int j = 0; j < 3; j++)
        {
            for (int k = 0; k < 5; k++)
            {
                if (string.IsNullOrEmpty(result[k].ToString()) || result[k] == 0)
                {
                    result[k] = jackpotTrigger[i];
                }

                i++;
            }
        }
        return result;
    }
}
