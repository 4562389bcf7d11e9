using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Gms.Cast;
using Android.Support.V7.Media;
using ChromecastLibrary;
using ChromecastLibrary.Droid;
using MvvmCross.Platform;
using OBSAFEN.Core;
using Phoenix.Core;
using Phoenix.Core.Security;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Tests.Support;
using Xunit;

namespace Zenvimex.Tests.Cast
{
    /// <summary>
    /// Plays Android's and the Go setup's part for casting: the app's process on the test's thread
    /// (an ActivityThread whose main queue Wait runs), one receiver on the network, ChromeCastService
    /// and the core's CastService registered as ZenvimexDroidSetup registers them and started as
    /// MainView starts the cast service; test doubles stand in for the signed-in session, the
    /// server and the continue-watching store.
    /// </summary>
    public sealed class CastHost : IDisposable
    {
        readonly SynchronizationContext _previous = SynchronizationContext.Current;

        public CastHost()
        {
            CoreHost.Reset();
            Process = new ActivityThread();
            Process.Start(typeof(CastHost).Assembly);
            Router = MediaRouter.GetInstance(Application.Context);
            Route = Router.AddRoute(Receiver);

            var setup = XElement.Parse("<setup>" + ContinueWatchingHost.Channels + "<watchlist considerComplete='0.95' /></setup>");
            Mvx.RegisterSingleton<IZenvimexAPIService>(FakeOf<IZenvimexAPIService>.Create().Answer("FetchSetupBundleAsync", new ZenvimexSetupBundle().Convert(setup, typeof(ZenvimexSetupBundle), null, null)).Object);
            Mvx.RegisterSingleton<IZenvimexAuthenticationSession>(FakeOf<IZenvimexAuthenticationSession>.Create().Answer("IsAuthenticated", true).Answer("AccountID", "account-1").Object);
            Mvx.RegisterSingleton<IMD5Hasher>(new MD5Hasher());
            Mvx.RegisterSingleton<ISizeImageLoader>(FakeOf<ISizeImageLoader>.Create().Answer("GetUrl", args => "http://img.test/1024/title.png").Object);
            Mvx.RegisterSingleton<IApplicationSettings>(FakeOf<IApplicationSettings>.Create().Object);
            Mvx.RegisterSingleton<IEndPoint>(FakeOf<IEndPoint>.Create().Answer("ServerBase", "http://127.0.0.1:5080/").Object);
            Mvx.RegisterSingleton<IZenvimexContentDiscoveryDataService>(FakeOf<IZenvimexContentDiscoveryDataService>.Create().Object);
            Mvx.RegisterSingleton<IContinueWatchingService>(ContinueWatching.Object);
            Mvx.LazyConstructAndRegisterSingleton<IChromeCastService, ChromeCastService>();
            Mvx.LazyConstructAndRegisterSingleton<ICastService, CastService>();

            var cast = (ChromeCastService)Mvx.Resolve<IChromeCastService>();
            cast.Start();
            cast.ResumeSessionListener();
            Service = Mvx.Resolve<ICastService>();
            Service.CastConnectionChanged += (sender, connected) => Connections.Add(connected);
            Process.RunPending();
        }

        public ActivityThread Process { get; }

        public CastReceiver Receiver { get; } = new CastReceiver("cc-1", "Living Room TV", "Chromecast Ultra");

        public MediaRouter Router { get; }

        public MediaRouter.RouteInfo Route { get; }

        public ICastService Service { get; }

        public IChromeCastService Cast => Mvx.Resolve<IChromeCastService>();

        public FakeOf<IContinueWatchingService> ContinueWatching { get; } = FakeOf<IContinueWatchingService>.Create();

        /// <summary>The connection changes that CastService told the app, in order.</summary>
        public System.Collections.Generic.List<bool> Connections { get; } = new System.Collections.Generic.List<bool>();

        public static AssetBase Movie => ContinueWatchingHost.Movie("m1");

        public static MELVOTRAVideoItem Video => new MELVOTRAVideoItem("http://cdn.test/m1.mpd", "http://drm.test/m1", "http://drm.test/", TimeSpan.FromSeconds(90), MELVOTRAStreamType.DASH, false, false, "application/dash+xml");

        /// <summary>The user picks the receiver in the route chooser.</summary>
        public void Connect()
        {
            Router.SelectRoute(Route);
            Process.RunPending();
        }

        /// <summary>Casts the movie as the cast flow does (CastService.TryPlay), without waiting.</summary>
        public Task<bool> CastMovie()
        {
            return Service.TryPlay(Movie, Video, new PlaybackConfig { SessionId = "s-1" }, "device-1", "user@test", "Living Room TV");
        }

        /// <summary>Runs the main queue until the condition holds (five seconds at most).</summary>
        public void WaitFor(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(5), "timed out");
                Process.RunPending();
                Thread.Sleep(2);
            }
        }

        public T Wait<T>(Task<T> task)
        {
            WaitFor(() => task.IsCompleted);
            return task.Result;
        }

        public void Dispose()
        {
            Process.RunPending();
            SynchronizationContext.SetSynchronizationContext(_previous);
        }
    }
}
