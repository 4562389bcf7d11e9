/*
 * Drives the Go app through AndroidHost.Host from its launcher, signing in with one of three test
 * accounts, then working the synopsis deck, the watchlist rail, PIN and package checks, casting,
 * downloads, playback errors, continue watching and the still-watching timeout. The tests read the
 * host's text dump of activities, fragments and views line by line through Lines and WatchlistRow.
 * Where the dump holds no value, they reach into live view models or ExoPlayerHost instead. A
 * second class, at the core against the shared headend process, checks that the app's start clears
 * expired continue-watching records.
 */
using System;
using System.Linq;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Exoplayer2;
using Xunit;
using Zenvimex.Go.Core.Droid;
using GoResource = Zenvimex.Go.Core.Droid.Resource;

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// The Go app's watching jobs through the host, from its start: synopsis, playback, cast,
    /// continue watching, watchlist and downloads.
    /// </summary>
    public class GoWatchJobTests
    {
        /// <summary>
        /// Starts the app and fills in the login form; if any step throws, the host is disposed
        /// before rethrowing, because the caller's using block never receives it.
        /// </summary>
        static AndroidHost.Host SignIn(string user = "anna", string password = "sunflower42")
        {
            var host = AndroidHost.Host.Start("go");
            try
            {
                host.Do("tap MarketingLoginButton");
                host.Do("type UsernameEdit " + user);
                host.Do("type PasswordEdit " + password);
                host.Do("tap LoginButton");
                return host;
            }
            catch
            {
                host.Dispose();
                throw;
            }
        }

        static string[] Lines(string screen, string start)
        {
            // Trimming makes nested views' indentation irrelevant, and the ordinal comparison
            // matches the prefix exactly, whatever the culture.
            return screen.Split('\n').Select(x => x.Trim()).Where(x => x.StartsWith(start, StringComparison.Ordinal)).ToArray();
        }

        /// <summary>Taps a title like this one on the synopsis page on top of the deck.</summary>
        static string TapSimilar(AndroidHost.Host host, string title)
        {
            // Opens the synopsis of the page on top, then clicks the matching TextView in its
            // YmalAssets list straight on the view; Single throws if the title is missing or
            // appears twice.
            host.Do("tap More info");
            var page = ((SynopsisDeckView)host.Process.TopActivity).CurrentFragment.View;
            var list = (ViewGroup)page.FindViewById(GoResource.Id.YmalAssets);
            Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).OfType<TextView>().Single(x => x.Text == title).PerformClick();
            // The screen is read after a wait so it reflects the page the click opened.
            return host.Do("wait");
        }

        [Fact]
        public void TheSynopsisDeckRecyclesItsPagesPastFiveAndGoesBackThroughThem()
        {
            using (var host = SignIn())
            {
                // The first page is Double Shift, opened from home.
                var screen = host.Do("tap Double Shift");
                var titles = new[] { "Double Shift", "The Pebble Collectors" };
                // Five more pages make six in all, alternating titles[page % 2]: Pebble Collectors
                // on pages 2, 4 and 6 and Double Shift on pages 3 and 5.
                for (int page = 1; page < 6; page++)
                {
                    screen = TapSimilar(host, titles[page % 2]);
                }

                // The sixth page recycles the second page's view model; its page is on top.
                Assert.Equal("#AssetTitle TextView \"The Pebble Collectors\"", Lines(screen, "#AssetTitle").Last());
                // Each back removes the top page, leaving 5, 4, 3 and then 2 SynopsisView
                // fragments; page n shows titles[(n - 1) % 2], so page 5 shows titles[0], Double
                // Shift.
                for (int page = 5; page > 1; page--)
                {
                    screen = host.Do("back");
                    Assert.Equal(page, Lines(screen, "fragment SynopsisView").Length);
                    Assert.Equal("#AssetTitle TextView \"" + titles[(page - 1) % 2] + "\"", Lines(screen, "#AssetTitle").Last());
                }

                // This back leaves page one, and the next closes the deck and returns to the main
                // screen.
                host.Do("back");
                Assert.StartsWith("activity MainView (MainViewModel)", host.Do("back"));
            }
        }

        static string[] WatchlistRow(string screen)
        {
            // Keeps the lines after the My watchlist title up to the next row title, then strips
            // the prefix and quotes to leave bare titles in row order; without that row the result
            // is empty.
            var lines = screen.Split('\n').Select(x => x.Trim()).SkipWhile(x => x != "#CatalogTitle TextView \"My watchlist\"").Skip(1).TakeWhile(x => !x.StartsWith("#CatalogTitle", StringComparison.Ordinal));
            return Lines(string.Join("\n", lines), "#carouselItemLine1").Select(x => x.Substring("#carouselItemLine1 TextView ".Length).Trim('"')).ToArray();
        }

        [Fact]
        public void TheWatchlistRailShowsTheServersListAndTheSynopsisAddsAndRemovesTitles()
        {
            using (var host = SignIn())
            {
                // Before any change, the rail holds the server's two titles in this order.
                Assert.Equal(new[] { "Station Nine", "Skyward Bound" }, WatchlistRow(host.Screen));

                host.Do("tap Double Shift");
                // Adding a title puts it at the front of the rail; removing Skyward Bound below
                // leaves the rest in order.
                Assert.Contains("#WatchListButton CheckBox \"Watchlist\" checked", host.Do("tap WatchListButton"));
                Assert.Equal(new[] { "Double Shift", "Station Nine", "Skyward Bound" }, WatchlistRow(host.Do("back")));

                host.Do("tap Skyward Bound");
                Assert.Contains("#WatchListButton CheckBox \"Watchlist\" unchecked", host.Do("tap WatchListButton"));
                Assert.Equal(new[] { "Double Shift", "Station Nine" }, WatchlistRow(host.Do("back")));
            }
        }

        [Fact]
        public void AClassifiedTitlePlaysAfterThePinAndATitleOutsideThePackageStaysLocked()
        {
            using (var host = SignIn())
            {
                // The default account's classified title asks for the PIN before it plays, and
                // each digit is tapped as its own key.
                host.Do("tap Last Train to Wexley");
                var pin = host.Do("tap Watch now");
                Assert.Contains("fragment PinView (PinViewModel)", pin);
                Assert.Contains("#TitleText TextView \"Enter your PIN\"", pin);
                foreach (var digit in "1234")
                {
                    host.Do("tap " + digit);
                }

                // After the fourth digit the player opens full screen with the title.
                var player = host.Do("wait");
                Assert.StartsWith("activity FullscreenPlayerActivity (PlayerViewModel)" + Environment.NewLine + "fragment MELVOTRAExoPlayer", player);
                Assert.Contains("#PlayerTitle PhxTextView \"Last Train to Wexley\"", player);
            }

            // For the second account the title lies outside its package: the synopsis shows the
            // lock and Watch now leaves the deck on top.
            using (var host = SignIn("carl", "meadowlark3"))
            {
                var synopsis = host.Do("tap Double Shift");
                Assert.Contains("#LockedImage ImageView", synopsis);
                Assert.StartsWith("activity SynopsisDeckView", host.Do("tap Watch now"));
            }
        }

        /// <summary>Puts a receiver on the network and picks it with the cast button.</summary>
        static void ConnectCast(AndroidHost.Host host)
        {
            // The receiver has to be on the network before the cast button's chooser can list it.
            host.Do("cast Living Room TV");
            Assert.Contains("dialog AlertDialog \"Cast to\"", host.Do("tap Cast"));
            host.Do("tap Living Room TV");
        }

        [Fact]
        public void AUserWithTheCastTierCastsToTheReceiverAndOneWithoutPlaysOnThePhone()
        {
            using (var host = SignIn())
            {
                ConnectCast(host);
                host.Do("tap Double Shift");
                // With the cast tier the title goes to the receiver and buffers; cast play makes
                // the receiver report playing while the phone stays on the synopsis deck.
                Assert.Contains("cast \"Living Room TV\" buffering Double Shift", host.Do("tap Watch now"));
                var playing = host.Do("cast play");
                Assert.Contains("cast \"Living Room TV\" playing Double Shift", playing);
                Assert.StartsWith("activity SynopsisDeckView", playing);
            }

            using (var host = SignIn("carl", "meadowlark3"))
            {
                // The second account connects the same way, yet the title plays on the phone and
                // no cast line appears in the dump.
                ConnectCast(host);
                host.Do("tap S2 E4, Zen Drama");
                var player = host.Do("tap Watch now");
                Assert.StartsWith("activity FullscreenPlayerActivity (PlayerViewModel)", player);
                Assert.DoesNotContain("cast \"", player);
            }
        }

        [Fact]
        public void AUserWithTheDownloadTierDownloadsATitleAndPlaysItOfflineAndOneWithoutIsNotOfferedTheDownload()
        {
            using (var host = SignIn())
            {
                host.Do("tap Double Shift");
                // Right after the tap, the status reads ReadyToPlay and the download button is
                // gone.
                var downloaded = host.Do("tap Download");
                Assert.Contains("#DownloadStatusText TextView \"ReadyToPlay\"", downloaded);
                Assert.DoesNotContain("#DownloadButton", downloaded);

                // Offline, no connection notice shows, and Watch now plays from the app's
                // files/downloads folder, a file that must exist on disk.
                Assert.DoesNotContain("No internet connection", host.Do("offline"));
                Assert.StartsWith("activity FullscreenPlayerActivity (PlayerViewModel)", host.Do("tap Watch now"));
                host.Do("advance 1");
                var player = Com.Google.Android.Exoplayer2.ExoPlayerHost.Players.Last();
                Assert.EndsWith("files/downloads/mv1011.mp4", player.MediaSource.Uri.Path);
                Assert.True(System.IO.File.Exists(player.MediaSource.Uri.Path));
                Assert.Equal(Com.Google.Android.Exoplayer2.Player.StateReady, player.PlaybackState);
            }

            using (var host = SignIn("carl", "meadowlark3"))
            {
                // Without the download tier the synopsis offers Watch now but no download button.
                var synopsis = host.Do("tap S2 E4, Zen Drama");
                Assert.Contains("#WatchNowButton", synopsis);
                Assert.DoesNotContain("#DownloadButton", synopsis);
            }
        }

        [Fact]
        public void ADownloadTileInEditModeDeletesTheDownloadAndItsFileAndTheSynopsisOffersTheDownloadAgain()
        {
            using (var host = SignIn())
            {
                host.Do("tap Double Shift");
                host.Do("tap Download");
                // The download queue holds only this item; its file path is kept to check the
                // deletion below.
                var item = MvvmCross.Platform.Mvx.Resolve<Zenvimex.Core.Interfaces.IDownloadManager>().Queue.Single();
                var file = item.DownloadPath;
                Assert.True(System.IO.File.Exists(file));

                // Two whole days and a minute left: the tile counts the whole days.
                ((Zenvimex.Core.Services.DownloadItem)item).PlayWindowClosesAt = DateTime.UtcNow.AddDays(2).AddMinutes(1);
                // A fresh tile over the item works out its ExpiryText from the moved play window.
                var expiring = new Zenvimex.Core.DownloadCarouselTileViewModel { Asset = (Zenvimex.Core.AssetBase)item };
                host.Do("wait");
                Assert.Equal("Expires in 2 days", expiring.ExpiryText);

                // This second tile is in edit mode; running its selection command on itself
                // deletes the file, and the synopsis offers the download again.
                var tile = new Zenvimex.Core.DownloadCarouselTileViewModel { Asset = (Zenvimex.Core.AssetBase)item, IsInEditMode = true };
                tile.SelectionCommand.Execute(tile);
                var synopsis = host.Do("wait");

                Assert.False(System.IO.File.Exists(file));
                Assert.Contains("#DownloadButton Button \"Download\"", synopsis);
                Assert.DoesNotContain("ReadyToPlay", synopsis);
            }
        }

        [Fact]
        public void AStreamThatCannotBeReachedShowsThePlayersErrorPrompt()
        {
            // The third account's stream points at a host that cannot be reached: one second of
            // playback brings the PE8100 prompt naming the URL, OK returns to the player and Close
            // to the deck.
            using (var host = SignIn("dora", "lanternfish7"))
            {
                host.Do("tap Double Shift");
                host.Do("tap Watch now");
                var prompt = host.Do("advance 1");
                Assert.Contains("fragment PromptView (PromptViewModel)", prompt);
                Assert.Contains("#TitleText TextView \"PE8100\"", prompt);
                Assert.Contains("#MessageText TextView \"Unable to connect to http://cdn.unreachable.invalid/stream/mv1011/", prompt);

                Assert.StartsWith("activity FullscreenPlayerActivity", host.Do("tap OK"));
                Assert.StartsWith("activity SynopsisDeckView", host.Do("tap Close"));
            }
        }

        [Fact]
        public void APausedTitleShowsFirstInTheContinueWatchingRowWithItsProgress()
        {
            using (var host = SignIn())
            {
                host.Do("tap Double Shift");
                host.Do("tap Watch now");
                // One second starts playback and 600 more pass before the pause, so the expected
                // progress is 600 / 5760, about 0.104, compared to one decimal place.
                host.Do("advance 1");
                host.Do("advance 600");
                host.Do("tap PlayPauseButton");
                Assert.StartsWith("activity SynopsisDeckView", host.Do("tap Close"));
                var back = host.Do("back");
                Assert.Contains("#CatalogTitle TextView \"Continue watching\"", back);
                // Splitting at the row's title makes the first carousel title after it the
                // continue-watching row's first tile.
                Assert.Equal("#carouselItemLine1 TextView \"Double Shift\"", Lines(back.Split("\"Continue watching\"")[1], "#carouselItemLine1")[0]);

                // The dump shows no progress, so the value is read from the live home view model.
                var home = host.Process.TopActivity.ShownFragments.Select(x => x.Key).OfType<HomeView>().Single();
                var row = ((Zenvimex.Core.Carousels.HomeCatalogViewModel)((MvvmCross.Binding.BindingContext.IMvxBindingContextOwner)home).BindingContext.DataContext)
                    .Items.Cast<Zenvimex.Core.Carousels.CatalogViewModel>().Single(x => x.Title == "Continue watching");
                Assert.Equal(600.0 / 5760, row.Items[0].Progress.Progress, 1);
            }
        }

        [Fact]
        public void AfterThreeHoursOfPlayingThePlayerAsksWhetherTheUserIsStillWatchingAndClosesUnanswered()
        {
            using (var host = SignIn())
            {
                host.Do("tap Double Shift");
                host.Do("tap Watch now");
                // A stream longer than the timeout (the device is told so before it loads).
                ExoPlayerHost.SetMedia(ExoPlayerHost.Players.Single().MediaSource.Uri.ToString(), TimeSpan.FromHours(8));
                // After 1 + 10000 seconds nothing is asked; 801 more make 10802, past three hours
                // (10800 seconds), and the prompt appears.
                host.Do("advance 1");
                Assert.DoesNotContain("Are you still watching?", host.Do("advance 10000"));
                var asked = host.Do("advance 801");
                Assert.Contains("#TitleText TextView \"Are you still watching?\"", asked);

                // Answering restarts the count, so 10801 seconds later the player asks again; left
                // unanswered through the six-second sleep, it closes to the home screen.
                Assert.DoesNotContain("Are you still watching?", host.Do("tap Continue watching"));
                Assert.Contains("Are you still watching?", host.Do("advance 10801"));
                System.Threading.Thread.Sleep(6000);
                Assert.StartsWith("activity MainView (MainViewModel)" + Environment.NewLine + "fragment HomeView", host.Do("wait"));
            }
        }
    }
}

namespace Zenvimex.Tests.Go
{
    using System.Threading.Tasks;
    using MvvmCross.Platform;
    using Phoenix.Core;
    using Zenvimex.API.Authentication;
    using Zenvimex.Core;
    using Zenvimex.Tests.Support;

    /// <summary>The rules the Go app's watching jobs rest on, at its core against the headend stand-in.</summary>
    public class GoWatchRulesTests : IClassFixture<AndroidHost.HeadendProcess>
    {
        /// <summary>
        /// Starts the core against the headend process that the class's tests share.
        /// </summary>
        public GoWatchRulesTests(AndroidHost.HeadendProcess server)
        {
            HeadendHost.StartGo(server);
        }

        [Fact]
        public async Task TheAppsStartCleansExpiredRecordsOutOfTheLocalContinueWatchingStore()
        {
            Assert.True((await Mvx.Resolve<IZenvimexAuthenticationSession>().Login("anna", "sunflower42")).Success);
            var local = Mvx.Resolve<ILocalContinueWatchingService>();
            // The record's expiresAt lies in the past, so once it is stored at half completion the
            // store reports that cleaning is required.
            var expired = ContinueWatchingHost.Asset("id='old' contentType='MOVIE' channelCode='ZMV' image='http://img.test/old.png' expiresAt='2001-01-01T00:00:00Z'");
            await local.UpdateCompletionAsync(expired, 0.5);
            Assert.True(await local.IsCleaningRequired());

            // Running the app's start has to remove the expired record, leaving no cleaning
            // required.
            await Mvx.Resolve<IApplicationLifecycleManager>().OnStartAsync();

            Assert.False(await local.IsCleaningRequired());
        }
    }
}
