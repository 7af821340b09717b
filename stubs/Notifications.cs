// Stand-in for the phone's local notification service, as Unity's iOS API reaches it
// (UnityEngine.iOS.NotificationServices): not rebuilt; nothing is shown. It records what the game schedules
// and prints each call as one line.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public class LocalNotification
    {
        public string alertTitle;
        public string alertBody;
        public DateTime fireDate;
        public int applicationIconBadgeNumber;
    }

    public static class NotificationServices
    {
        static readonly List<LocalNotification> Scheduled = new List<LocalNotification>();
        public static LocalNotification[] scheduledLocalNotifications => Scheduled.ToArray();

        public static void RegisterForNotifications(NotificationType notificationTypes) =>
            Debug.Log("Notifications: permission asked for " + notificationTypes);

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            Scheduled.Add(notification);
            Debug.Log("Notification scheduled for " + notification.fireDate.ToString("yyyy-MM-dd HH:mm:ss") + ": " + notification.alertTitle + " - " + notification.alertBody);
        }

        public static void CancelAllLocalNotifications() => Scheduled.Clear();

        /// <summary>A badge number of -1 clears the app icon's badge.</summary>
        public static void PresentLocalNotificationNow(LocalNotification notification) =>
            Debug.Log("Notifications: icon badge set to " + Math.Max(0, notification.applicationIconBadgeNumber));
    }
}
