/*
 * Turns the time between now (UTC) and a given DateTime into a short English "N units ago" string.
 * The millisecond constants form a ladder from second to year. The method tests them from largest
 * to smallest, takes the first unit the gap reaches, and divides by it with integer truncation,
 * adding an "s" when the count is not 1. A month counts as 31 days and a year as 365.
 */
using System;

public class DateUtil
{
    /// <summary>
    /// Public static and not readonly, so assigning one at run time changes later results; the
    /// larger units are derived from the smaller ones only once, when the type is initialized.
    /// </summary>
    public static long TIME_IN_MILLIS_A_SECOND = 1000;
    public static long TIME_IN_MILLIS_A_MINUTE = TIME_IN_MILLIS_A_SECOND * 60;
    public static long TIME_IN_MILLIS_A_HOUR = TIME_IN_MILLIS_A_MINUTE * 60;
    public static long TIME_IN_MILLIS_A_DAY = TIME_IN_MILLIS_A_HOUR * 24;
    public static long TIME_IN_MILLIS_A_WEEK = TIME_IN_MILLIS_A_DAY * 7;
    public static long TIME_IN_MILLIS_A_MONTH = TIME_IN_MILLIS_A_DAY * 31;
    public static long TIME_IN_MILLIS_A_YEAR = TIME_IN_MILLIS_A_DAY * 365;
    
    //시간 흐름에 따른 문자열 띄우기
    public static string convertElapsedTimeMillisToStr(DateTime dateTime)
    {
        // Subtracted from UtcNow without conversion, so the gap is meaningful only for UTC input;
        // a future date gives a negative gap and ends in "moments ago".
        var now = DateTime.UtcNow - dateTime;
        var elapsedTimeMillis = (long) now.TotalMilliseconds;

        int gap;
        string str = default(string);

        if (elapsedTimeMillis >= TIME_IN_MILLIS_A_YEAR)
        {
            // Integer division truncates: 700 days gives 700 / 365 = 1, so "1 year ago".
            gap = (int) (elapsedTimeMillis / TIME_IN_MILLIS_A_YEAR);
            if (gap == 1)
                str = gap + " year ago";
            else
                str = gap + " years ago";
        }
        else if (elapsedTimeMillis >= TIME_IN_MILLIS_A_MONTH)
        {
            // 40 days gives 40 / 31 = 1, "1 month ago"; 30 days misses this branch and gives 30 /
            // 7 = 4, "4 weeks ago".
            gap = (int) (elapsedTimeMillis / TIME_IN_MILLIS_A_MONTH);
            if (gap == 1)
                str = gap + " month ago";
            else
                str = gap + " months ago";
        }
        else if (elapsedTimeMillis >= TIME_IN_MILLIS_A_WEEK)
        {
            gap = (int) (elapsedTimeMillis / TIME_IN_MILLIS_A_WEEK);
            if (gap == 1)
                str = gap + " week ago";
            else
                str = gap + " weeks ago";
        }
        else if (elapsedTimeMillis >= TIME_IN_MILLIS_A_DAY)
        {
            gap = (int) (elapsedTimeMillis / TIME_IN_MILLIS_A_DAY);
            if (gap == 1)
                str = gap + " day ago";
            else
                str = gap + " days ago";
        }
        else if (elapsedTimeMillis >= TIME_IN_MILLIS_A_HOUR)
        {
            gap = (int) (elapsedTimeMillis / TIME_IN_MILLIS_A_HOUR);
            if (gap == 1)
                str = gap + " hour ago";
            else
                str = gap + " hours ago";
        }
        else if (elapsedTimeMillis >= TIME_IN_MILLIS_A_MINUTE)
        {
            gap = (int) (elapsedTimeMillis / TIME_IN_MILLIS_A_MINUTE);
            if (gap == 1)
                str = gap + " minute ago";
            else
                str = gap + " minutes ago";
        }
        else if (elapsedTimeMillis >= TIME_IN_MILLIS_A_SECOND)
        {
            gap = (int) (elapsedTimeMillis / TIME_IN_MILLIS_A_SECOND);
            if (gap == 1)
                str = gap + " second ago";
            else
                str = gap + " seconds ago";
        }
        else
        {
            // Covers any gap under one second, including zero and negative gaps.
            str = "moments ago";
        }

        return str;
    }
}
