// Stand-in only: the system side of the process, which Android itself does for an app and which is
// not here. It creates the app's [Application], launches activities from intents and drives their
// life cycles and back stack, creates, starts and binds services, delivers broadcasts, keeps the
// preferences and system services, runs the main queue, and records the intents that no loaded
// component answers (another app's). A host (an example program or a test) makes one on its main
// thread and drives it; it reads no input and prints nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Where an activity is in its life cycle, as ActivityThread.ActivityChanged tells it.
    /// </summary>
    public enum ActivityState
    {
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed,
    }

    public sealed partial class ActivityThread
    {
        readonly Handler _handler = new Handler(Looper.MainLooper);
        readonly List<ActivityRecord> _activities = new List<ActivityRecord>();
        readonly List<ServiceRecord> _services = new List<ServiceRecord>();
        readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> _receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
        readonly Dictionary<string, ISharedPreferences> _preferences = new Dictionary<string, ISharedPreferences>();
        readonly Dictionary<string, Java.Lang.Object> _systemServices = new Dictionary<string, Java.Lang.Object>();
        readonly List<Intent> _unanswered = new List<Intent>();
        readonly List<Dialog> _dialogs = new List<Dialog>();
        Assembly _app;

        /// <summary>
        /// The process whose code runs here: set on the main thread at the start, it flows with the
        /// app's tasks, timers and continuations, so what an ended process's code still posts is known.
        /// </summary>
        internal static readonly AsyncLocal<ActivityThread> Poster = new AsyncLocal<ActivityThread>();

        /// <summary>
        /// Makes the calling thread the app's main thread (main looper, synchronization context).
        /// </summary>
        public ActivityThread()
        {
            Current = this;
            Poster.Value = this;
            Looper.PrepareMainLooper();
            Application.SynchronizationContext = new MainThreadSynchronizationContext(_handler);
            SynchronizationContext.SetSynchronizationContext(Application.SynchronizationContext);
            _systemServices[Context.WindowService] = new WindowManager(Resources.App.DisplayMetrics);
            _systemServices[Context.InputMethodService] = new InputMethodManager();
        }

        public static ActivityThread Current { get; private set; }

        public Application Application { get; private set; }

        public string PackageName { get; private set; }

        public PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>
        /// The screen, which the host may change before it starts the app.
        /// </summary>
        public Android.Util.DisplayMetrics DisplayMetrics => Resources.App.DisplayMetrics;

        /// <summary>
        /// The activities of the task, bottom first (finished ones leave it).
        /// </summary>
        public IReadOnlyList<Activity> Activities => _activities.Select(r => r.Activity).ToList();

        public Activity TopActivity => _activities.LastOrDefault()?.Activity;

        public IReadOnlyList<Service> Services => _services.Select(r => r.Service).ToList();

        public IReadOnlyList<Dialog> Dialogs => _dialogs.ToList();

        public IReadOnlyList<Intent> UnansweredIntents => _unanswered.ToList();

        public bool ProcessKilled { get; private set; }

        public event EventHandler<ActivityChangedEventArgs> ActivityChanged;

        public event EventHandler<Intent> IntentUnanswered;

        public event EventHandler<Service> ServiceCreated;

        public event EventHandler<Service> ServiceDestroyed;

        public event EventHandler<Toast> ToastShown;

        public event EventHandler<Dialog> DialogShown;

        public event EventHandler<Dialog> DialogDismissed;

        public event EventHandler Killed;

        internal static ActivityThread Require()
        {
            return Current ?? throw new InvalidOperationException("No ActivityThread: the host has not started the app's process.");
        }

        /// <summary>
        /// Loads the app: its package from the embedded AndroidManifest.xml, its [Application] class
        /// (created, given its base context, OnCreate run).
        /// </summary>
        public Application Start(Assembly appAssembly)
        {
            _app = appAssembly;
            Android.Runtime.ResourceIdManager.Reset(appAssembly);
            Resources.ForgetValues();
            var manifest = appAssembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("AndroidManifest.xml", StringComparison.Ordinal));
            var root = manifest == null ? null : XDocument.Load(appAssembly.GetManifestResourceStream(manifest)).Root;
            XNamespace android = Resources.AndroidNamespace;
            PackageName = (string)root?.Attribute("package") ?? appAssembly.GetName().Name.ToLowerInvariant();
            PackageManager.Install(new PackageInfo
            {
                PackageName = PackageName,
                VersionName = (string)root?.Attribute(android + "versionName") ?? "1.0",
                VersionCode = (int?)root?.Attribute(android + "versionCode") ?? 1,
                ApplicationInfo = new ApplicationInfo { PackageName = PackageName },
            });
            var type = appAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null && typeof(Application).IsAssignableFrom(t));
            Application = type == null ? new Application() : (Application)Instantiate(type);
            Application.Attach(new ContextImpl());
            Application.OnCreate();
            return Application;
        }

        /// <summary>
        /// Launches the app's MainLauncher activity, as the launcher does, and runs the queue.
        /// </summary>
        public Activity LaunchMainActivity()
        {
            var launcher = ComponentTypes.Types.Where(t => t.Assembly == _app).Concat(ComponentTypes.Types)
                .FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true && !t.IsAbstract);
            if (launcher == null)
            {
                throw new InvalidOperationException("No [Activity(MainLauncher = true)] in the app.");
            }

            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetFlags(ActivityFlags.NewTask);
            intent.Component = new ComponentName(Application, launcher);
            Launch(intent, null, -1);
            RunPending();
            return TopActivity;
        }

        /// <summary>
        /// Starts an activity for the intent, as another app or the system would; then runs the queue.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            Launch(intent.AddFlags(ActivityFlags.NewTask), null, -1);
            RunPending();
        }

        /// <summary>
        /// Runs every message of the main queue that is due; gives how many ran.
        /// </summary>
        public int RunPending()
        {
            return Looper.MainLooper.Queue.RunDue();
        }

        /// <summary>
        /// The uptime (SystemClock.UptimeMillis) at which the next queued message is due, if any.
        /// </summary>
        public long? NextMessageTime => Looper.MainLooper.Queue.NextWhen;

        /// <summary>
        /// Moves the uptime clock on (delayed posts come due sooner).
        /// </summary>
        public void SkipTime(TimeSpan time)
        {
            SystemClock.Skip((long)time.TotalMilliseconds);
        }

        /// <summary>
        /// Posts to the main queue.
        /// </summary>
        public void Post(Action action)
        {
            _handler.Post(action);
        }

        /// <summary>
        /// Presses and releases a key on the top window (a showing dialog, else the top activity);
        /// a direction key that no one handles moves the focus. Gives whether the key was handled.
        /// </summary>
        public bool SendKey(Keycode key)
        {
            var handled = DispatchKey(new KeyEvent(KeyEventActions.Down, key));
            handled |= DispatchKey(new KeyEvent(KeyEventActions.Up, key));
            RunPending();
            return handled;
        }

        /// <summary>
        /// Hands one key event to the top window; unhandled direction keys move the focus.
        /// </summary>
        public bool DispatchKey(KeyEvent e)
        {
            var dialog = _dialogs.LastOrDefault(d => d.OwnerActivity == null || d.OwnerActivity == TopActivity);
            var window = dialog?.Window ?? TopActivity?.Window;
            if (window == null)
            {
                return false;
            }

            if (dialog != null ? dialog.DispatchKeyEvent(e) : TopActivity.DispatchKeyEvent(e))
            {
                return true;
            }

            var direction = Direction(e.KeyCode);
            if (e.Action != KeyEventActions.Down || direction == null)
            {
                return false;
            }

            var focused = window.CurrentFocus;
            var next = focused == null ? ((ViewGroup)window.DecorView).FocusSearch(null, direction.Value) : focused.FocusSearch(direction.Value);
            return next != null && next.RequestFocus(direction.Value);
        }

        static FocusSearchDirection? Direction(Keycode key)
        {
            switch (key)
            {
                case Keycode.DpadUp: return FocusSearchDirection.Up;
                case Keycode.DpadDown: return FocusSearchDirection.Down;
                case Keycode.DpadLeft: return FocusSearchDirection.Left;
                case Keycode.DpadRight: return FocusSearchDirection.Right;
                case Keycode.Tab: return FocusSearchDirection.Forward;
                default: return null;
            }
        }

        /// <summary>
        /// The device's configuration changes (rotation, size, locale): activities that declare they
        /// handle it are told; the others are recreated with their saved state.
        /// </summary>
        public void ChangeConfiguration(Configuration newConfig)
        {
            var old = Resources.App.Configuration;
            var changes = (old.Orientation != newConfig.Orientation ? ConfigChanges.Orientation : 0)
                | (old.ScreenWidthDp != newConfig.ScreenWidthDp || old.ScreenHeightDp != newConfig.ScreenHeightDp ? ConfigChanges.ScreenSize : 0)
                | (old.Locale?.ToString() != newConfig.Locale?.ToString() ? ConfigChanges.Locale : 0)
                | (old.FontScale != newConfig.FontScale ? ConfigChanges.FontScale : 0);
            Resources.App.Configuration = newConfig;
            Application?.OnConfigurationChanged(newConfig);
            foreach (var record in _activities.ToArray())
            {
                var handled = record.Activity.GetType().GetCustomAttribute<ActivityAttribute>()?.ConfigurationChanges ?? 0;
                if ((changes & ~handled) == 0)
                {
                    record.Activity.OnConfigurationChanged(newConfig);
                }
                else
                {
                    Recreate(record);
                }
            }

            RunPending();
        }

        /// <summary>
        /// The app goes to the background (home pressed, screen off): the top activity pauses and stops.
        /// </summary>
        public void MoveToBackground()
        {
            var top = _activities.LastOrDefault();
            if (top != null)
            {
                Stop(top);
            }
        }

        /// <summary>
        /// The app comes back: the top activity restarts and resumes.
        /// </summary>
        public void MoveToForeground()
        {
            var top = _activities.LastOrDefault();
            if (top != null)
            {
                Resume(top);
            }

            RunPending();
        }

        /// <summary>
        /// Makes a system service available to the app's contexts (GetSystemService(name)).
        /// </summary>
        public void AddSystemService(string name, Java.Lang.Object service)
        {
            _systemServices[name] = service;
        }

        /// <summary>
        /// Sends a broadcast as the system would (screen on/off, package changes, global buttons).
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
            _handler.Post(() => Deliver(intent));
        }

        internal void KillProcess()
        {
            ProcessKilled = true;
            Killed?.Invoke(this, EventArgs.Empty);
        }

        internal void ShowToast(Toast toast) => ToastShown?.Invoke(this, toast);

        internal void DialogShowing(Dialog dialog, bool showing)
        {
            _dialogs.Remove(dialog);
            if (showing)
            {
                _dialogs.Add(dialog);
                DialogShown?.Invoke(this, dialog);
            }
            else
            {
                DialogDismissed?.Invoke(this, dialog);
            }
        }

        internal ISharedPreferences GetSharedPreferences(string name)
        {
            lock (_preferences)
            {
                return _preferences.TryGetValue(name ?? string.Empty, out var preferences) ? preferences : _preferences[name ?? string.Empty] = new SharedPreferences();
            }
        }

        internal Java.Lang.Object GetSystemService(Context context, string name)
        {
            if (name == Context.LayoutInflaterService)
            {
                return LayoutInflater.Create(context);
            }

            return _systemServices.TryGetValue(name, out var service) ? service : null;
        }

        void Unanswered(Intent intent)
        {
            _unanswered.Add(intent);
            IntentUnanswered?.Invoke(this, intent);
        }

        static object Instantiate(Type type)
        {
            var handleConstructor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            return type.GetConstructor(Type.EmptyTypes) == null && handleConstructor != null
                ? handleConstructor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer })
                : Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// The loaded component of the kind that the intent names or whose [IntentFilter] matches it.
        /// </summary>
        static Type Resolve(Intent intent, Type kind)
        {
            // An intent for another app's package reaches none of this app's components.
            if (intent.Package != null && intent.Package != Current?.PackageName)
            {
                return null;
            }

            var component = intent.Component;
            if (component != null)
            {
                var type = component.ManagedType ?? ComponentTypes.Find(component.ClassName);
                return type != null && kind.IsAssignableFrom(type) && !type.IsAbstract ? type : null;
            }

            return ComponentTypes.Types.Where(t => kind.IsAssignableFrom(t) && !t.IsAbstract)
                .FirstOrDefault(t => Filters(t).Any(f => f.Matches(intent)));
        }

        static IEnumerable<IntentFilter> Filters(Type type)
        {
            var filters = type.GetCustomAttributes<IntentFilterAttribute>(false).Select(a => a.ToFilter()).ToList();
            if (type.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true)
            {
                var launcher = new IntentFilter(Intent.ActionMain);
                launcher.AddCategory(Intent.CategoryLauncher);
                filters.Add(launcher);
            }

            return filters;
        }
    }

    public partial class ActivityChangedEventArgs : EventArgs
    {
        public ActivityChangedEventArgs(Activity activity, ActivityState state)
        {
            Activity = activity;
            State = state;
        }

        public Activity Activity { get; }

        public ActivityState State { get; }
    }

    /// <summary>
    /// The main thread's synchronization context: posts go to the main looper's queue.
    /// </summary>
    internal sealed class MainThreadSynchronizationContext : SynchronizationContext
    {
        readonly Handler _handler;

        public MainThreadSynchronizationContext(Handler handler)
        {
            _handler = handler;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _handler.Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                _handler.Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
