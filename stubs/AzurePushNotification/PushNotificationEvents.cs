// Stand-in for Plugin.AzurePushNotification.Abstractions: the events of received and opened notifications.
using System;
using System.Collections.Generic;

namespace Plugin.AzurePushNotification.Abstractions
{
    /// <summary>
    /// A notification that arrived, with its payload.
    /// </summary>
    public class AzurePushNotificationDataEventArgs : EventArgs
    {
        public AzurePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    /// <summary>
    /// A notification that the user opened, with its payload and the id of the chosen action
    /// (empty when the notification itself was tapped).
    /// </summary>
    public class AzurePushNotificationResponseEventArgs : EventArgs
    {
        public AzurePushNotificationResponseEventArgs(IDictionary<string, object> data, string identifier)
        {
            Data = data;
            Identifier = identifier ?? string.Empty;
        }

        public string Identifier { get; }

        public IDictionary<string, object> Data { get; }
    }

    public delegate void AzurePushNotificationDataEventHandler(object source, AzurePushNotificationDataEventArgs e);

    public delegate void AzurePushNotificationResponseEventHandler(object source, AzurePushNotificationResponseEventArgs e);

    /// <summary>
    /// Handles the payload of a notification that arrived.
    /// </summary>
    public interface IPushNotificationHandler
    {
        void OnReceived(IDictionary<string, object> parameters);
    }
}
