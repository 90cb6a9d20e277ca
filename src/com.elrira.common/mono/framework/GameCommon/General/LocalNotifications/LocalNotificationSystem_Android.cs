/*
 * Android backend that forwards scheduling and cancelling to static methods of a Java notification
 * class through AndroidJavaClass. Delays arrive in seconds, are truncated to whole seconds and are
 * sent in milliseconds. Cancelling loops over every channel the base class recorded, including
 * those no longer in the manager's list.
 */
using UnityEngine;

public class LocalNotificationSystem_Android : LocalNotificationSystem
{
    private static string fullClassName = "com.galtano.local.notification.MainActivity";
    private static string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";
    private static string smallIconName = "notify_icon_small";
    private static string bigIconName = "notify_icon";

    public override void Init()
    {
        base.Init();
    }

    public override void ScheduleLocalNotification(int channel, double time, string title, string message, bool isRepeating, ELocalNotificationRepeatInterval repeatingInterval, bool hasSound)
    {
        base.ScheduleLocalNotification(channel, time, title, message, isRepeating, repeatingInterval, hasSound);

        // Non-repeating entries use the inexact alarm mode; repeating ones also pass the interval
        // in seconds from LocalNotificationManager.
        if (!isRepeating)
        {
            // The cast drops fractions, so 2600.7 becomes 2600 seconds, sent as 2600000 ms.
            SendNotification(channel, (long)time, title, message, Color.white, hasSound, true, true, smallIconName, bigIconName, NotificationExecuteMode.Inexact);
        }
        else
        {
            SendRepeatingNotification(channel, (long)time, (long)LocalNotificationManager.Instance.GetTimeFromRepeatingInterval(repeatingInterval), title, message, Color.white, hasSound, true, true, smallIconName, bigIconName);
        }
    }

    public override void CancelAllScheduledNotifications()
    {
        base.CancelAllScheduledNotifications();

        // Uses every channel ever scheduled through this backend.
        foreach (int channel in notificationIds)
        {
            CancelNotification(channel);
        }
    }

    /// <summary>
    /// The integer value of this enum is what reaches the Java call.
    /// </summary>
    public enum NotificationExecuteMode
    {
        Inexact = 0,
        Exact = 1,
        ExactAndAllowWhileIdle = 2
    }

    private void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string smallIcon, string bigIcon, NotificationExecuteMode executeMode)
    {
        AndroidJavaClass notificationClass = new AndroidJavaClass(fullClassName);

        if (notificationClass != null)
        {
            // Colour is packed as 0xRRGGBB, so white gives 255*65536 + 255*256 + 255 = 16777215;
            // booleans are sent as 1 or 0.
            notificationClass.CallStatic("SetNotification", id, delay * 1000, title, message, message, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0,
                bigIcon, smallIcon, bgColor.r * 65536 + bgColor.g * 256 + bgColor.b, (int)executeMode, mainActivityClassName);
        }
    }

    private void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string smallIcon, string bigIcon)
    {
        AndroidJavaClass notificationClass = new AndroidJavaClass(fullClassName);

        if (notificationClass != null)
        {
            // Both the first delay and the repeat interval are converted from seconds to
            // milliseconds.
            notificationClass.CallStatic("SetRepeatingNotification", id, delay * 1000, title, message, message, timeout * 1000, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0,
                bigIcon, smallIcon, bgColor.r * 65536 + bgColor.g * 256 + bgColor.b, mainActivityClassName);
        }
    }

    private void CancelNotification(int id)
    {
        AndroidJavaClass notificationClass = new AndroidJavaClass(fullClassName);

        if (notificationClass != null)
        {
            notificationClass.CallStatic("CancelNotification", id);
        }
    }
}
