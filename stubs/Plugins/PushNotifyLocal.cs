// Stand-in for PushNotifyLocal.Plugin: prints local notifications and snackbars and keeps them for the phone to show until tapped.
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
        // What the phone shows until the user taps it (the text, and the tap as the plug-in reports it).
        public static readonly List<(string Text, Action Tap)> Shown = new List<(string, Action)>();

        class Printer : ILocalNotifications
        {
            public event EventHandler<LocalNotificationResponseEventArgs> OnNotificationOpened;
            public void PushNotify(string title, string body, IDictionary<string, object> data, bool playSound) => PushNotify(title, body, data, null, playSound);
            public void PushNotify(string title, string body, IDictionary<string, object> data, Action<NotificationResult> callback, bool playSound = false) =>
                Show("notification", title, body, () => { callback?.Invoke(Tapped); OnNotificationOpened?.Invoke(this, new LocalNotificationResponseEventArgs { Data = data }); });
            public void PushSnackbar(string title, string body, IDictionary<string, object> data, Action<NotificationResult> callback, bool playSound = false) =>
                Show("snackbar", title, body, () => callback?.Invoke(Tapped));
            static NotificationResult Tapped => new NotificationResult { Action = NotificationAction.ActionTapped };
            static void Show(string kind, string title, string body, Action tap)
            {
                Console.WriteLine($"[{kind}] {title}: {body}");
                Shown.Add(($"{kind}: {title}: {body}", tap));
            }
        }
    }
}
