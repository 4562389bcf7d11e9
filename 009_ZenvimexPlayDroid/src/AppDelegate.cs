using Android.App;
using Android.Runtime;
using Phoenix.Platform.Droid;
using System;
using Application = Android.App.Application;

namespace Zenvimex.Play.Droid
{
#if DEBUG
    [Application(UsesCleartextTraffic = true)]
#else
    [Application()]
#endif
    public class AppDelegate : Application
    {
        public AppDelegate(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {

        }
        
        public override void OnCreate()
        {
            base.OnCreate();

            PhxDroidApplicationLifecycleManager manager = new PhxDroidApplicationLifecycleManager();
            RegisterActivityLifecycleCallbacks(manager);
            base.RegisterComponentCallbacks(manager);
        }
    }
}
