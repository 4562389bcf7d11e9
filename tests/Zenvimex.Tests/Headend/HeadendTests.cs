/*
 * Checks the API service and the home data source against a headend process shared by the class:
 * each test configures the core through HeadendHost, makes real requests and asserts on the parsed
 * results. The constructor records how many requests were already unanswered and Dispose asserts
 * the test added none, so a request the server cannot serve fails the test that made it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Xunit;
using Zenvimex.API;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Headend
{
    /// <summary>
    /// 002's API service, registered by ZenvimexCoreApp, against the headend stand-in: its requests
    /// and its parsing of what the server serves.
    /// </summary>
    public class HeadendTests : IClassFixture<AndroidHost.HeadendProcess>, IDisposable
    {
        readonly AndroidHost.HeadendProcess _server;
        /// <summary>
        /// The fixture outlives each test, so the unanswered count is taken per test and only
        /// entries added after it are checked.
        /// </summary>
        readonly int _unansweredBefore;

        public HeadendTests(AndroidHost.HeadendProcess server)
        {
            _server = server;
            _unansweredBefore = server.Unanswered.Count();
            HeadendHost.Start(server);
        }

        /// <summary>Every request a test made was answered by the stand-in.</summary>
        public void Dispose()
        {
            Assert.Empty(_server.Unanswered.Skip(_unansweredBefore));
        }

        static IZenvimexAPIService Api => Mvx.Resolve<IZenvimexAPIService>();

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task TheSetupBundleIsFetchedAndParsedAsJsonOrZip(bool zipBundle)
        {
            // The behaviour flag switches the bundle request between its JSON and zip forms, and
            // both must parse to the same content.
            Mvx.Resolve<IPhxBehaviours>().SetBoolBehaviourForKey("v1_setup_bundle", zipBundle);

            var bundle = (IZenvimexSetupBundle)await Api.FetchSetupBundleAsync();

            Assert.False(bundle.UsingFallback);
            Assert.Equal(9, bundle.ChannelManager.Channels.Count());
            Assert.Contains(bundle.MenuItems, item => item.MenuLocation == MenuLocation.MainMenu && item.DeepLinkPath == "/home");
            Assert.StartsWith(_server.BaseAddress, bundle.ClientConfigApiEndpoint);
        }

        [Fact]
        public async Task AnUnreachableHeadendGivesTheBuiltInBundleUntilItAnswers()
        {
            // An address where nothing answers makes the fetch fall back to the built-in bundle,
            // which still carries app copy.
            BaseEndPoint.BaseAddressOverride = "http://127.0.0.1:1";
            var fallback = await Api.FetchSetupBundleAsync();
            Assert.True(fallback.UsingFallback);
            Assert.NotNull(fallback.AppCopyManager);

            // Restoring the server's address gives a live bundle again, so the fallback is not
            // kept once the server answers.
            BaseEndPoint.BaseAddressOverride = _server.BaseAddress;
            Assert.False((await Api.FetchSetupBundleAsync()).UsingFallback);
        }

        [Fact]
        public async Task TheHomeBundleIsReadIntoItsCanvasRows()
        {
            var home = await new HomeXMLDataSource().FetchAsync();

            Assert.Equal(
                new[] { "home-featured", "home-live", "home-continue", "home-watchlist", "home-new-movies", "home-shows", "home-trending", "home-latest-episodes", "home-free", "home-recommendations" },
                home.Content.Select(row => row.RowId));
            // Row index 1 is the live row of eight linear channels; the continue-watching row at
            // index 2 is fed from a user-catalog source.
            var live = home.Content[1];
            Assert.Equal("On now", live.Name);
            Assert.Equal(8, live.AssetItems.Count);
            Assert.All(live.AssetItems, channel => Assert.Equal(ContentItemType.LINEAR, channel.ContentType));
            Assert.Equal(new Uri("usercatalog://continue-watching/296"), home.Content[2].Sources[0]);
        }
    }
}
