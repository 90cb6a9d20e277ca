/// <summary>
/// Repeat intervals for a local notification, from MINUTE (0) to WEEK (3).
/// </summary>
public enum ELocalNotificationRepeatInterval
{
    MINUTE,
    HOUR,
    DAY,
    WEEK,
}
