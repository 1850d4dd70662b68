/*
 * Holds a date and time as plain integer fields so it can be serialized, and converts to and from
 * DateTime.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CustomDateTime
{
    public int year;
    public int month;
    public int day;
    public int hour;
    public int minute;
    public int second;

    /// <summary>
    /// Captures the current local time to the second; milliseconds are dropped.
    /// </summary>
    public CustomDateTime()
    {
        DateTime now = DateTime.Now;
        year = now.Year;
        month = now.Month;
        day = now.Day;
        hour = now.Hour;
        minute = now.Minute;
        second = now.Second;
    }

    public CustomDateTime(int _year, int _month, int _day, int _minute, int _second)
    {
        year = _year;
        month = _month;
        day = _day;
        minute = _minute;
        second = _second;
    }

    public CustomDateTime(DateTime a)
    {
        year = a.Year;
        month = a.Month;
        day = a.Day;
        hour = a.Hour;
        minute = a.Minute;
        second = a.Second;
    }

    /// <summary>
    /// new DateTime throws ArgumentOutOfRangeException if the stored fields don't form a valid
    /// date, such as month 0.
    /// </summary>
    public DateTime GetTime()
    {
        return new DateTime(year, month, day, hour, minute, second);
    }
}
