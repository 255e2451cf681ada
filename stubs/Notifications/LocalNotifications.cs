// Stands in for the platform's local notification plugin: scheduled notifications are recorded in memory and a line is printed for each one scheduled or cancelled; nothing is shown.
using System;
using System.Collections.Generic;

namespace LocalNotifications
{
    /// <summary>Stub only: one scheduled notification as the plugin received it.</summary>
    public class ScheduledNotification
    {
        public int Id;
        public int DelaySeconds;
        public string Title;
        public string Message;
    }

    public static class LocalNotificationPlugin
    {
        /// <summary>Stub only: the notifications scheduled and not cancelled, in order.</summary>
        public static readonly List<ScheduledNotification> StubScheduled = new List<ScheduledNotification>();

        /// <summary>Stub only: true once Initialize has been called.</summary>
        public static bool StubInitialized;

        private static int _nextId = 1;

        public static void Initialize()
        {
            StubInitialized = true;
        }

        /// <summary>Schedules one notification delaySeconds from now and returns its id.</summary>
        public static int ScheduleOneShot(int delaySeconds, string title, string message)
        {
            var notification = new ScheduledNotification
            {
                Id = _nextId++,
                DelaySeconds = delaySeconds,
                Title = title,
                Message = message
            };
            StubScheduled.Add(notification);
            Console.Out.WriteLine("[Notification] #" + notification.Id + " in " + delaySeconds + " s: " + title + ": " + message);
            return notification.Id;
        }

        public static void CancelAll()
        {
            Console.Out.WriteLine("[Notification] all cancelled");
            StubScheduled.Clear();
        }
    }
}
