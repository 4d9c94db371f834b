// Stand-in for Plugin.FirebasePushNotification: topic subscriptions are printed; the opened-notification event is raised by the host through RaiseNotificationOpened.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data) { Data = data; }
        public IDictionary<string, object> Data { get; }
    }

    public interface IFirebasePushNotification
    {
        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
        void Subscribe(string topic);
        void UnsubscribeAll();
        void RaiseNotificationOpened(IDictionary<string, object> data);
        void ClearHandlers();
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new HostPush();

        class HostPush : IFirebasePushNotification
        {
            public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
            /// <summary>
            /// Only prints; unlike the plugin, no Firebase topic is joined.
            /// </summary>
            public void Subscribe(string topic) => Console.WriteLine($"[push] subscribed to {topic}");
            public void UnsubscribeAll() => Console.WriteLine("[push] unsubscribed from every topic");
            public void RaiseNotificationOpened(IDictionary<string, object> data) =>
                OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
            public void ClearHandlers() => OnNotificationOpened = null;
        }
    }
}
