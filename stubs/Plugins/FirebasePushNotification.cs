// Stand-in for Plugin.FirebasePushNotification: topic list and the opened-notification event, raised by the host through RaiseNotificationOpened.
using System;
using System.Collections.Generic;
using System.Linq;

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
        string[] SubscribedTopics { get; }
        void Subscribe(string topic);
        void Unsubscribe(string topic);
        void UnsubscribeAll();
        void RaiseNotificationOpened(IDictionary<string, object> data);
        void ClearHandlers();
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new HostPush();

        class HostPush : IFirebasePushNotification
        {
            readonly List<string> _topics = new List<string>();
            public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
            public string[] SubscribedTopics { get { lock (_topics) return _topics.ToArray(); } }
            public void Subscribe(string topic) { lock (_topics) if (!_topics.Contains(topic)) _topics.Add(topic); }
            public void Unsubscribe(string topic) { lock (_topics) _topics.Remove(topic); }
            public void UnsubscribeAll() { lock (_topics) _topics.Clear(); }
            public void RaiseNotificationOpened(IDictionary<string, object> data) =>
                OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
            public void ClearHandlers() => OnNotificationOpened = null;
        }
    }
}
