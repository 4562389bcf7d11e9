using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Tells the app's <see cref="IApplicationLifecycleManager"/> when the app goes to the
    /// background and comes back, from the activities' life cycles (the app delegate registers it
    /// for the activity and component callbacks): the app sleeps when its last started activity
    /// stops and resumes when one starts again. The first start is no resume (the setup reports
    /// it), and neither moving between the app's activities nor an activity made again for a
    /// configuration change counts.
    /// </summary>
    public class PhxDroidApplicationLifecycleManager : Java.Lang.Object, Application.IActivityLifecycleCallbacks, IComponentCallbacks
    {
        private int _started;
        private bool _sleeping;

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            if (_started++ == 0 && _sleeping)
            {
                _sleeping = false;
                Manager?.OnResumeAsync();
            }
        }

        public void OnActivityResumed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
            if (--_started == 0 && !activity.IsChangingConfigurations)
            {
                _sleeping = true;
                Manager?.OnSleepAsync();
            }
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public void OnLowMemory()
        {
        }

        /// <summary>The app's manager, once the setup has registered one.</summary>
        private static IApplicationLifecycleManager Manager
        {
            get { return Mvx.TryResolve(out IApplicationLifecycleManager manager) ? manager : null; }
        }
    }

    /// <summary>
    /// Ends the app on Android: its activities finish and its process goes.
    /// </summary>
    public class PhxDroidApplicationLifecycle : INativeApplicationLifecycle
    {
        public void Exit(int exitCode)
        {
            if (Mvx.TryResolve(out IMvxAndroidCurrentTopActivity top))
            {
                top.Activity?.FinishAffinity();
            }

            Process.KillProcess(Process.MyPid());
        }
    }
}
