/*
 * Static helpers for Unix-epoch timestamps, date-range checks, abbreviated counts, comma-joined
 * integer lists and days-in-month lookups. Each method reads the clock or its arguments afresh.
 * The shared state is timespace, the hour offset GetTimeToday subtracts, and CountValue, a scratch
 * string GetCountValue overwrites on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Security.Cryptography;
using UnityEngine;

public class Util
{
    /// <summary>
    /// UTC时间当前毫秒值
    /// </summary>
    /// <returns></returns>
    public static long GetTimeStampMilliseconds()
    {
        // Subtraction ignores Kind, so UtcNow minus this unspecified-kind value gives the time
        // elapsed since the Unix epoch in UTC.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
        long timeStamp = System.Convert.ToInt64(ts.TotalMilliseconds);
        return timeStamp;
    }

    /// <summary>
    /// UTC时间当前秒值
    /// </summary>
    /// <returns></returns>
    public static long GetTimeStampSecond()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
        // Convert.ToInt64 rounds to the nearest whole number rather than truncating, so 1.6 s
        // yields 2.
        long timeStamp = System.Convert.ToInt64(ts.TotalSeconds);
        return timeStamp;
    }

    /// <summary>
    /// 当天距离1970 00:00的秒数
    /// </summary>
    public static int timespace = 8;
    public static long GetTimeToday(bool bflag=true)
    {
        // Subtracts timespace hours from the epoch; with 8, a local date d days after the epoch
        // gives d*86400 - 28800 seconds, which is local midnight in Unix seconds for a UTC+8 zone.
        TimeSpan ts = DateTime.Today - new DateTime(1970, 1, 1, timespace, 0, 0);
        long timeStamp;
        if(bflag)
        {
            timeStamp = System.Convert.ToInt64(ts.TotalSeconds);
        }else
        {
            timeStamp = System.Convert.ToInt64(ts.TotalMilliseconds);
        }
        
        return timeStamp;
    }

    private static string CountValue = string.Empty;
    public static string GetCountValue(long count)
    {
        CountValue = count.ToString();
        // Integer division truncates: 1999 gives "1K" and 1500000 gives "1M"; counts below 1000,
        // including negatives, are returned as plain digits.
        if (count >= 1000 && count < 1000000)
        {
            CountValue = count / 1000 + "K";
        }
        else if (count >= 1000000 && count < 1000000000)
        {
            CountValue = count / 1000000 + "M";
        }
        else if (count >= 1000000000 && count < 1000000000000)
        {
            CountValue = count / 1000000000 + "B";
        }
        else if (count >= 1000000000000)
        {
            CountValue = count / 1000000000000 + "T";
        }
        return CountValue;
    }

    public static bool CheckTime(string start, string end)
    {
        // Convert.ToDateTime parses with the current culture and throws FormatException on
        // unreadable text; both bounds are inclusive.
        DateTime start1 = Convert.ToDateTime(start);
        DateTime end2 = Convert.ToDateTime(end);
        if (DateTime.Compare(end2, DateTime.Now) >= 0 && DateTime.Compare(start1, DateTime.Now) <= 0)
        {
            return true;
        }
        return false;
    }

    public static bool CheckTimeDay(string start, string end)
    {
        DateTime start1 = Convert.ToDateTime(start);
        DateTime end2 = Convert.ToDateTime(end);
        // Only the day of the month is compared: a start day of 25 and an end day of 5 give false
        // on day 28, whatever the months are.
        if (start1.Day <= DateTime.Now.Day && end2.Day >= DateTime.Now.Day)
        {
            return true;
        }
        else if (start1.Day == 31 && DateTime.Now.Day == 31)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 时间戳差值
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static long GetTimeValue(DateTime time,bool bflag=true)
    {
        // Positive when time lies ahead of now; time is treated as UTC because subtraction ignores
        // Kind.
        TimeSpan ts = time-DateTime.UtcNow ;
        long timeStamp;
        if (bflag)
        {
            timeStamp = System.Convert.ToInt64(ts.TotalSeconds);
        }else
        {
            timeStamp = System.Convert.ToInt64(ts.TotalMilliseconds);
        }
        return timeStamp;
    }

    public static DateTime ConvertLongToDateTime(long timeStamp)
    {
        // The epoch is shifted to local time, so the result is a local time.
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10^7 ticks, so 60 becomes 600000000
        // ticks, one minute; long.Parse throws OverflowException for very large stamps.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dateTimeStart.Add(toNow);
    }

    //时间转Long
    public static long ConvertDateTimeToLong(DateTime time)
    {
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // The cast truncates toward zero, so 59.9 s gives 59.
        return (long)(time - startTime).TotalSeconds;
    }

    /// <summary>
    /// 当前时间
    /// </summary>
    /// <returns></returns>
    public static string GetTimeNow()
    {
        // The short time format follows the current culture.
        string currentTime = System.DateTime.Now.ToShortTimeString();
        return currentTime.ToString();
    }

    public static string implode(string glue, List<int> data)
    {
        if (data == null || data.Count == 0)
        {
            return string.Empty;
        }
        int count = data.Count;
        string str = string.Empty;
        for (int i = 0; i < count; i++)
        {
            str = str + data[i] + glue;
        }
        // Drops the trailing glue: [1,2,3] with "," builds "1,2,3," and returns "1,2,3"; a null
        // glue adds nothing and removes nothing.
        return str.Substring(0, str.Length - (glue == null ? 0 : glue.Length));
    }

    public static List<int> explode(string content)
    {
        List<int> ids = new List<int>();
        if (content == null || content == string.Empty)
        {
            return ids;
        }
        // int.Parse throws FormatException on an empty piece, as in "1,,2", but accepts spaces
        // around a number.
        string[] data = content.Split(',');
        for (int i = 0; i < data.Length; i++)
        {
            ids.Add(int.Parse(data[i]));
        }
        return ids;
    }

    /// <summary>
    /// Sunday is 0 and Saturday is 6, following DayOfWeek.
    /// </summary>
    public static int GetWeek()
    {
        //DayOfWeek
        return (int)DateTime.Now.DayOfWeek;
    }

    public static int GetHour()
    {
        return DateTime.Now.Hour;
    }
    /// <summary>
    /// =根据 年 月获取天数
    /// </summary>
    public static int GetDay1()
    {
        //第一种
        DateTime nowTime = DateTime.Now;
        int days = DateTime.DaysInMonth(nowTime.Year, nowTime.Month);
        return days;
    }

    /// <summary>
    /// 当前月一共的天数
    /// </summary>
    /// <returns></returns>
    public static int GetDay2()
    {
        //第二种
        DateTime today = System.DateTime.Today;    
        // On day 15 of a 30-day month: back 14 days to day 1, forward one month, back one day,
        // giving the last day, 30.
        int monthdays = today.AddDays(1 - today.Day).AddMonths(1).AddDays(-1).Day;
        return monthdays;
    }

    /// <summary>
    /// 当前月一共的天数
    /// </summary>
    /// <returns></returns>
    public static int GetDay3()
    {
        //第三种
        int monthdays2 = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
        // The count comes from the current UI culture's calendar, so it can differ from GetDay1
        // under a non-Gregorian calendar.
        return monthdays2;
    }

}
