// Stand-in for Plugin.AzurePushNotification: notification categories and events, without the push service.
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.AzurePushNotification.Abstractions;

namespace Plugin.AzurePushNotification
{
    /// <summary>
    /// Keeps the notification categories, and raises the notification
    /// events when a host delivers or opens a notification. There is no push service behind it.
    /// </summary>
    public partial class AzurePushNotificationManager
    {
        static readonly object _categoriesGate = new object();
        static NotificationUserCategory[] _userNotificationCategories = new NotificationUserCategory[0];

        /// <summary>
        /// The activity that a tapped notification opens.
        /// </summary>
        public static Type NotificationActivityType { get; set; }

        /// <summary>
        /// The categories registered last, by which notifications pick their actions.
        /// </summary>
        public static NotificationUserCategory[] UserNotificationCategories
        {
            get
            {
                lock (_categoriesGate)
                {
                    return _userNotificationCategories.ToArray();
                }
            }
        }

        /// <summary>
        /// Replaces the registered notification categories.
        /// </summary>
        public static void RegisterUserNotificationCategories(NotificationUserCategory[] userCategories)
        {
            lock (_categoriesGate)
            {
                _userNotificationCategories = (userCategories ?? new NotificationUserCategory[0])
                    .Where(category => category != null)
                    .ToArray();
            }
        }

        /// <summary>
        /// Raised when a notification arrives.
        /// </summary>
        public event AzurePushNotificationDataEventHandler OnNotificationReceived;

        /// <summary>
        /// Raised when the user opens a notification or picks one of its actions.
        /// </summary>
        public event AzurePushNotificationResponseEventHandler OnNotificationOpened;

        /// <summary>
        /// Delivers a notification with the payload, as the push service would: raises
        /// OnNotificationReceived with the same dictionary.
        /// </summary>
        public void DeliverNotification(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new AzurePushNotificationDataEventArgs(data ?? new Dictionary<string, object>()));
        }

        /// <summary>
        /// Opens a notification with the payload, as the user would by tapping it or one of its
        /// actions: raises OnNotificationOpened.
        /// </summary>
        public void OpenNotification(IDictionary<string, object> data, string actionId = "")
        {
            OnNotificationOpened?.Invoke(this, new AzurePushNotificationResponseEventArgs(data ?? new Dictionary<string, object>(), actionId));
        }
    }
}
