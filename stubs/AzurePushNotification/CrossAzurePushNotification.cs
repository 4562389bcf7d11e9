// Stand-in for Plugin.AzurePushNotification: the shared push notification manager.
using System.Runtime.CompilerServices;
using Android.App;

namespace Plugin.AzurePushNotification
{
    /// <summary>
    /// Gives the one push notification manager of the process (of each app process that the
    /// Android stand-in starts, so that one app's handlers do not hear another's notifications).
    /// </summary>
    public static class CrossAzurePushNotification
    {
        static readonly AzurePushNotificationManager _current = new AzurePushNotificationManager();
        static readonly ConditionalWeakTable<ActivityThread, AzurePushNotificationManager> _perProcess = new ConditionalWeakTable<ActivityThread, AzurePushNotificationManager>();

        public static AzurePushNotificationManager Current
        {
            get { return ActivityThread.Current == null ? _current : _perProcess.GetValue(ActivityThread.Current, process => new AzurePushNotificationManager()); }
        }
    }
}
