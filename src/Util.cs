using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

/// <summary>
/// Number formatting, clocks and small helpers shared by the UI and the data classes.
/// </summary>
public static class Util
{
    private static readonly string[] UNITS = { "", "K", "M", "B", "T", "Q" };

    /// <summary>
    /// Writes a number with group separators, 1234567 as "1,234,567". A number with more than
    /// maxLength digits is shortened by thousands with a unit, so 1234567890123 with 12 gives
    /// "1,234,567,890K"; a negative maxLength never shortens.
    /// </summary>
    public static string ToNumber(long number, int maxLength = 12)
    {
        int unit = 0;
        if (maxLength >= 0)
        {
            while (Math.Abs(number).ToString().Length > maxLength && unit < UNITS.Length - 1)
            {
                number /= 1000;
                unit++;
            }
        }
        return number.ToString("#,0") + UNITS[unit];
    }

    /// <summary>
    /// Milliseconds of a steady clock, for measuring spans.
    /// </summary>
    public static long Tick
    {
        get { return Environment.TickCount64; }
    }

    /// <summary>
    /// Milliseconds since 1970-01-01 UTC.
    /// </summary>
    public static long CurrentTimeMillis
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
    }

    /// <summary>
    /// Time left until a UTC moment given in ticks; negative once it has passed.
    /// </summary>
    public static TimeSpan GetRemaindTime(long endTicks)
    {
        return new TimeSpan(endTicks - DateTime.UtcNow.Ticks);
    }

    /// <summary>
    /// Calls action every second while the object lives; dispose the result to stop it sooner.
    /// </summary>
    public static IDisposable TimerSecond(GameObject gameObject, Action action)
    {
        return Observable.Timer(TimeSpan.FromSeconds(1)).Repeat().Subscribe(_ => action()).AddTo(gameObject);
    }

    public static string DictionaryToString<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
    {
        return JsonConvert.SerializeObject(dictionary);
    }

    /// <summary>
    /// Reads what DictionaryToString wrote; null when the text is not such a dictionary.
    /// </summary>
    public static Dictionary<string, string> StringToDictionary(string text)
    {
        try
        {
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
