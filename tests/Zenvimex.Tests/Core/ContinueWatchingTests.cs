/*
 * Tests the combined continue-watching service that ContinueWatchingHost.Start builds from
 * setup-bundle settings, backed by a local store, a recording remote store, an API fake and
 * behaviours. Writes go to every store that the vod or live settings switch on for the asset's
 * kind, and by default that is the local store only. Reads try local before remote and take the
 * first answer. Stored completions then drive the on-demand and live rails, next-episode queuing,
 * show progress and the start-up removal of expired records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using Xunit;
using Zenvimex.Core;
using Zenvimex.Tests.Support;
using static Zenvimex.Tests.Support.ContinueWatchingHost;

namespace Zenvimex.Tests.Core
{
    public class ContinueWatchingTests
    {
        [Fact]
        public async Task ProgressSavedThroughTheServiceIsReadBackAndFillsTheOnDemandRail()
        {
            var host = Start();
            var messenger = Mvx.Resolve<IMvxMessenger>();
            var changed = new List<PhxCatalogType>();
            var completed = new List<ContinueWatchingCompletionRecord>();
            // The MvvmCross messenger subscribes weakly by default. The tokens are therefore kept
            // alive until the end, or the handlers could be collected before the messages arrive.
            var tokens = new[]
            {
                messenger.Subscribe<PhxCatalogChangeMessage>(x => changed.AddRange(x.CatalogTypes)),
                messenger.Subscribe<ContinueWatchingCompletionUpdateMessage>(x => completed.Add(x.Record)),
            };

            // Default settings write locally only, so the remote records no call. The single write
            // both raises a catalog change for the on-demand rail and publishes a completion
            // record for mv1.
            Assert.True(await host.Service.UpdateCompletionAsync(Movie("mv1"), 0.4));

            Assert.Equal(0.4, await host.Service.CompletionForAssetAsync(Movie("mv1")), 6);
            var rail = await host.Service.FetchCatalogData(PhxCatalogType.ON_DEMAND_CONTINUE_WATCHING, null, 10);
            var item = Assert.Single(rail);
            Assert.Equal("mv1", item.Id);
            Assert.Equal("Movie mv1", item.Title);
            Assert.Equal(new[] { PhxCatalogType.ON_DEMAND_CONTINUE_WATCHING }, changed);
            Assert.Equal(("mv1", 0.4), (Assert.Single(completed).AssetId, completed[0].Completion));
            Assert.Empty(host.Remote.Calls);
            GC.KeepAlive(tokens);
        }

        [Theory]
        [InlineData("", false, true, false)]
        [InlineData("<vod writeRemote='true' />", false, true, true)]
        [InlineData("<vod writeLocal='false' writeRemote='true' />", false, false, true)]
        [InlineData("<vod writeLocal='false' /><live writeRemote='true' />", true, true, true)]
        [InlineData("<live writeLocal='false' writeRemote='true' />", true, false, true)]
        public async Task ProgressIsWrittenToEachStoreTheSetupBundleSwitchesOnForItsKind(string settings, bool live, bool local, bool remote)
        {
            // Empty settings give local only; writeRemote adds the remote store and
            // writeLocal='false' drops the local one. The flags are per kind: in the fourth row
            // the vod flags do not touch a channel, so live keeps local by default and gets remote
            // from the live element.
            var host = Start(settings);
            var asset = live ? Channel("ZMV") : Movie("mv1");

            await host.Service.UpdateCompletionAsync(asset, 0.5);

            Assert.Equal(local ? 0.5 : 0, await host.Local.CompletionForAssetAsync(asset), 6);
            Assert.Equal(remote ? 1 : 0, host.Remote.CallsTo("UpdateCompletionAsync").Count);
        }

        [Theory]
        [InlineData("", false, "ZNW", false)]
        [InlineData("", true, "ZNW", true)]
        [InlineData("<live writeLocal='false' />", true, "ZNW", true)]
        [InlineData("<live writeLocal='false' />", true, "ZMV", false)]
        public async Task AFreeToAirChannelIsKeptLocallyOnlyWithTheFreeToAirBehaviour(string settings, bool supportsFreeToAir, string channel, bool kept)
        {
            // With the free-to-air behaviour on, ZNW is kept locally even when live writeLocal is
            // off, while ZMV under the same settings is not. With the behaviour off, ZNW is not
            // kept even under default settings.
            var host = Start(settings);
            host.Behaviours.SetBoolBehaviourForKey("support_fta_continue_watching", supportsFreeToAir);

            await host.Service.UpdateCompletionAsync(Channel(channel), 0.5);

            Assert.Equal(kept ? 0.5 : 0, await host.Local.CompletionForAssetAsync(Channel(channel)), 6);
        }

        [Theory]
        [InlineData(1.7, 1.0)]
        [InlineData(-0.2, 0.0)]
        [InlineData(0.25, 0.25)]
        public async Task CompletionIsStoredWithinZeroToOne(double given, double stored)
        {
            // Out-of-range values are clamped, so 1.7 is stored as 1.0 and -0.2 as 0.0.
            var host = Start();

            await host.Service.UpdateCompletionAsync(Movie("mv1"), given);

            Assert.Equal(stored, await host.Service.CompletionForAssetAsync(Movie("mv1")), 6);
        }

        [Fact]
        public async Task AnAssetNotEnabledForCatalogsIsNeitherWrittenNorRead()
        {
            var host = Start("<vod writeRemote='true' readRemote='true' />");
            // catalogEnabled='false' blocks both directions. The update answers false, the read
            // gives 0, and the remote is never called even though both remote flags are on.
            var movie = Asset("id='mv9' contentType='MOVIE' channelCode='ZMV' image='http://img.test/mv9.png' catalogEnabled='false'");

            Assert.False(await host.Service.UpdateCompletionAsync(movie, 0.5));
            Assert.Equal(0, await host.Service.CompletionForAssetAsync(movie));
            Assert.Empty(host.Remote.Calls);
        }

        [Fact]
        public async Task AReadTakesTheFirstStoreThatAnswersLocalBeforeRemote()
        {
            var host = Start("<vod readRemote='true' />");
            // The local store starts empty, so the first fetch falls through to the remote and
            // returns that very instance.
            var remoteShow = Show();
            host.Remote.Answer("FetchShowAsset", remoteShow);

            Assert.Same(remoteShow, await host.Service.FetchShowAsset(Episode(2)));

            // Once a show is saved locally, the local store answers first. Clearing the calls
            // beforehand shows the remote is not asked again.
            await ((BaseContinueWatchingService)host.Local).SaveAsset(Show(), 0);
            host.Remote.Calls.Clear();
            var show = await host.Service.FetchShowAsset(Episode(2));

            Assert.NotSame(remoteShow, show);
            Assert.Equal(new[] { "s1e1", "s1e2", "s1e3" }, show.FlattenToListOfAssets().Select(x => x.Id));
            Assert.Empty(host.Remote.Calls);
        }

        [Fact]
        public async Task AStoreSwitchedOffForReadingIsNeverAsked()
        {
            // Local reading is off and remote reading is off by default, so nothing written can be
            // read back: no show, zero completion and an empty rail.
            var host = Start("<vod readLocal='false' />");
            await host.Service.UpdateCompletionAsync(Movie("mv1"), 0.5);

            Assert.Null(await host.Service.FetchShowAsset(Episode(2)));
            Assert.Equal(0, await host.Service.CompletionForAssetAsync(Movie("mv1")));
            Assert.Empty(await host.Service.FetchCatalogData(PhxCatalogType.ON_DEMAND_CONTINUE_WATCHING, null, 10));
        }

        [Theory]
        [InlineData(1, "s1e2")]
        [InlineData(3, null)]
        public async Task FinishingAnEpisodeQueuesTheNextOneOfItsShow(int finished, string next)
        {
            var host = Start();
            // Every show lookup through the API answers with the same three-episode show.
            host.Api.Answer("FetchShowAsset", args => Show());

            // Here 0.97 counts as finished. After episode 1 the next episode is s1e2, which takes
            // its place on the rail. Episode 3 has no successor, so CalculateAndStoreNextEpisode
            // answers false and the rail stays empty.
            await host.Service.UpdateCompletionAsync(Episode(finished), 0.97);
            Assert.Equal(next != null, await host.Service.CalculateAndStoreNextEpisode(Episode(finished)));

            var rail = await host.Service.FetchCatalogData(PhxCatalogType.ON_DEMAND_CONTINUE_WATCHING, null, 10);
            Assert.Equal(next, rail.SingleOrDefault()?.Id);
            Assert.Equal(next, (await host.Service.GetNextEpisode(Episode(finished)))?.Id);
            Assert.Equal(next, (await host.Service.GetRecentWatchedAssetForShowAssetAsync(Show()))?.Id);
        }

        [Fact]
        public async Task AShowsEpisodesTakeTheirStoredCompletion()
        {
            var host = Start();
            await host.Service.UpdateCompletionAsync(Episode(1), 0.3);
            await host.Service.UpdateCompletionAsync(Episode(2), 0.97);

            // Episode 3 has no stored record, so it comes back with 0.
            var show = await host.Service.UpdateProgressCompletionForShowAsset(Show());

            Assert.Equal(new[] { 0.3, 0.97, 0 }, show.FlattenToListOfAssets().Select(x => x.Completion));
        }

        [Fact]
        public async Task TheOnDemandRailKeepsTheLatestUnfinishedItemOfEachShowAndEachUnfinishedMovie()
        {
            var host = Start();
            await host.Service.UpdateCompletionAsync(Movie("mv4"), 0.2);
            await host.Service.UpdateCompletionAsync(Episode(1), 0.3);
            await host.Service.UpdateCompletionAsync(Movie("mv1"), 0.5);
            await host.Service.UpdateCompletionAsync(Episode(2), 0.6);
            await host.Service.UpdateCompletionAsync(Movie("mv2"), 0.99);
            await host.Service.UpdateCompletionAsync(Movie("mv3"), 0);

            // The rail is newest first. Episode 2 at 0.6 replaces episode 1 for their show,
            // followed by mv1 and then mv4. mv2 at 0.99 and mv3 at 0 are left out, giving s1e2,
            // mv1, mv4.
            var rail = await host.Service.FetchCatalogData(PhxCatalogType.ON_DEMAND_CONTINUE_WATCHING, null, 10);

            Assert.Equal(new[] { "s1e2", "mv1", "mv4" }, rail.Select(x => x.Id));
        }

        [Fact]
        public async Task TheLiveRailAndLastWatchedChannelComeFromTheLiveRecords()
        {
            var host = Start();
            await host.Service.UpdateCompletionAsync(Channel("ZMV"), 0.2);
            await host.Service.UpdateCompletionAsync(Movie("mv1"), 0.5);

            // The live rail holds only the channel record, not the movie. The same record also
            // supplies the last watched channel.
            var rail = await host.Service.FetchCatalogData(PhxCatalogType.LIVE_INT_CONTINUE_WATCHING, null, 10);

            Assert.Equal("7003", Assert.Single(rail).Id);
            Assert.Equal("7003", (await host.Service.GetLastWatchedChannel()).Id);
        }

        [Fact]
        public async Task OnStartTheLocalStoreDropsExpiredOnDemandRecordsButKeepsLiveOnes()
        {
            var host = Start();
            var expired = Asset("id='old' contentType='MOVIE' channelCode='ZMV' image='http://img.test/old.png' expiresAt='2001-01-01T00:00:00Z'");
            var live = Channel("ZMV", "expiresAt='2001-01-01T00:00:00Z'");
            await host.Service.UpdateCompletionAsync(expired, 0.5);
            await host.Service.UpdateCompletionAsync(live, 0.5);
            await host.Service.UpdateCompletionAsync(Movie("mv1"), 0.5);
            // Both past-expiry records were written, so cleaning is pending before start-up.
            Assert.True(await host.Local.IsCleaningRequired());

            await host.Local.OnApplicationStartAsync();

            // After start-up the expired movie record is gone. The live record with the same past
            // expiry and the unexpired movie both keep 0.5.
            Assert.False(await host.Local.IsCleaningRequired());
            Assert.Equal(0, await host.Local.CompletionForAssetAsync(expired));
            Assert.Equal(0.5, await host.Local.CompletionForAssetAsync(live), 6);
            Assert.Equal(0.5, await host.Local.CompletionForAssetAsync(Movie("mv1")), 6);
        }
    }
}
