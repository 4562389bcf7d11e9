using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Go.Core;

namespace Zenvimex.Tests.Support
{
    public static partial class HeadendHost
    {
        /// <summary>
        /// Plays the Go app's Android setup (008's ZenvimexDroidSetup) against the stand-in: its
        /// registrations the core resolves (platform properties, main-thread dispatcher, hashers,
        /// HTTP, folders, behaviours, memory profile) and a view dispatcher that records what is
        /// shown; then 003's ZenvimexApp initializes. Start the app with StartApp.
        /// </summary>
        public static RecordingViewDispatcher StartGo(AndroidHost.HeadendProcess server)
        {
            RegisterSetup(server);
            Mvx.RegisterSingleton<IPhxMemoryProfiler>(new TestMemoryProfiler());
            var views = new RecordingViewDispatcher();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(views);
            new ZenvimexApp().Initialize();
            return views;
        }

        /// <summary>Runs the registered app start, as the splash screen does.</summary>
        public static void StartApp()
        {
            Mvx.Resolve<IMvxAppStart>().Start();
        }

        /// <summary>
        /// The latest view model of type T shown and not closed again, once there is one that
        /// passes the check; fails after 30 seconds.
        /// </summary>
        public static T WaitFor<T>(this RecordingViewDispatcher views, Func<T, bool> ready = null) where T : class
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < TimeSpan.FromSeconds(30))
            {
                var shown = views.Shown.ToList()
                    .Select(x => (x as MvxViewModelInstanceRequest)?.ViewModelInstance)
                    .OfType<T>()
                    .LastOrDefault(x => !views.Closed.Contains(x as IMvxViewModel));
                if (shown != null && (ready == null || ready(shown)))
                {
                    return shown;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("No " + typeof(T).Name + " was shown; shown: " + string.Join(", ", views.Shown.ToList().Select(x => x.ViewModelType?.Name)));
        }

        /// <summary>A file of the stand-in's data (stubs/Headend/data), for what the server serves.</summary>
        public static string HeadendData(string path)
        {
            var folder = new System.IO.DirectoryInfo(AppContext.BaseDirectory);
            while (!System.IO.File.Exists(System.IO.Path.Combine(folder.FullName, "Zenvimex.sln")))
            {
                folder = folder.Parent;
            }
            return System.IO.File.ReadAllText(System.IO.Path.Combine(folder.FullName, "stubs", "Headend", "data", path));
        }

        class TestMemoryProfiler : IPhxMemoryProfiler
        {
            public MemoryProfile GetMemoryProfile()
            {
                return MemoryProfile.Normal;
            }

            public void InitialiseProfile()
            {
            }
        }
    }
}
