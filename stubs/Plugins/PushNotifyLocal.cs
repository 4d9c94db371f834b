// Stand-in for PushNotifyLocal.Plugin: prints local notifications and snackbars to standard output.
using System;
using System.Collections.Generic;
using PushNotifyLocal.Plugin.Abstractions;

namespace PushNotifyLocal.Plugin.Abstractions
{
    public enum NotificationAction { ActionTapped, Dismissed }

    public class NotificationResult
    {
        public NotificationAction Action { get; set; }
    }

    public class LocalNotificationResponseEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; }
    }

    public interface ILocalNotifications
    {
        event EventHandler<LocalNotificationResponseEventArgs> OnNotificationOpened;
        void PushNotify(string title, string body, IDictionary<string, object> data, bool playSound);
        void PushNotify(string title, string body, IDictionary<string, object> data, Action<NotificationResult> callback, bool playSound = false);
        void PushSnackbar(string title, string body, IDictionary<string, object> data, Action<NotificationResult> callback, bool playSound = false);
    }
}

namespace PushNotifyLocal.Plugin
{
    public static class CrossLocalNotifications
    {
        public static ILocalNotifications Current { get; } = new Printer();

        class Printer : ILocalNotifications
        {
            public event EventHandler<LocalNotificationResponseEventArgs> OnNotificationOpened;
            public void PushNotify(string title, string body, IDictionary<string, object> data, bool playSound) => PushNotify(title, body, data, null, playSound);
            public void PushNotify(string title, string body, IDictionary<string, object> data, Action<NotificationResult> callback, bool playSound = false) =>
                Console.WriteLine($"[notification] {title}: {body}");
            public void PushSnackbar(string title, string body, IDictionary<string, object> data, Action<NotificationResult> callback, bool playSound = false) =>
                Console.WriteLine($"[snackbar] {title}: {body}");
        }
    }
}
