// Stand-in for Plugin.AzurePushNotification: the shared push notification manager.
namespace Plugin.AzurePushNotification
{
    /// <summary>
    /// Gives the one push notification manager of the process.
    /// </summary>
    public static class CrossAzurePushNotification
    {
        static readonly AzurePushNotificationManager _current = new AzurePushNotificationManager();

        public static AzurePushNotificationManager Current
        {
            get { return _current; }
        }
    }
}
