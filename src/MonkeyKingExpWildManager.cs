/*
 * Holds a 3×5 grid of expanding-wild flags, fills it from a JSON array of rows and triggers wild
 * expansion per reel.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class MonkeyKingExpWildManager : Singleton<MonkeyKingExpWildManager>
{
    public int[,] WildExpBitmap = new int[3, 5];

    public void ResetWildMap()
    {
        for (int i = 0; i < WildExpBitmap.GetLength(0); i++)
        {
            for (int j = 0; j < WildExpBitmap.GetLength(1); j++)
            {
                WildExpBitmap[i, j] = 0;
            }
        }
    }
    public static int[,] JsonToBitmp(JArray jsonBitmap)
    {
        int[,] tempBitmap = new int[3, 5];

        for (int i = 0; i < jsonBitmap.Count; i++)
        {
            JArray tempArray = (JArray)jsonBitmap[i];

            for (int j = 0; j < tempArray.Count; j++)
            {
                // Rows or columns beyond 3×5 throw; missing ones stay 0.
                tempBitmap[i, j] = int.Parse(tempArray[j].ToString());
            }
        }
        return tempBitmap;

    }
    public int ExistWildExp()
    {
        // A row-major scan that returns the first 1 or 2 it finds, so a 1 ahead of a 2 yields 1.
        foreach(var n in WildExpBitmap)
        {
            if (n == 2)
                return 2;
            if (n == 1)
                return 1;
        }
        return 0;
    }

    public void ExpandWilds()
    {
        for (uint k = 0; k < 5; k++)
        {
            // Only the top row is checked for each column.
            if (WildExpBitmap[0, k] > 0)
            {
                ((MonkeyKingSlotMachine)BaseSlotMachine.Instance).ExpandWild((int)k);
            }
        }
    }
}
