using System;
using System.Linq;


namespace Vector.BufferNavigator
{
  /// <summary>
  /// Some helper functions
  /// </summary>
  internal static class Helper
  {
    /// <summary>
    /// The function splits the given timestamp (in ns) and provides a split version (days, hours, minutes, seconds, mseconds
    /// </summary>
    /// <param name="timeNS">timestamp in ns</param>
    /// <param name="days">Number of days</param>
    /// <param name="hours">Number of hours</param>
    /// <param name="minutes">Number of minutes</param>
    /// <param name="seconds">Number of seconds</param>
    /// <param name="mseconds">Number of milliseconds</param>
    /// <param name="isNegative">True, if negative number</param>
    private static void TimeNS2H_M_S_MS(long timeNS, ref int days, ref int hours, ref int minutes, ref int seconds, ref int mseconds, ref bool isNegative)
    {
      // The sign is kept apart because every field below is computed from the absolute value.
      isNegative = timeNS < 0;
      // Double division and then truncation toward zero drop anything under one millisecond. For
      // example, -1,500,999,999 ns gives 1500 ms, and isNegative is true.
      long timeMS = (long)Math.Abs(timeNS / Math.Pow(10, 6));
      
      mseconds = (int)(timeMS % 1000);
      timeMS /= 1000;

      seconds = (int)(timeMS % 60);
      timeMS /= 60;

      minutes = (int)(timeMS % 60);
      timeMS /= 60;

      hours = (int)(timeMS % 24);
      timeMS /= 24;

      // Days are the remainder after the 24-hour split and are never wrapped. For example,
      // 93,784,005 ms splits into 1 day, 2 h, 3 min, 4 s and 5 ms.
      days = (int)timeMS;
    }

    /// <summary>
    /// Converts a timestamp in a more readable version, e.g.: 2:20:22:05.123
    /// </summary>
    /// <param name="timeNS">Timestamp in ns</param>
    /// <param name="withMSec">Should the return value contain milliseconds</param>
    internal static String TimeNS2_String(long timeNS, bool withMSec = false)
    {
      String readable = "";
      int days = 0;
      int hours = 0;
      int minutes = 0;
      int seconds = 0;
      int mseconds = 0;
      bool isNeg = false;

      TimeNS2H_M_S_MS(timeNS, ref days, ref hours, ref minutes, ref seconds, ref mseconds, ref isNeg);

      // The minus sign goes in front of the whole value, so -1:02:03:04.005 means the entire span
      // is negative.
      if (isNeg == true)
      {
        if (withMSec)
        {
          readable = String.Format(@"-{0}:{1:00}:{2:00}:{3:00}.{4:000}", days, hours, minutes, seconds, mseconds);
        }
        else
        {
          readable = String.Format(@"-{0}:{1:00}:{2:00}:{3:00}", days, hours, minutes, seconds);
        }
      }
      else
      {
        if (withMSec)
        {
          readable = String.Format(@"{0}:{1:00}:{2:00}:{3:00}.{4:000}", days, hours, minutes, seconds, mseconds);
        }
        else
        {
          readable = String.Format(@"{0}:{1:00}:{2:00}:{3:00}", days, hours, minutes, seconds);
        }
      }

      return readable;
    }

    /// <summary>
    /// Returns a value, which is within the given range
    /// </summary>
    /// <param name="min">Minimum</param>
    /// <param name="value">Given value</param>
    /// <param name="max">Maximum</param>
    internal static int MinMax(int min, int value, int max)
    {
      // When min is greater than max, the result is always max.
      value = Math.Max(min, value);
      return Math.Min(max, value);
    }

    /// <summary>
    /// Returns a value, which is within the given range
    /// </summary>
    /// <param name="min">Minimum</param>
    /// <param name="value">Given value</param>
    /// <param name="max">Maximum</param>
    internal static long MinMax(long min, long value, long max)
    {
      value = Math.Max(min, value);
      return Math.Min(max, value);
    }
  }
}
