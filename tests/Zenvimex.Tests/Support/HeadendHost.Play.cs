using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;
using Zenvimex.Go.Core;
using Zenvimex.Play.Core.TV;

namespace Zenvimex.Tests.Support
{
    public static partial class HeadendHost
    {
        /// <summary>
        /// For the core tests of the Play app's TV channel screens (its start runs through the
        /// host): a TV box's platform, 005's application properties, the registrations of 009's
        /// Setup that those screens resolve, the cast stub, the box's launcher and tuner, and a view
        /// dispatcher that records what is shown; then 005's PlayTVApp initializes. An HTTP factory
        /// given answers in place of the stand-in.
        /// </summary>
        public static RecordingViewDispatcher StartPlay(AndroidHost.HeadendProcess server, IHttpClientFactory http = null)
        {
            var platform = RegisterSetup(server);
            platform.DeviceFormFactor = FormFactor.TV;
            platform.DeviceNickName = "Living room TV";
            Mvx.RegisterSingleton<IApplicationProperties>(new TestPlayApplicationProperties());
            if (http != null)
            {
                Mvx.RegisterSingleton<IHttpClientFactory>(http);
            }
            Mvx.RegisterSingleton<IPhxMemoryProfiler>(new TestMemoryProfiler());
            Mvx.RegisterSingleton<ICastService>(new StubCastService());
            Mvx.RegisterSingleton<ITVScanService>(new TestTuner());
            Mvx.RegisterSingleton<ILauncherAppService>(new TestLauncher());
            Mvx.RegisterSingleton<IAppService>(Mvx.Resolve<ILauncherAppService>());
            var views = new RecordingViewDispatcher();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(views);
            new PlayTVApp().Initialize();
            return views;
        }

        public static TestTuner Tuner => (TestTuner)Mvx.Resolve<ITVScanService>();

        /// <summary>005's properties of the Play app, with the version the Android package gives.</summary>
        class TestPlayApplicationProperties : PlayApplicationProperties
        {
            public TestPlayApplicationProperties()
            {
                Version = "5.0.0";
            }
        }

        /// <summary>The box's launcher, with no other apps installed.</summary>
        class TestLauncher : ILauncherAppService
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

            public Task ProcessUpdateStatus(bool mandatoryOnly)
            {
                return Task.CompletedTask;
            }
        }
    }

    /// <summary>
    /// The box's tuner: it reports the channels of its last scan and records each scan started;
    /// the test reports a scan's end as the tuner's broadcast would.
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
