// Stands in for Assets.SimpleAndroidNotifications, the Android local notification plugin the game
// schedules its free-hint reminder with. Nothing is shown: scheduled notifications are kept and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public static class NotificationManager
    {
        public static readonly List<(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon icon)> Scheduled =
            new List<(TimeSpan, string, string, Color, NotificationIcon)>();

        public static void Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon icon)
        {
            Scheduled.Add((delay, title, message, smallIconColor, icon));
            Debug.Log("Notification in " + delay + ": " + title + " - " + message);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("Notifications cancelled");
        }
    }
}
