using System;

// the device's real-time clock, in seconds since 1970-01-01 UTC
public static class TimeManager
{
    private static readonly DateTime s_pEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static long EpochTime
    {
        get { return (long)UtcTime; }
    }

    public static double UtcTime
    {
        get { return (DateTime.UtcNow - s_pEpoch).TotalSeconds; }
    }
}
