// Stand-in for Xamarin.Android's Android.Content.Context and ContextWrapper. A context's calls that
// reach the system (activities, services, broadcasts, preferences, system services) go to the
// process's ActivityThread; resources come from the loaded parts.
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string WindowService = "window";
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";
        public const string DisplayService = "display";
        public const string AudioService = "audio";
        public const string ActivityService = "activity";
        public const string ConnectivityService = "connectivity";
        public const string PowerService = "power";
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";
        public const string TvInputService = "tv_input";

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual Context ApplicationContext
        {
            // When no ActivityThread is current, this stub gives back the context itself rather
            // than a separate application context.
            get { return (Context)ActivityThread.Current?.Application ?? this; }
        }

        public virtual Resources Resources
        {
            get { return Resources.App; }
        }

        public virtual string PackageName
        {
            get { return ActivityThread.Current?.PackageName; }
        }

        public virtual PackageManager PackageManager
        {
            get { return ActivityThread.Current?.PackageManager; }
        }

        public virtual Looper MainLooper
        {
            get { return Looper.MainLooper; }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public string GetString(int resId, params Java.Lang.Object[] formatArgs)
        {
            return Resources.GetString(resId, formatArgs);
        }

        public virtual void StartActivity(Intent intent)
        {
            ActivityThread.Require().StartActivity(this, intent, -1);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual ComponentName StartService(Intent service)
        {
            return ActivityThread.Require().StartService(service);
        }

        public virtual bool StopService(Intent service)
        {
            return ActivityThread.Require().StopService(service);
        }

        public virtual bool BindService(Intent service, IServiceConnection connection, Bind flags)
        {
            return ActivityThread.Require().BindService(this, service, connection, flags);
        }

        public virtual void UnbindService(IServiceConnection connection)
        {
            ActivityThread.Require().UnbindService(connection);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            ActivityThread.Require().SendBroadcast(intent);
        }

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            return ActivityThread.Require().RegisterReceiver(this, receiver, filter);
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            ActivityThread.Require().UnregisterReceiver(receiver);
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // The mode argument is ignored here. Android uses it, and rejects the world-readable
            // and world-writeable modes on recent versions with a SecurityException.
            return ActivityThread.Require().GetSharedPreferences(name);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return ActivityThread.Require().GetSystemService(this, name);
        }

        /// <summary>
        /// The values that the attribute set gives for the listed attributes (resolved by name).
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs)
        {
            return new TypedArray(Resources, set, attrs);
        }

        /// <summary>
        /// Unlike Android, which falls back on the style named by defStyleAttr and then on
        /// defStyleRes for attributes the set leaves out, this overload ignores both arguments.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
        {
            return new TypedArray(Resources, set, attrs);
        }

        public TypedArray ObtainStyledAttributes(int[] attrs)
        {
            return new TypedArray(Resources, null, attrs);
        }
    }

    /// <summary>
    /// A context that hands its calls to a base context.
    /// </summary>
    public partial class ContextWrapper : Context
    {
        Context _base;

        public ContextWrapper(Context @base)
        {
            _base = @base;
        }

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context BaseContext
        {
            get { return _base; }
        }

        protected virtual void AttachBaseContext(Context @base)
        {
            // Android's ContextWrapper throws IllegalStateException when a base context is already
            // set. This stub overwrites it, so a second call replaces the base given to the
            // constructor.
            _base = @base;
        }

        internal void Attach(Context @base)
        {
            AttachBaseContext(@base);
        }
    }

    /// <summary>
    /// The process's own context, which the system gives the application and its components.
    /// </summary>
    internal sealed class ContextImpl : Context
    {
    }

    public partial class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() : base(null)
        {
        }

        /// <summary>
        /// themeResId is ignored here, whereas Android's ContextThemeWrapper applies that theme to
        /// the wrapped context.
        /// </summary>
        public ContextThemeWrapper(Context @base, int themeResId) : base(@base)
        {
        }

        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial interface IServiceConnection : IJavaObject
    {
        void OnServiceConnected(ComponentName name, IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }

    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }

        public string Label { get; set; }

        public bool Enabled { get; set; }

        public bool Exported { get; set; }

        public string Permission { get; set; }
    }

    [Flags]
    public enum Bind
    {
        None = 0,
        AutoCreate = 1,
        DebugUnbind = 2,
        NotForeground = 4,
        AboveClient = 8,
        AllowOomManagement = 16,
        WaivePriority = 32,
        Important = 64,
        AdjustWithActivity = 128,
    }

    public enum FileCreationMode
    {
        Private = 0,
        WorldReadable = 1,
        WorldWriteable = 2,
        Append = 32768,
    }

    public partial interface IDialogInterface : IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public partial interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public partial interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public partial interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public partial class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}
