/*
 * Declares the Android application class under the Java name given in the attribute and hands the
 * Setup type to its push-notification base, so startup runs through Setup.
 */
using System;

using Android.App;
using Android.Runtime;
using MvvmCross.Core;
using Phoenix.Platform.Droid.Client;


namespace Zenvimex.Go.Droid
{
    [Application(Name = "zenvimex.go.droid.AppDelegate")]
    public class AppDelegate : PhxDroidPushNotificationAppDelegate
    {
        public AppDelegate(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void RegisterSetup()
        {
            this.RegisterSetupType<Setup>();
        }
    }
}
