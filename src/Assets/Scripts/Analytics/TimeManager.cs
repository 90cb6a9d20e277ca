using System;
using UnityEngine;

// the device's real-time clock, in seconds since 1970-01-01 UTC: the clock read once, plus the real time the app has run since
public static class TimeManager
{
    private static readonly DateTime s_pEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static readonly double s_fStartUtcTime = (DateTime.UtcNow - s_pEpoch).TotalSeconds - Time.realtimeSinceStartup;

    public static long EpochTime
    {
        get { return (long)UtcTime; }
    }

    public static double UtcTime
    {
        get { return s_fStartUtcTime + Time.realtimeSinceStartup; }
    }
}
