/*
 * Drives the Go app's browsing screens end to end through the host. The host takes text commands
 * such as tap, type, back, wait, scroll and advance, and returns the resulting screen as indented
 * text lines. Each test signs in with SignedIn, navigates, and asserts on that text. Some tests
 * also reach into the live view models or views through the top activity's shown fragments.
 * TapMenu and the tab checks sleep before tapping because faster taps are dropped. Each test opens
 * and disposes its own host in a using block.
 */
using System.Linq;
using System.Threading;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Exoplayer2;
using MvvmCross.Binding.BindingContext;
using Xunit;
using Zenvimex.Core.Carousels;
using Zenvimex.Go.Core.Droid;

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// The Go app's browsing jobs through the host, against the server stand-in: home rows, the
    /// promo row, live TV's set-top box recording, the on-demand tree, kids and search.
    /// </summary>
    public class GoBrowseJobTests
    {
        /// <summary>
        /// Starts a new app and signs in from the marketing screen. The caller owns the returned
        /// host and must dispose it, which every test does with using.
        /// </summary>
        static AndroidHost.Host SignedIn(string username = "anna", string password = "sunflower42")
        {
            var host = AndroidHost.Host.Start("go");
            host.Do("tap MarketingLoginButton");
            host.Do("type UsernameEdit " + username);
            host.Do("type PasswordEdit " + password);
            host.Do("tap LoginButton");
            return host;
        }

        /// <summary>The menu takes one tap a second (its command drops faster ones).</summary>
        static string TapMenu(AndroidHost.Host host, string item)
        {
            // The sleep puts the drawer tap at least a second after the previous tap, including
            // the login tap. Without it the drawer tap could be dropped and the item tap would
            // miss the menu.
            Thread.Sleep(1000);
            host.Do("tap drawerButton");
            // Returns the screen after the item tap, which is the destination callers assert on.
            return host.Do("tap " + item);
        }

        static string FirstTitle(string screen)
        {
            // Screen lines are indented, so they are trimmed before matching. First throws when no
            // carousel title line exists, so the test fails here rather than getting null. For
            // example, a screen whose top tile line is '  #carouselItemLine1 TextView "X"' gives
            // that line without its indent.
            return screen.Split('\n').Select(x => x.Trim()).First(x => x.StartsWith("#carouselItemLine1"));
        }

        [Fact]
        public void TheRowsSeeAllTileOpensItsCollectionAndAHomeTileOpensItsSynopsis()
        {
            using (var host = SignedIn())
            {
                // The "New movies" row ends in a see-all tile: every movie, the latest first, under
                // the row's title, with the sort options of its category.
                host.Do("wait");
                // The preceding wait lets the home screen settle so the see-all tile is present to
                // tap.
                var collection = host.Do("tap See all");
                Assert.StartsWith("activity CollectionView (CollectionCategoryTreeViewModel)", collection);
                Assert.Contains("#navBarTitle TextView \"New movies\"", collection);
                // The item count and the first title check the default order. Tapping POPULAR then
                // reorders the same list, so a different title leads.
                Assert.Contains("#carousels CategoryTreeRecyclerView 14 items", collection);
                Assert.Equal("#carouselItemLine1 TextView \"Northern Static\"", FirstTitle(collection));
                Assert.Equal("#carouselItemLine1 TextView \"Iron Meadow\"", FirstTitle(host.Do("tap POPULAR")));

                // Back leaves the collection activity and returns to the home fragment, where a
                // tile is tapped by its visible title.
                Assert.Contains("fragment HomeView (HomeCatalogViewModel)", host.Do("back"));
                var synopsis = host.Do("tap Skyward Bound");
                Assert.Contains("fragment SynopsisView (SynopsisViewModel)", synopsis);
                Assert.Contains("#AssetTitle TextView \"Skyward Bound\"", synopsis);
                Assert.Contains("#DetailsText TextView \"A glider pilot and her grandfather cross the salt flats.\"", synopsis);

                // A programme on now opens its synopsis from the guide, ready to watch.
                host.Do("back");
                // The On now row is read from the home fragment's binding context instead of
                // through screen text, so the expected title can come from the item itself. Single
                // fails the test if the home fragment or the row is missing or appears twice.
                var onNow = ((HomeCatalogViewModel)((IMvxBindingContextOwner)host.Process.TopActivity.ShownFragments.Select(x => x.Key).OfType<HomeView>().Single()).BindingContext.DataContext)
                    .Items.Cast<CatalogViewModel>().Single(x => x.Title == "On now");
                // Runs the row's select command on its first item directly; the next wait returns
                // the screen once the item's page has opened.
                onNow.SelectCommand.Execute(onNow.Items[0]);
                var programme = host.Do("wait");
                // The expected title is built from the item's Line1, so the check holds for
                // whichever programme is on now.
                Assert.Contains("#AssetTitle TextView \"" + ((CatalogItemViewModel)onNow.Items[0]).Line1 + "\"", programme);
                Assert.Contains("#WatchNowButton Button \"Watch now\"", programme);
            }
        }

        [Fact]
        public void APromoTileShownForTheDwellTimePlaysItsPreviewMutedInTheTileUnlessRatedAboveTheParentalLevel()
        {
            using (var host = SignedIn())
            {
                // Checks that the promo row is on screen before its view models are read.
                Assert.Contains("#carouselItemLine1 TextView \"New this week\"", host.Screen);
                var home = host.Process.TopActivity.ShownFragments.Select(x => x.Key).OfType<HomeView>().Single();
                // The first home row is the promo row. Its items are kept in a list so their
                // playback state can be read again after each later host command.
                var featured = ((HomeCatalogViewModel)((IMvxBindingContextOwner)home).BindingContext.DataContext).Items.Cast<CatalogViewModel>().First().Items.Cast<PromoCatalogItemViewModel>().ToList();
                Assert.Equal(4, featured.Count);
                // Before any scroll, no tile has started counting down.
                Assert.All(featured, x => Assert.Equal(PromoPlaybackState.IDLE, x.PromoPlaybackState));

                // Once the page stops scrolling, the tiles it shows count down the dwell time (3 s).
                host.Do("scroll carousels");
                // A single scroll-and-stop puts every visible promo tile into COUNTDOWN together.
                Assert.All(featured, x => Assert.Equal(PromoPlaybackState.COUNTDOWN, x.PromoPlaybackState));

                // Then the M-rated promotions play in their tiles, muted; anna's level is M, so the
                // MA15+ ones stay ready without a player.
                var playing = host.Do("advance 4");
                // The four seconds advanced pass the dwell time. The expected states follow the
                // row's order, so reordering the promotions in the server's data changes this
                // array.
                Assert.Equal(new[] { PromoPlaybackState.PLAYING, PromoPlaybackState.PLAYING, PromoPlaybackState.READY, PromoPlaybackState.READY }, featured.Select(x => x.PromoPlaybackState));
                // Counts one player fragment line per playing tile, matching the two PLAYING
                // states.
                Assert.Equal(2, playing.Split('\n').Count(x => x.Trim() == "fragment MELVOTRAExoPlayer"));
                host.Do("advance 1");
                // FindViewById returns the first match, so the inner carousel found inside the
                // page's carousels list belongs to the first row, which is the promo row.
                var tiles = host.Process.TopActivity.Window.DecorView.FindViewById<RecyclerView>(Resource.Id.carousels).FindViewById<RecyclerView>(Resource.Id.carousel);
                // Keeps only tile views whose player_holder has a child, meaning a player is
                // attached. It then reads each tile's second text line, which holds the title for
                // these tiles.
                var previews = Enumerable.Range(0, tiles.ChildCount).Select(tiles.GetChildAt)
                    .Where(x => x.FindViewById<ViewGroup>(Resource.Id.player_holder).ChildCount > 0)
                    .Select(x => x.FindViewById<TextView>(Resource.Id.carouselItemLine2).Text);
                Assert.Equal(new[] { "Northern Static", "Harbour Street" }, previews);
                // Every player created must be ready, set to play, muted at volume 0 and on a
                // preview manifest. A full-length or audible preview fails here.
                Assert.All(ExoPlayerHost.Players, x =>
                {
                    Assert.Equal(Player.StateReady, x.PlaybackState);
                    Assert.True(x.PlayWhenReady);
                    Assert.Equal(0f, x.Volume);
                    Assert.EndsWith("-preview.mpd", x.MediaSource.Uri.ToString());
                });

                // A promotion opens its title: a show's page lists its seasons' episodes, and an
                // episode opens its own page, which plays it.
                var show = host.Do("tap Season 2 now streaming");
                Assert.Contains("#AssetTitle TextView \"Harbour Street\"", show);
                // The expected block joins lines with Environment.NewLine and depends on child
                // views being indented by four spaces.
                Assert.Contains("#Episodes CatalogListRecyclerView 2 items" + System.Environment.NewLine + "    #CatalogTitle TextView \"Season 1\"" + System.Environment.NewLine + "    #carousel CatalogItemRecyclerView 4 items", show);
                var episode = host.Do("tap S1 E2, Zen Drama");
                Assert.Contains("#EpisodeTitle TextView \"The New Tenant\"", episode);
                // Watch now on the episode page starts the fullscreen player as a new activity.
                Assert.StartsWith("activity FullscreenPlayerActivity (PlayerViewModel)", host.Do("tap Watch now"));
            }
        }

        [Fact]
        public void TheIqButtonRecordsOnTheUsersSetTopBoxAndAUserWithoutOneIsTold()
        {
            using (var host = SignedIn())
            {
                // TapMenu's sleep also keeps the drawer tap clear of the login tap.
                TapMenu(host, "Live TV");
                // The default account has a paired box, so the IQ tap records at once and the
                // button turns selected.
                Assert.Contains("#IqImageButton ImageView selected", host.Do("tap IqImageButton"));
            }

            // The second account runs in a fresh host, so nothing from the first account's session
            // carries over.
            using (var host = SignedIn("cara", "meadowlark3"))
            {
                TapMenu(host, "Live TV");
                var refused = host.Do("tap IqImageButton");
                Assert.Contains("#MessageText TextView \"No set-top box is paired with your account.\"", refused);
            }
        }

        [Fact]
        public void AnytimeShowsACarouselPerCategoryAndATabFiltersToThatCategory()
        {
            using (var host = SignedIn())
            {
                // Anytime opens with every tab and one carousel per category.
                var anytime = TapMenu(host, "Anytime");
                Assert.Contains("#Tabs AnytimeTabsRecyclerView 7 items", anytime);
                Assert.Contains("#carousels CategoryTreeRecyclerView 5 items", anytime);

                // The tabs take one tap half a second.
                Thread.Sleep(600);
                // A Drama title that is present and a non-drama title that is absent together show
                // the list was filtered, not only reordered.
                var drama = host.Do("tap Drama");
                Assert.Contains("#carousels CategoryTreeRecyclerView 4 items", drama);
                Assert.Contains("#carouselItemLine1 TextView \"Paper Lanterns\"", drama);
                Assert.DoesNotContain("Iron Meadow", drama);

                // The toolbar's trees: TV shows opens its own.
                Assert.Contains("#Tabs AnytimeTabsRecyclerView 4 items" + System.Environment.NewLine + "    TextView \"All shows\"", host.Do("tap TV Shows"));
            }
        }

        [Fact]
        public void AFilterGroupTabOpensItsOptionsAndAnOptionFiltersTheCategory()
        {
            using (var host = SignedIn())
            {
                TapMenu(host, "Anytime");
                // A filter-group tab opens a popup of its options instead of filtering straight
                // away.
                var options = host.Do("tap Thriller & Sci-Fi");
                Assert.Contains("#FilterOptions MvxRecyclerView 2 items" + System.Environment.NewLine + "    TextView \"Thriller\"" + System.Environment.NewLine + "    TextView \"Sci-Fi\"", options);

                // Picking an option closes the popup and shows the option's titles.
                var scifi = host.Do("tap Sci-Fi");
                // The popup is gone once an option is picked.
                Assert.DoesNotContain("#FilterOptions", scifi);
                Assert.Contains("#carousels CategoryTreeRecyclerView 1 items", scifi);
                Assert.Contains("#carouselItemLine1 TextView \"Northern Static\"", scifi);
                Assert.DoesNotContain("Last Train to Wexley", scifi);
            }
        }

        [Fact]
        public void KidsShowsTheKidsRowsAndAKidsTileOpensItsSynopsis()
        {
            using (var host = SignedIn())
            {
                var kids = TapMenu(host, "Kids");
                // Kids opens as its own activity, not as a fragment of the main screen, and the
                // main rows' titles do not appear in it.
                Assert.StartsWith("activity KidsView (KidsViewModel)", kids);
                Assert.Contains("#CatalogTitle TextView \"Movies for kids\"", kids);
                Assert.DoesNotContain("Iron Meadow", kids);

                var synopsis = host.Do("tap Rustle and the Moon Kite");
                Assert.Contains("#AssetTitle TextView \"Rustle and the Moon Kite\"", synopsis);
            }
        }

        [Fact]
        public void SearchSuggestsTermsFindsTitlesFindsNothingForANonsenseTermAndKeepsRecentSearches()
        {
            using (var host = SignedIn())
            {
                Assert.Contains("#search_src_text EditText hint=\"Search movies, shows and channels\"", host.Do("tap Search"));
                // Typing a partial term shows suggested terms before any search runs.
                var suggested = host.Do("type search_src_text Harbour");
                Assert.Contains("#SearchTerms MvxRecyclerView 2 items", suggested);
                // Enter runs the search. The screen is split at the results list so the title must
                // appear among the results, not only among the suggestions.
                Assert.Contains("TextView \"The Quiet Harbour\"", host.Do("key enter").Split("#SearchResults")[1]);
                Assert.Contains("#AssetTitle TextView \"The Quiet Harbour\"", host.Do("tap The Quiet Harbour"));
                host.Do("back");

                // Typing replaces the box's text with a term that the checks below expect to find
                // nothing.
                host.Do("type search_src_text zzqx");
                var none = host.Do("key enter");
                Assert.Contains("#SearchResults MvxRecyclerView 0 items", none);
                Assert.Contains("#SearchMessage TextView \"Search is not available right now. Please try again.\"", none);

                // Emptying the query lists recent searches with the latest first, which is why
                // zzqx comes before Harbour.
                var recent = host.Do("type search_src_text ");
                Assert.Contains("#SearchTerms MvxRecyclerView 2 items" + System.Environment.NewLine + "    TextView \"zzqx\"" + System.Environment.NewLine + "    TextView \"Harbour\"", recent);
            }
        }
    }
}
