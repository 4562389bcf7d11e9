// Stand-in for Plugin.AzurePushNotification (Android): the manager's start with a notification hub,
// and how the activity that a tapped notification opens is started.
using Android.Content;

namespace Plugin.AzurePushNotification
{
    public partial class AzurePushNotificationManager
    {
        /// <summary>The flags of the intent that opens NotificationActivityType.</summary>
        public static ActivityFlags NotificationActivityFlags { get; set; }

        /// <summary>The hub that the app registered with (there is no hub behind the stand-in).</summary>
        public static string NotificationHubPath { get; private set; }

        public static void Initialize(Context context, string notificationHubConnectionString, string notificationHubPath, bool resetToken, bool createDefaultNotificationChannel, bool autoRegistration)
        {
            NotificationHubPath = notificationHubPath;
        }
    }
}
