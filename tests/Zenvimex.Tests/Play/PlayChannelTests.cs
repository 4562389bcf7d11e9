using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Xunit;
using Zenvimex.Core;
using Zenvimex.Play.Core;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The rules of the Play app's TV channel screens (005) against the headend stand-in, with the
    /// box's tuner played by the test.
    /// </summary>
    public class PlayChannelTests : IClassFixture<AndroidHost.HeadendProcess>
    {
        readonly AndroidHost.HeadendProcess _server;

        public PlayChannelTests(AndroidHost.HeadendProcess server)
        {
            _server = server;
        }

        static IZenvimexApplicationSettings Settings => (IZenvimexApplicationSettings)Mvx.Resolve<IApplicationSettings>();

        static async Task<T> Open<T>(string route) where T : class
        {
            return (T)await Mvx.Resolve<IPhxNavigationService>().NavigateToAsync(route);
        }

        static async Task Eventually(System.Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(50);
            }
            Assert.True(condition());
        }

        [Fact]
        public async Task TheLCNChosenForAChannelSlotIsSavedAndShownAgain()
        {
            var headend = new TestHeadend();
            headend.Answers["bundleAPI/getConfiguration.php"] = "<setup><channels>" +
                "<channel id=\"7001\" channelId=\"101\" code=\"ZNW\" name=\"Zen News\" fta=\"true\" lcn=\"2\" slot=\"1\"/>" +
                "<channel id=\"7002\" channelId=\"102\" code=\"ZN1\" name=\"Zen One\" fta=\"true\" lcn=\"7\" slot=\"2\"/>" +
                "<channel id=\"7012\" channelId=\"102\" code=\"ZN1\" name=\"Zen One HD\" fta=\"true\" lcn=\"70\" slot=\"2\"/>" +
                "</channels></setup>";
            HeadendHost.StartPlay(_server, headend);
            HeadendHost.Tuner.Channels.AddRange(new[] { "2", "7", "70" }.Select(lcn => new TerrestrialChannel { LCN = lcn, DisplayNumber = lcn }));
            Settings.TVScanChannelList = "7001,7002,7012";

            var channels = await Open<ManageTVChannelsViewModel>("manage_tv_channels");
            await Eventually(() => channels.LoadingState == LoadingState.Loaded);
            Assert.Equal(new[] { "Zen News", "Zen One" }, channels.Channels.Select(slot => slot.SlotChannel.Name));
            channels.Channels[1].SelectedChannelIndex = 1;
            await Mvx.Resolve<IPhxNavigationService>().NavigateCloseAsync(channels);

            Assert.Equal("2,70", Settings.PreferredLCNList);
            var again = await Open<ManageTVChannelsViewModel>("manage_tv_channels");
            await Eventually(() => again.LoadingState == LoadingState.Loaded);
            Assert.Equal("Zen One HD", again.Channels[1].SlotChannel.Name);
        }
    }
}
