// Stand-in for Xamarin.Android's Android.App.Application and Service: the app's application object
// (with activity life cycle callbacks) and the base of its services, both created and driven by the
// ActivityThread.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public partial class Application : ContextWrapper
    {
        readonly List<IActivityLifecycleCallbacks> _activityCallbacks = new List<IActivityLifecycleCallbacks>();
        readonly List<IComponentCallbacks> _componentCallbacks = new List<IComponentCallbacks>();

        public Application() : base((Android.Content.Context)null)
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The application's context (the application object itself).
        /// </summary>
        public static Android.Content.Context Context
        {
            get { return ActivityThread.Current?.Application; }
        }

        /// <summary>
        /// The main thread's synchronization context, over the main looper's queue.
        /// </summary>
        public static System.Threading.SynchronizationContext SynchronizationContext { get; internal set; }

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        /// <summary>
        /// Empty in this stub, so registered component callbacks get no OnLowMemory call; on
        /// Android, the Application passes OnLowMemory on to each of them.
        /// </summary>
        public virtual void OnLowMemory()
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
            foreach (var callback in _componentCallbacks.ToArray())
            {
                callback.OnConfigurationChanged(newConfig);
            }
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _activityCallbacks.Add(callback);

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _activityCallbacks.Remove(callback);

        public override void RegisterComponentCallbacks(IComponentCallbacks callback) => _componentCallbacks.Add(callback);

        public override void UnregisterComponentCallbacks(IComponentCallbacks callback) => _componentCallbacks.Remove(callback);

        internal void DispatchActivity(Action<IActivityLifecycleCallbacks> call)
        {
            foreach (var callback in _activityCallbacks.ToArray())
            {
                call(callback);
            }
        }

        public partial interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityStarted(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityStopped(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityDestroyed(Activity activity);
        }
    }

    public enum StartCommandResult
    {
        StickyCompatibility = 0,
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3,
    }

    [Flags]
    public enum StartCommandFlags
    {
        None = 0,
        Redelivery = 1,
        Retry = 2,
    }

    public abstract partial class Service : ContextWrapper
    {
        protected Service() : base((Context)null)
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Application Application => ActivityThread.Current?.Application;

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual bool OnUnbind(Intent intent)
        {
            return false;
        }

        public virtual void OnRebind(Intent intent)
        {
        }

        public virtual void OnDestroy()
        {
        }

        public void StopSelf()
        {
            ActivityThread.Require().StopSelf(this);
        }

        /// <summary>
        /// This stub ignores startId and always stops the service. On Android, the service stops
        /// only when startId is the most recent one given to OnStartCommand, so a newer start keeps
        /// it running.
        /// </summary>
        public void StopSelf(int startId)
        {
            StopSelf();
        }
    }
}

namespace Android.Content
{
    public partial interface IComponentCallbacks : IJavaObject
    {
        void OnConfigurationChanged(Configuration newConfig);

        void OnLowMemory();
    }

    public abstract partial class Context
    {
        public virtual void RegisterComponentCallbacks(IComponentCallbacks callback)
        {
            ((Context)Android.App.ActivityThread.Current?.Application)?.RegisterComponentCallbacks(callback);
        }

        public virtual void UnregisterComponentCallbacks(IComponentCallbacks callback)
        {
            ((Context)Android.App.ActivityThread.Current?.Application)?.UnregisterComponentCallbacks(callback);
        }

        public Android.Content.Res.AssetManager Assets => Android.Content.Res.AssetManager.App;
    }
}
