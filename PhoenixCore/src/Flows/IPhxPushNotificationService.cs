using System.Collections.Generic;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// The device's push notification registration.
    /// </summary>
    public partial interface IPhxPushNotificationService
    {
        /// <summary>
        /// Whether the app takes push notifications at all.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Registers with the notification hub. Parameters: "notificationHubConnectionString",
        /// "notificationHubPath", "defaultNotificationChannelId", "defaultNotificationChannelName".
        /// </summary>
        Task Initialize(Dictionary<string, string> parameters);
    }
}
