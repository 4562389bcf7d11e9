// Stand-in for Xamarin.Android's Android.App.PendingIntent: an intent to start later on behalf of
// the app that made it; sending it starts the activity through the ActivityThread.
using System;
using Android.Content;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        None = 0,
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
    }

    public sealed partial class PendingIntent : Java.Lang.Object
    {
        readonly Intent _intent;

        PendingIntent(string creatorPackage, Intent intent)
        {
            CreatorPackage = creatorPackage;
            _intent = intent;
        }

        public string CreatorPackage { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context.PackageName, new Intent(intent));
        }

        public void Send()
        {
            ActivityThread.Require().StartActivity(new Intent(_intent));
        }
    }
}
