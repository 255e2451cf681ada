using LocalNotifications;

/// <summary>
/// Thin wrapper over the platform's local notification plugin, used by NotificationSender.
/// </summary>
public class LocalNotificationManager
{
    public void Init()
    {
        LocalNotificationPlugin.Initialize();
    }

    public void CancelAllNotifications()
    {
        LocalNotificationPlugin.CancelAll();
    }

    /// <summary>
    /// Shows one notification with the given caption and text after delaySeconds.
    /// </summary>
    public void SendOneShotNotification(int delaySeconds, string caption, string text)
    {
        LocalNotificationPlugin.ScheduleOneShot(delaySeconds, caption, text);
    }
}
