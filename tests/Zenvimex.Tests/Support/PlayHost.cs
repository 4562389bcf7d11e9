using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Security;
using Zenvimex.Core;
using Zenvimex.Go.Core;
using Zenvimex.Play.Core.TV;

namespace Zenvimex.Tests.Support
{
    /// <summary>
    /// Plays the part of the Play app's Android setup (009's Setup) around PlayTVApp: a TV box's
    /// platform and the app's own application properties, the main-thread dispatcher, the view
    /// dispatcher that records what is shown, hashers, HTTP, folders, behaviours, the cast stub
    /// and the tuner; then PlayTVApp's own Initialize.
    /// </summary>
    public static class PlayHost
    {
        public static RecordingViewDispatcher Start(HeadendServer server)
        {
            BaseEndPoint.BaseAddressOverride = server.BaseAddress;
            return Start(new BaseHttpClientFactory(), server.FilesFolder);
        }

        public static RecordingViewDispatcher Start(IHttpClientFactory http, string filesFolder)
        {
            var platform = CoreHost.Reset();
            platform.DeviceFormFactor = FormFactor.TV;
            platform.DeviceNickName = "Living room TV";
            Mvx.RegisterSingleton<IApplicationProperties>(new TestPlayApplicationProperties());
            var views = new RecordingViewDispatcher();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(views);
            Mvx.RegisterSingleton<IPhxBehaviours>(new PhxBehaviours());
            Mvx.RegisterSingleton<ISpecialFoldersService>(new HeadendHost.TempFolders(filesFolder));
            Mvx.RegisterSingleton<ISHA1Hasher>(new SHA1Hasher());
            Mvx.RegisterSingleton<IMD5Hasher>(new MD5Hasher());
            Mvx.RegisterSingleton<IHttpClientFactory>(http);
            Mvx.RegisterSingleton<ICastService>(new StubCastService());
            Mvx.RegisterSingleton<ITVScanService>(new TestTuner());
            Mvx.RegisterSingleton<ILauncherAppService>(new TestLauncher());
            Mvx.RegisterSingleton<IAppService>(Mvx.Resolve<ILauncherAppService>());
            Mvx.RegisterSingleton<IPhxMemoryProfiler>(new TestMemoryProfiler());

            new PlayTVApp().Initialize();
            return views;
        }

        public static TestTuner Tuner => (TestTuner)Mvx.Resolve<ITVScanService>();

        /// <summary>The app start: MainViewModel is shown and starts the app.</summary>
        public static void LaunchMain()
        {
            Mvx.Resolve<IMvxAppStart>().Start();
        }

        /// <summary>The latest view model of that type shown from the given count of shown screens on.</summary>
        public static async Task<T> Shown<T>(this RecordingViewDispatcher views, int after = 0) where T : class
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                var shown = views.Shown.ToArray().Skip(after)
                                 .Select(x => (x as MvxViewModelInstanceRequest)?.ViewModelInstance as T)
                                 .LastOrDefault(x => x != null);
                if (shown != null)
                {
                    return shown;
                }
                if (DateTime.UtcNow > until)
                {
                    throw new TimeoutException(typeof(T).Name + " was not shown; shown: " + string.Join(", ", views.Shown.ToArray().Select(x => x.ViewModelType?.Name)));
                }
                await Task.Delay(20);
            }
        }

        /// <summary>Waits until the condition holds.</summary>
        public static async Task Until(Func<bool> condition, string what)
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.UtcNow > until)
                {
                    throw new TimeoutException(what);
                }
                await Task.Delay(20);
            }
        }

        /// <summary>005's properties of the Play app, with the version the Android package would give.</summary>
        class TestPlayApplicationProperties : PlayApplicationProperties
        {
            public TestPlayApplicationProperties()
            {
                Version = "5.0.0";
            }
        }
    }

    /// <summary>A box with the memory of a set-top box.</summary>
    public class TestMemoryProfiler : IPhxMemoryProfiler
    {
        public MemoryProfile GetMemoryProfile()
        {
            return MemoryProfile.LowMemorySetTop;
        }

        public void InitialiseProfile()
        {
        }
    }

    /// <summary>Stands in for the box's launcher, with no other apps installed.</summary>
    public class TestLauncher : ILauncherAppService
    {
        public Task<bool> IsAppInstalled(AppAsset app)
        {
            return Task.FromResult(false);
        }

        public IEnumerable<AppAsset> GetLocalApps(IList<Tuple<string, int>> knownApps, int firstOtherOrder, int lastOrder)
        {
            return Enumerable.Empty<AppAsset>();
        }

        public bool LaunchApp(string appId)
        {
            return false;
        }

        public bool LaunchApp(AppAsset app)
        {
            return false;
        }

        public Task WillResumeApplication()
        {
            return Task.CompletedTask;
        }

        public void CheckForUpdates(string upgradeUrl)
        {
        }
    }

    /// <summary>
    /// Stands in for the box's tuner: it reports the channels of its last scan; a scan started
    /// is recorded, and its end is reported by the test as the tuner's broadcast would.
    /// </summary>
    public class TestTuner : ITVScanService
    {
        public List<TerrestrialChannel> Channels { get; } = new List<TerrestrialChannel>();

        /// <summary>The LCNs of each scan started.</summary>
        public List<string> Scans { get; } = new List<string>();

        public bool RequiresScan => Channels.Count == 0;

        public bool StartScan(string lcns)
        {
            Scans.Add(lcns);
            return true;
        }

        public void CancelScan()
        {
        }

        public List<TerrestrialChannel> GetTerrestrialChannels()
        {
            return Channels.ToList();
        }

        public string GetChannelLogoURI(long channelId)
        {
            return string.Empty;
        }

        public TerrestrialChannel TryGetChannel(string lcn)
        {
            return Channels.FirstOrDefault(x => x.LCN == lcn);
        }

        public PlaybackConfigResponse GetDTVPlaybackConfigResponse(TerrestrialChannel tc, AssetBase asset)
        {
            return new PlaybackConfigResponse();
        }

        public List<EPGItem> GetEPGItemsForChannel(Channel c, DateTime startTime, DateTime endTime, int limit)
        {
            return new List<EPGItem>();
        }
    }
}
