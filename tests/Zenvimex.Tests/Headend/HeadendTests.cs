using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Xunit;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Headend
{
    /// <summary>
    /// 002's API service, sign-in session and user catalog services, registered by ZenvimexCoreApp,
    /// against the headend stand-in. The stand-in keeps its users' state for the whole class, so
    /// each test changes only what no other test reads.
    /// </summary>
    public class HeadendTests : IClassFixture<AndroidHost.HeadendProcess>, IDisposable
    {
        readonly AndroidHost.HeadendProcess _server;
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

        static IZenvimexAuthenticationSession Session => Mvx.Resolve<IZenvimexAuthenticationSession>();

        /// <summary>
        /// Signs in, then waits for the sync-token refresh that signing in starts in the background
        /// to end (it publishes the new tokens last). Its listener resolves the API service from the
        /// process-wide container, so a refresh left running would fetch the setup bundle into the
        /// next test's app.
        /// </summary>
        static async Task SignInAsAnna()
        {
            var refreshed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            using (Mvx.Resolve<IMvxMessenger>().Subscribe<SyncTokensChangeMessage>(x => refreshed.TrySetResult(true), MvxReference.Strong))
            {
                Assert.True((await Session.Login("anna", "sunflower42")).Success);
                await refreshed.Task.WaitAsync(TimeSpan.FromSeconds(15));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task TheSetupBundleIsFetchedAndParsedAsJsonOrZip(bool zipBundle)
        {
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
            BaseEndPoint.BaseAddressOverride = "http://127.0.0.1:1";
            var fallback = await Api.FetchSetupBundleAsync();
            Assert.True(fallback.UsingFallback);
            Assert.NotNull(fallback.AppCopyManager);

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
            var live = home.Content[1];
            Assert.Equal("On now", live.Name);
            Assert.Equal(8, live.AssetItems.Count);
            Assert.All(live.AssetItems, channel => Assert.Equal(ContentItemType.LINEAR, channel.ContentType));
            Assert.Equal(new Uri("usercatalog://continue-watching/296"), home.Content[2].Sources[0]);
        }

        [Fact]
        public async Task SigningInWithTheRightPasswordRegistersThisDevice()
        {
            await SignInAsAnna();

            Assert.True(Session.IsAuthenticated);
            Assert.Equal("anna", Session.Username);
            Assert.False(string.IsNullOrEmpty(Session.LoginToken));
            Assert.NotNull(Session.CurrentDevice());
        }

        [Fact]
        public async Task AWrongPasswordIsRefused()
        {
            var receipt = await Session.Login("anna", "sunflower41");

            Assert.False(receipt.Success);
            Assert.Equal("AF4001", receipt.ErrorCode);
            Assert.False(Session.IsAuthenticated);
        }

        [Fact]
        public async Task AnEndedLoginTokenIsRefused()
        {
            await SignInAsAnna();
            var token = Session.LoginToken;
            await Session.Logout();

            var receipt = await Session.LoginWithToken(token);

            Assert.False(receipt.Success);
            Assert.Equal("AS4024", receipt.ErrorCode);
        }

        [Fact]
        public async Task UserCatalogsAreRefusedWithoutALoginToken()
        {
            var response = await Api.FetchUserCatalogSyncTokens();

            Assert.False(response.Success);
            Assert.Equal("AS4024", response.ErrorCode);
        }

        [Fact]
        public async Task ARemovedDeviceLeavesTheAccountsDeviceList()
        {
            await SignInAsAnna();
            var phone = Session.Devices.Single(d => d.DeviceNickname == "Anna's phone");

            Assert.True((await Session.DeviceKickoff(phone)).Success);

            Assert.DoesNotContain(phone, Session.Devices);
            Assert.True((await Session.Login("anna", "sunflower42")).Success);
            Assert.DoesNotContain(Session.Devices, d => d.DeviceNickname == "Anna's phone");
        }

        [Fact]
        public async Task ASetTopBoxIsNotRemoved()
        {
            await SignInAsAnna();
            var box = Session.Devices.Single(d => d.DeviceNickname == "Living room box");

            var receipt = await Session.DeviceKickoff(box);

            Assert.False(receipt.Success);
            Assert.Equal("DM4030", receipt.ErrorCode);
            Assert.Contains(box, Session.Devices);
        }

        [Fact]
        public async Task AShowAddedToTheWatchlistIsInItUntilRemoved()
        {
            await SignInAsAnna();
            var catalogs = Mvx.Resolve<IUserCatalogService>();
            var watchlist = ((IZenvimexSetupBundle)await Api.FetchSetupBundleAsync()).WatchListCatalogName;
            var show = await Api.FetchShowAsset("sh2002", ContentSource.SWITCH);

            Assert.True((await catalogs.SaveAssetToCatalog(show, watchlist)).Success);
            Assert.True(await catalogs.IsAssetInCatalog(show, watchlist));

            Assert.True((await catalogs.RemoveAssetFromCatalog(show, watchlist)).Success);
            Assert.False(await catalogs.IsAssetInCatalog(show, watchlist));
        }

        [Fact]
        public async Task AResumePointIsSavedAndReadBack()
        {
            await SignInAsAnna();
            var continueWatching = Mvx.Resolve<IContinueWatchingService>();
            var movie = await Api.FetchAsset("mv1003", ContentSource.SWITCH);

            Assert.True(await continueWatching.UpdateCompletionAsync(movie, 0.4));

            Assert.Equal(0.4, await continueWatching.CompletionForAssetAsync(movie), 2);
        }

        [Fact]
        public async Task ADetailedShowHoldsItsSeasonsAndEpisodes()
        {
            var show = await Api.FetchShowAsset("sh2001", ContentSource.SWITCH);

            Assert.Equal("Harbour Street", show.Title);
            Assert.Equal(ContentItemType.TV_SHOW, show.ContentType);
            Assert.Equal(2, show.ChildAssets.Count);
            Assert.All(show.ChildAssets, season => Assert.NotEmpty(season.ChildAssets));
        }

        [Fact]
        public async Task AnUnknownAssetIdGivesNoAsset()
        {
            Assert.Null(await Api.FetchAsset("mv9999", ContentSource.SWITCH));
        }

        [Fact]
        public async Task SearchReturnsOnlyTitlesMatchingTheTerm()
        {
            var discovery = Mvx.Resolve<IZenvimexContentDiscoveryAPIService>();

            var results = await discovery.FetchSearchResults(new SearchTerm("harbour", "harbour", 1, "title", null, 0));

            var found = results[SearchResultCategory.ALL].AssetsFound;
            Assert.Contains(found, asset => asset.Title == "The Quiet Harbour");
            Assert.Contains(results[SearchResultCategory.ON_DEMAND_TV].AssetsFound, asset => asset.Title == "Harbour Street");
            Assert.All(found, asset => Assert.Contains("harbour", asset.Title, StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public async Task TheParentalPinIsVerifiedAndAWrongOneRefused()
        {
            await SignInAsAnna();

            Assert.True((await Session.VerifyPin("1234")).Success);

            var refused = await Session.VerifyPin("4321");
            Assert.False(refused.Success);
            Assert.Equal("PN4030", refused.ErrorCode);
        }
    }
}
