using System;
using Android.Runtime;
using Zenvimex.Go.Core.Droid;

namespace Phoenix.Platform.Droid.Client
{
    /// <summary>
    /// The platform's application class with push notifications, the name that the app's head
    /// derives from: it is <see cref="ZenvimexAppDelegate"/> (culture, life cycle, push), which
    /// first names the app's setup (<see cref="RegisterSetup"/>).
    /// </summary>
    public abstract class PhxDroidPushNotificationAppDelegate : ZenvimexAppDelegate
    {
        protected PhxDroidPushNotificationAppDelegate(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            RegisterSetup();
            base.OnCreate();
        }

        protected abstract void RegisterSetup();
    }
}
