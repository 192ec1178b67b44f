/*
 * Extension methods that return the index of the first int or long array element matching a
 * predicate, or -1 when none matches or the array is empty.
 */
using System;
using UnityEngine;

public static class MyExt
{
    public static int First(this int[] table, Func<int, bool> func)
    {
        for (int i = 0; i < table.Length; i++)
        {
            if (func(table[i]))
            {
                return i;
            }
        }

        return -1;
    }

    public static int First(this long[] table, Func<long, bool> func)
    {
        for (int i = 0; i < table.Length; i++)
        {
            if (func(table[i]))
            {
                return i;
            }
        }

        return -1;
    }
}
