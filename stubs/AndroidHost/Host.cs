// stubs/AndroidHost: stands in for Android itself around one app (the system that starts it and the
// user): loads the app, starts its process, runs its main queue until it is quiet, acts as the user
// from one-line commands and shows the screen as text. Holds no app logic.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Exoplayer2;
using MvvmCross.Platform.Core;
using Phoenix.Core;
using Plugin.AzurePushNotification;

namespace AndroidHost
{
    /// <summary>
    /// Android's part for one app in this process: <see cref="Start"/> loads it (the server stand-in
    /// first), <see cref="Do"/> runs one command and gives the screen, <see cref="Dispose"/> ends it.
    /// One at a time in a process: the Android stand-in's process and MvvmCross are process-wide.
    /// Call it on one thread, which becomes the app's main thread.
    /// </summary>
    public sealed partial class Host : IDisposable
    {
        /// <summary>
        /// The apps: the name given to the host, the app's head assembly and whether it runs on a
        /// TV (landscape, wired network) or a phone (portrait, Wi-Fi). An app comes in with its
        /// ProjectReference in AndroidHost.csproj and its line here.
        /// </summary>
        static readonly Dictionary<string, (string Assembly, bool Tv)> Apps = new Dictionary<string, (string, bool)>
        {
            { "go", ("ZenvimexGoDroid", false) },
            { "play", ("ZenvimexPlayDroid", true) },
        };

        /// <summary>A queued message due (or a delay begun) within this time of the wait's start or of a server request is waited for.</summary>
        const long SoonMs = 1000;

        /// <summary>How long nothing must happen before the app counts as quiet.</summary>
        static readonly TimeSpan QuietTime = TimeSpan.FromMilliseconds(250);

        /// <summary>A Task.Delay is waited for this long at most.</summary>
        const long DelayMs = 2500;

        /// <summary>How long work off the main thread must go on to count (timers' callbacks take less).</summary>
        static readonly TimeSpan WorkTime = TimeSpan.FromMilliseconds(5);

        static readonly PendingWork Pending = new PendingWork();

        static Host _current;

        /// <summary>
        /// A device's app has more threads to hand than a two-core machine's pool starts with: there,
        /// a thread or two that wait leave the app's queued work waiting for the pool to grow (half a
        /// second a thread), past a short timeout that the user would see.
        /// </summary>
        static Host()
        {
            ThreadPool.SetMinThreads(Math.Max(8, Environment.ProcessorCount), Math.Max(8, Environment.ProcessorCount));
        }

        readonly string _name;
        readonly SynchronizationContext _previousContext = SynchronizationContext.Current;
        readonly string _previousAddress = Environment.GetEnvironmentVariable(BaseEndPoint.BaseAddressVariable);
        readonly string _previousOverride = BaseEndPoint.BaseAddressOverride;
        readonly ConnectivityManager _connectivity = new ConnectivityManager();
        readonly HashSet<Intent> _own = new HashSet<Intent>(ReferenceEqualityComparer.Instance);
        readonly List<string> _toasts = new List<string>();
        readonly List<Intent> _elsewhere = new List<Intent>();
        int _idleWorkers = BusyWorkers;
        readonly bool _tv;
        bool _tablet;
        readonly string _dataDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-host", Guid.NewGuid().ToString("N"));
        HeadendProcess _headend;

        Host(string name, bool tv)
        {
            _name = name;
            _tv = tv;
        }

        /// <summary>The app's process (the Android stand-in's system side).</summary>
        public ActivityThread Process { get; private set; }

        /// <summary>The most a wait runs before it gives up on quiet.</summary>
        public TimeSpan WaitBound { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>The names that Start takes.</summary>
        public static IEnumerable<string> AppNames => Apps.Keys;

        /// <summary>
        /// Starts the app: the server stand-in (unless PHOENIX_BASE_ADDRESS is set), the process,
        /// the app's [Application], its MainLauncher activity; then waits until it is quiet.
        /// Launch extras ("name=value", a number as an int) go with the launcher's intent, as
        /// another part of the device (such as its setup wizard) may start the app.
        /// </summary>
        public static Host Start(string app, params string[] launchExtras)
        {
            if (!Apps.TryGetValue(app ?? string.Empty, out var entry))
            {
                throw new ArgumentException("No app \"" + app + "\"; the apps are: " + string.Join(", ", Apps.Keys));
            }

            if (_current != null)
            {
                throw new InvalidOperationException("The host runs one app at a time: dispose the other first.");
            }

            // "tablet" among the extras starts the app on a tablet's screen (800 dp wide) instead of a phone's.
            var host = _current = new Host(app, entry.Tv) { _tablet = launchExtras.Contains("tablet") };
            launchExtras = launchExtras.Where(x => x != "tablet").ToArray();
            try
            {
                host.Launch(entry.Assembly, launchExtras);
                return host;
            }
            catch
            {
                host.Dispose();
                throw;
            }
        }

        void Launch(string assemblyName, string[] launchExtras)
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(assemblyName);
            }
            catch (System.IO.FileNotFoundException)
            {
                throw new System.IO.FileNotFoundException("The app \"" + _name + "\" (" + assemblyName + ") is not in the build.", assemblyName + ".dll");
            }

            if (string.IsNullOrEmpty(_previousAddress))
            {
                _headend = new HeadendProcess();
                Environment.SetEnvironmentVariable(BaseEndPoint.BaseAddressVariable, _headend.BaseAddress);
            }

            // Read when first used; set here too in case an earlier run in this process used it.
            BaseEndPoint.BaseAddressOverride = Environment.GetEnvironmentVariable(BaseEndPoint.BaseAddressVariable);
            StartProcess(assembly);
            if (launchExtras.Length == 0)
            {
                Process.LaunchMainActivity();
            }
            else
            {
                Process.StartActivity(LauncherIntent(assembly, launchExtras));
            }

            Wait();
        }

        /// <summary>
        /// A new process for the app: the system's services for it, the TV's parts, its
        /// [Application].
        /// </summary>
        void StartProcess(Assembly assembly)
        {
            MvxSingleton.ClearAllSingletons();
            Pending.Forget();
            Process = new ActivityThread();
            // A device of its own for each start: the app's private data begins empty (and stays
            // for a later process of the app).
            Process.DataDirectory = _dataDirectory;
            Process.ToastShown += (sender, toast) => _toasts.Add(toast.Text);
            Process.IntentUnanswered += (sender, intent) =>
            {
                if (!_own.Contains(intent) && intent.Action != ConnectivityManager.ConnectivityAction)
                {
                    _elsewhere.Add(intent);
                }
            };
            var metrics = Process.DisplayMetrics;
            metrics.WidthPixels = _tv ? 1920 : _tablet ? 1600 : 1080;
            metrics.HeightPixels = _tv ? 1080 : _tablet ? 2560 : 1920;
            Process.ChangeConfiguration(Configure(metrics));
            Process.AddSystemService(Context.ConnectivityService, _connectivity);
            Process.AddSystemService(Context.NotificationService, new NotificationManager());
            Process.AddSystemService(Context.AudioService, new Android.Media.AudioManager());
            Process.AddSystemService(Context.DisplayService, new Android.Hardware.Display.DisplayManager());
            if (_tv)
            {
                Process.PackageManager.AddSystemFeature(Android.Content.PM.PackageManager.FeatureLeanback);
                InstallTuner();
                StartBox();
                StartRecommendations();
            }

            _connectivity.SetActiveNetwork(Network);
            ExoPlayerHost.Describer = DescribeMedia;
            Process.Start(assembly);
        }

        ConnectivityType Network => _tv ? ConnectivityType.Ethernet : ConnectivityType.Wifi;

        /// <summary>The launcher's intent for the app's MainLauncher activity, with the extras given.</summary>
        Intent LauncherIntent(Assembly assembly, string[] extras)
        {
            var launcher = assembly.GetTypes().First(t => !t.IsAbstract && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
            intent.Component = new ComponentName(Process.Application, launcher);
            foreach (var extra in extras)
            {
                var pair = extra.Split(new[] { '=' }, 2);
                if (pair.Length != 2)
                {
                    throw new ArgumentException("A launch extra is name=value: " + extra);
                }

                if (int.TryParse(pair[1], out var number))
                {
                    intent.PutExtra(pair[0], number);
                }
                else
                {
                    intent.PutExtra(pair[0], pair[1]);
                }
            }

            return intent;
        }

        /// <summary>
        /// Runs one command (see <see cref="Help"/>), waits until the app is quiet and gives the
        /// screen (for help, the commands). A command that cannot be done throws CommandException.
        /// </summary>
        public string Do(string commandLine)
        {
            var line = (commandLine ?? string.Empty).Trim();
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            if (verb == "help")
            {
                return Help;
            }

            if (verb == "screen")
            {
                return Screen;
            }

            _toasts.Clear();
            _elsewhere.Clear();
            switch (verb)
            {
                case "tap":
                    Tap(Required(rest, "tap <id-name|text>"));
                    break;
                case "type":
                    var split = Required(rest, "type <id-name> <text>").Split(new[] { ' ' }, 2);
                    Type(split[0], split.Length > 1 ? split[1] : string.Empty);
                    break;
                case "key":
                    Key(Required(rest, "key <name>"));
                    break;
                case "back":
                    Process.SendKey(Keycode.Back);
                    break;
                case "rotate":
                    var metrics = Process.DisplayMetrics;
                    (metrics.WidthPixels, metrics.HeightPixels) = (metrics.HeightPixels, metrics.WidthPixels);
                    Process.ChangeConfiguration(Configure(metrics));
                    Process.TurnDevice(metrics.WidthPixels > metrics.HeightPixels ? 270 : 0);
                    break;
                case "offline":
                    _connectivity.SetActiveNetwork(null);
                    break;
                case "online":
                    _connectivity.SetActiveNetwork(Network);
                    break;
                case "intent":
                    var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(Required(rest, "intent <uri>")));
                    intent.AddCategory(Intent.CategoryDefault).AddCategory(Intent.CategoryBrowsable);
                    if (Process.ProcessKilled)
                    {
                        // The app has ended: Android starts its process anew for the activity
                        // whose intent filter takes the link.
                        var app = Process.Application.GetType().Assembly;
                        EndProcess();
                        StartProcess(app);
                    }

                    Process.StartActivity(intent);
                    break;
                case "push":
                    Push(Required(rest, "push <json>"));
                    break;
                case "notification":
                    OpenNotification(Required(rest, "notification <title|action>"));
                    break;
                case "display":
                    Display(rest);
                    break;
                case "advance":
                    if (!double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
                    {
                        throw new CommandException("advance <seconds>");
                    }

                    ExoPlayerHost.Advance(TimeSpan.FromSeconds(seconds));
                    Process.SkipTime(TimeSpan.FromSeconds(seconds));
                    break;
                case "wait":
                    return Wait() ? Screen : throw new CommandException("the app was not quiet within " + WaitBound.TotalSeconds + " s: " + (Working ?? "it kept running messages or delays"));
                case "cast":
                    Cast(Required(rest, "cast <name>|play|pause|finish|fail"));
                    break;
                case "scroll":
                    Scroll(Required(rest, "scroll <id-name>"));
                    break;
                case "touch":
                    var bar = Required(rest, "touch <id-name> <label>").Split(new[] { ' ' }, 2);
                    Touch(bar[0], bar.Length > 1 ? bar[1] : string.Empty);
                    break;
                case "install":
                case "remove":
                    ChangePackage(verb == "install", Required(rest, verb + " <package>" + (verb == "install" ? " <label>" : string.Empty)));
                    break;
                case "update":
                    ReadyUpdate(Required(rest, "update sw|fw [mandatory]"));
                    break;
                case "recommend":
                    Recommend(rest);
                    break;
                case "standby":
                case "wake":
                    Standby(verb == "standby");
                    break;
                case "vm":
                    var parts = Required(rest, "vm <command-name> [arg]").Split(new[] { ' ' }, 2);
                    RunCommand(parts[0], parts.Length > 1 ? parts[1] : null);
                    break;
                default:
                    throw new CommandException("no command \"" + verb + "\" (help lists them)");
            }

            Wait();
            return Screen;
        }

        public static string Help => string.Join(Environment.NewLine,
            "tap <id-name|text>    click the visible view with that id name or text, or the link with that text",
            "type <id-name> <text> type the text into that field",
            "key <name>            press a key: back, home, search, menu, up, down, left, right, centre, enter,",
            "                      play, pause, playpause, assist, 0-9 (or any Keycode name)",
            "back                  press back",
            "rotate                turn the device (portrait/landscape; its orientation sensor tells the app)",
            "offline, online       lose or get back the network connection",
            "intent <uri>          open the uri from another app (a deep link; it starts an app that has ended)",
            "push <json>           deliver a push notification with that payload",
            "notification <text>   open the status bar's notification with that title, or its button with that text",
            "display on|off        connect or disconnect a second display (an HDMI screen)",
            "advance <seconds>     let the time pass (queued messages, players)",
            "install <pkg> <label> install an app on the box; remove <pkg> removes one",
            "update sw|fw [mandatory]  the box's updater has an update ready",
            "recommend <pkg> <title>  an app on the box posts a TV recommendation",
            "standby, wake         the screen goes off or on",
            "wait                  run until the app is quiet",
            "vm <command> [arg]    run a command of the screen's view model",
            "cast <name>           put a cast receiver of that name on the network; cast play|pause|finish|fail",
            "                      tells it what its player does",
            "scroll <id-name>      drag that list with a finger and let it go",
            "touch <id-name> <label>  put a finger on that bar (the A-Z jump bar) over the label",
            "screen                show the screen again",
            "quit                  stop");

        /// <summary>
        /// Runs the main queue until the app is quiet: for a short while nothing ran, no server
        /// request was under way and no worker thread was busy; no queued message is due, and no
        /// Task.Delay that the app began (2.5 s ago at most) is pending, that came within
        /// a second of the wait's start or of the last server request (so a message or delay that
        /// keeps coming again does not hold the wait). False when that took longer than
        /// <see cref="WaitBound"/>.
        /// </summary>
        public bool Wait()
        {
            var clock = Stopwatch.StartNew();
            var quietSince = TimeSpan.Zero;
            var horizon = Android.OS.SystemClock.UptimeMillis() + SoonMs;
            var delayHorizon = Environment.TickCount64 + SoonMs;
            TimeSpan? workingSince = null;
            while (true)
            {
                var ran = Process.RunPending() > 0;
                if (Pending.Requests > 0)
                {
                    horizon = Math.Max(horizon, Android.OS.SystemClock.UptimeMillis() + SoonMs);
                    delayHorizon = Math.Max(delayHorizon, Environment.TickCount64 + SoonMs);
                }

                // A timer's callback on a worker thread for a moment is not the app at work; work that
                // goes on (a response parsed on a slow machine) may still start a Task.Delay.
                workingSince = Working == null ? null : workingSince ?? clock.Elapsed;
                var working = clock.Elapsed - workingSince >= WorkTime;
                if (working)
                {
                    delayHorizon = Math.Max(delayHorizon, Environment.TickCount64 + SoonMs);
                }
                if (ran || working || Pending.Delays(DelayMs, delayHorizon) > 0 || Process.NextMessageTime <= horizon)
                {
                    quietSince = clock.Elapsed;
                }
                else if (clock.Elapsed - quietSince >= QuietTime)
                {
                    return true;
                }

                if (clock.Elapsed >= WaitBound)
                {
                    return false;
                }

                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// The thread pool's threads that run something now (before the app starts: the ones that
        /// its caller, such as a test runner, keeps busy).
        /// </summary>
        static int BusyWorkers
        {
            get
            {
                ThreadPool.GetAvailableThreads(out var available, out _);
                ThreadPool.GetMaxThreads(out var max, out _);
                return max - available;
            }
        }

        /// <summary>The work off the main thread that is under way now, or null.</summary>
        string Working
        {
            get
            {
                // Threads that were busy before the app started (an earlier app's, still ending) count
                // as the caller's only while they run: once they end, the app's own work shows.
                var busyWorkers = BusyWorkers;
                _idleWorkers = Math.Min(_idleWorkers, busyWorkers);
                var workers = busyWorkers - _idleWorkers;
                var busy = new[]
                {
                    Pending.Requests > 0 ? Pending.Requests + " server requests" : null,
                    ThreadPool.PendingWorkItemCount > 0 ? ThreadPool.PendingWorkItemCount + " queued work items" : null,
                    workers > 0 ? workers + " busy worker threads" : null,
                }.Where(b => b != null).ToList();
                return busy.Count == 0 ? null : string.Join(", ", busy);
            }
        }

        public void Dispose()
        {
            EndProcess();
            ExoPlayerHost.Describer = null;
            Android.Media.TV.TvView.TvInput = null;
            MvxSingleton.ClearAllSingletons();
            SynchronizationContext.SetSynchronizationContext(_previousContext);
            _headend?.Dispose();
            try
            {
                System.IO.Directory.Delete(_dataDirectory, true);
            }
            catch (System.IO.IOException)
            {
                // A file still open on a worker thread that has not ended.
            }

            Environment.SetEnvironmentVariable(BaseEndPoint.BaseAddressVariable, _previousAddress);
            BaseEndPoint.BaseAddressOverride = _previousOverride;
            if (_current == this)
            {
                _current = null;
            }
        }

        void EndProcess()
        {
            Process?.Exit();
            // The device's players go with the app's process.
            foreach (var player in Com.Google.Android.Exoplayer2.ExoPlayerHost.Players)
            {
                player.Release();
            }
        }

        static Configuration Configure(Android.Util.DisplayMetrics metrics)
        {
            var configuration = new Configuration(Resources.System.Configuration)
            {
                Orientation = metrics.WidthPixels > metrics.HeightPixels ? Android.Content.Res.Orientation.Landscape : Android.Content.Res.Orientation.Portrait,
                ScreenWidthDp = (int)(metrics.WidthPixels / metrics.Density),
                ScreenHeightDp = (int)(metrics.HeightPixels / metrics.Density),
            };
            configuration.SmallestScreenWidthDp = Math.Min(configuration.ScreenWidthDp, configuration.ScreenHeightDp);
            return configuration;
        }

        static string Required(string argument, string usage)
        {
            return string.IsNullOrEmpty(argument) ? throw new CommandException(usage) : argument;
        }

        /// <summary>
        /// A touch on the view: it goes to the view and, while no view takes it, to its parents; with
        /// no such view, on the link of that text in a shown text; in the background, a tap on the
        /// app's name in the launcher brings the app back.
        /// </summary>
        void Tap(string target)
        {
            if (Process.TopActivityState == ActivityState.Stopped && target == _name)
            {
                Process.MoveToForeground();
                return;
            }

            var view = FindShown(target, false);
            if (view == null && TapLink(target))
            {
                return;
            }

            view = view ?? throw new CommandException("no visible view \"" + target + "\"");
            if (view.FocusableInTouchMode)
            {
                view.RequestFocus();
            }

            for (var touched = view; touched != null; touched = touched.Parent as View)
            {
                var time = Android.OS.SystemClock.UptimeMillis();
                if (touched.DispatchTouchEvent(MotionEvent.Obtain(time, time, MotionEventActions.Down, 0, 0, 0)))
                {
                    touched.DispatchTouchEvent(MotionEvent.Obtain(time, time, MotionEventActions.Up, 0, 0, 0));
                    return;
                }

                // A view with a click handler but not marked clickable (a Click event subscriber).
                if (touched.Enabled && touched.PerformClick())
                {
                    return;
                }
            }
        }

        void Type(string idName, string text)
        {
            if (!(FindShown(idName, true) is TextView field))
            {
                throw new CommandException("no visible text field \"" + idName + "\"");
            }

            field.RequestFocus();
            field.Text = text;
            (field as EditText)?.SetSelection(text.Length);
        }

        void Key(string name)
        {
            if (name == "home")
            {
                // The system starts the home screen: the app's, if it is a launcher; else another app's.
                var home = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryHome).AddCategory(Intent.CategoryDefault);
                _own.Add(home);
                Process.MoveToBackground();
                Process.StartActivity(home);
                return;
            }

            if (name == "assist")
            {
                // The system hands the assist key to the activity that answers ACTION_ASSIST (the
                // device's assistant, or a launcher's own catcher of it).
                Process.StartActivity(new Intent(Intent.ActionAssist).AddCategory(Intent.CategoryDefault));
                return;
            }

            Process.SendKey(KeyCode(name));
        }

        static Keycode KeyCode(string name)
        {
            switch (name)
            {
                case "up": return Keycode.DpadUp;
                case "down": return Keycode.DpadDown;
                case "left": return Keycode.DpadLeft;
                case "right": return Keycode.DpadRight;
                case "centre":
                case "center": return Keycode.DpadCenter;
                case "play": return Keycode.MediaPlay;
                case "pause": return Keycode.MediaPause;
                case "playpause": return Keycode.MediaPlayPause;
            }

            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                return Keycode.Num0 + (name[0] - '0');
            }

            return Enum.TryParse(name, true, out Keycode code) && !int.TryParse(name, out _) ? code : throw new CommandException("no key \"" + name + "\"");
        }

        /// <summary>The push service delivers a notification whose data is the JSON object's members.</summary>
        void Push(string json)
        {
            var data = new Dictionary<string, object>();
            try
            {
                using (var document = JsonDocument.Parse(json))
                {
                    foreach (var member in document.RootElement.EnumerateObject())
                    {
                        data[member.Name] = member.Value.ValueKind == JsonValueKind.String ? member.Value.GetString() : member.Value.GetRawText();
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException)
            {
                throw new CommandException("push takes a JSON object: " + e.Message);
            }

            Process.Post(() => CrossAzurePushNotification.Current.DeliverNotification(data));
        }

        /// <summary>Runs the command property (Name or NameCommand) of the topmost view model that has it.</summary>
        void RunCommand(string name, string argument)
        {
            foreach (var viewModel in ScreenViewModels().Reverse())
            {
                var property = viewModel.GetType().GetProperty(name) ?? viewModel.GetType().GetProperty(name + "Command");
                if (property?.GetValue(viewModel) is ICommand command)
                {
                    if (!command.CanExecute(argument))
                    {
                        throw new CommandException(name + " of " + viewModel.GetType().Name + " cannot run now");
                    }

                    command.Execute(argument);
                    return;
                }
            }

            throw new CommandException("no view model on the screen has a command \"" + name + "\"");
        }
    }

    /// <summary>A command that cannot be done: unknown, malformed, or naming nothing on the screen.</summary>
    public sealed class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
