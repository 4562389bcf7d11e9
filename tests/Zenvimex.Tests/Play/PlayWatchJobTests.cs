/*
 * Drives the whole app through AndroidHost.Host. Each test starts a host and signs in, then sends
 * text commands (type, key, tap, advance, wait) through Do, which returns a dump of the screen.
 * Each test checks that dump either as one string or line by line through Lines. The leading
 * spaces in expected lines are part of the match, so they also fix how deeply a view sits in the
 * dump. Each host is disposed by its using block, so the next test starts from a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Xunit;
using Zenvimex.Core;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The Play app's jobs of watching and finding (kids, library, collection, synopsis, playback,
    /// live TV and its channels, search) from the app's start through the host, against the server
    /// stand-in, with the remote's keys.
    /// </summary>
    public class PlayWatchJobTests
    {
        /// <summary>
        /// Splits on Environment.NewLine, the same separator the expected strings are built with.
        /// This lets Contains and Equal match whole lines, so a line that gains a suffix such as "
        /// selected" or " focused" no longer matches.
        /// </summary>
        static string[] Lines(string screen)
        {
            return screen.Split(Environment.NewLine);
        }

        /// <summary>
        /// Signs in with the keyboard. Enter after the username moves on, and enter after the
        /// password submits. The caller owns the returned host and must dispose it.
        /// </summary>
        static AndroidHost.Host StartSignedIn()
        {
            var host = AndroidHost.Host.Start("play");
            host.Do("type LoginView_Username anna");
            host.Do("key enter");
            host.Do("type LoginView_Password sunflower42");
            // The first two dump lines must be the main activity and then the Home fragment. A
            // failed sign-in therefore stops the test here rather than at a later, less telling
            // assertion.
            Assert.StartsWith("activity MainView (MainViewModel)" + Environment.NewLine + "fragment HomeView", host.Do("key enter"));
            return host;
        }

        [Fact]
        public void SearchFindsTheTypedTextKeepsItAsARecentSearchAndSaysWhenNothingMatches()
        {
            using (var host = StartSignedIn())
            {
                // Opens the search screen before anything is typed into searchView.
                host.Do("key search");
                host.Do("type searchView harbour");
                // Typing alone does not run the search; the enter key submits it and returns the
                // results.
                var found = Lines(host.Do("key enter"));
                Assert.Contains("    TextView \"The Quiet Harbour\"", found);
                Assert.Contains("    TextView \"Live: Harbour Cup Sailing\"", found);
                Assert.DoesNotContain("  TextView \"No results\"", found);

                host.Do("type searchView zzzz");
                var none = Lines(host.Do("key enter"));
                Assert.Contains("  TextView \"No results\"", none);
                // The zero count shows the results grid was emptied, not just covered by the
                // message.
                Assert.Contains("  HorizontalCarouselGridView 0 items", none);

                // An empty field lists the recent searches, newest first.
                var recent = host.Do("type searchView ");
                // The count of 2 and the order show that both submitted terms are kept and the
                // later one ("zzzz") comes first.
                Assert.Contains("  VerticalCarouselGridView 2 items" + Environment.NewLine + "    TextView \"zzzz\"" + Environment.NewLine + "    TextView \"harbour\"", recent);

                // The assist key reaches the launcher's own catcher, which closes at once.
                var assist = Lines(host.Do("key assist"));
                // Index 1 is the fragment line, so the search fragment is still the one shown
                // after the key.
                Assert.Equal("fragment PlayTVSearchView (PlayTVSearchViewModel)", assist[1]);
                Assert.DoesNotContain(assist, line => line.StartsWith("elsewhere", StringComparison.Ordinal));
            }
        }

        [Fact]
        public void KidsShowsTheKidsCanvasRows()
        {
            using (var host = StartSignedIn())
            {
                var kids = Lines(host.Do("tap Kids"));
                Assert.Equal("fragment KidsView (KidsCatalogViewModel)", kids[1]);
                // Equal compares order as well as content, so these three must be the only
                // four-space TextViews, in this order. Split('"')[1] takes the text between the
                // first pair of quotes.
                Assert.Equal(
                    new[] { "Kids channels", "Movies for kids", "Shows for kids" },
                    kids.Where(line => line.StartsWith("    TextView \"", StringComparison.Ordinal)).Select(line => line.Split('"')[1]));
            }
        }

        [Fact]
        public void TheLibraryFiltersInPlaceAndItsShowAllFilterOpensTheCollection()
        {
            using (var host = StartSignedIn())
            {
                // Taps by id; the back key at the end returns to the AnytimeView fragment this
                // opens.
                host.Do("tap menu3");
                var comedy = Lines(host.Do("tap Comedy"));
                // The filter applies in place: the same list marks Comedy selected and shrinks to
                // one item.
                Assert.Contains("    TextView \"Comedy\" selected", comedy);
                Assert.Contains("  VerticalCarouselListGridView 1 items", comedy);
                Assert.Contains("      #ci_Line1 TextView \"Double Shift\"", comedy);

                var all = Lines(host.Do("tap All movies"));
                // By contrast, this filter opens a new activity, so index 0, the activity line,
                // changes.
                Assert.Equal("activity CollectionView (CollectionCategoryTreeViewModel)", all[0]);
                Assert.Contains("    #gridView HorizontalCarouselGridView 14 items", all);

                // Back closes the collection activity and returns to the library fragment it came
                // from.
                Assert.Equal("fragment AnytimeView (AnytimeCategoryTreeViewModel)", Lines(host.Do("key back"))[1]);
            }
        }

        [Fact]
        public void TheSynopsisListsAShowsEpisodesBySeason()
        {
            using (var host = StartSignedIn())
            {
                // With the remote: the menu, down into Home's first row, along it to Station Nine.
                host.Do("key down");
                // Two downs reach the first row, and three rights move along it; centre then opens
                // the synopsis.
                host.Do("key down");
                host.Do("key right");
                host.Do("key right");
                host.Do("key right");
                var synopsis = host.Do("key centre");
                // For a show, the Episodes button takes focus, and neither a watch button nor a
                // blocked message is shown.
                Assert.Contains("#showEpisodesButton Button \"Episodes\" focused", synopsis);
                Assert.DoesNotContain("watchButton", synopsis);
                Assert.DoesNotContain("watchBlockedMessage", synopsis);

                var episodes = Lines(host.Do("key centre"));
                // The list holds two items at its top level, with a Season 2 heading and the
                // episode Night Bus nested one level deeper.
                Assert.Contains("  #episodeList VerticalCarouselGridView 2 items", episodes);
                Assert.Contains("    TextView \"Season 2\"", episodes);
                Assert.Contains("      TextView \"Night Bus\"", episodes);

                // Back from the list returns focus to the Episodes button rather than leaving the
                // synopsis.
                Assert.Contains("#showEpisodesButton Button \"Episodes\" focused", host.Do("key back"));
                // Reopens the list, moves down one entry and picks it, which asks for a PIN.
                host.Do("key centre");
                host.Do("key down");
                Assert.Contains("TextView \"Enter your PIN\"", host.Do("key centre"));
                host.Do("key 1");
                host.Do("key 2");
                host.Do("key 3");
                // The fourth digit completes the PIN without an enter key, and the player starts
                // at once.
                var playing = host.Do("key 4");
                Assert.StartsWith("activity PlayerActivity", playing);
                Assert.Contains("#player_episode TextView \"The Locked Shed\"", playing);
            }
        }

        [Fact]
        public void AMovieOutsideTheSubscriptionSaysSoAndDoesNotPlay()
        {
            // Starts without StartSignedIn because another account is used; its sign-in is not
            // asserted.
            using (var host = AndroidHost.Host.Start("play"))
            {
                host.Do("type LoginView_Username cleo");
                host.Do("key enter");
                host.Do("type LoginView_Password meadowlark3");
                host.Do("key enter");
                var synopsis = host.Do("tap Northern Static");
                Assert.Contains("#watchBlockedMessage TextView \"This is not part of your subscription.\"", synopsis);
                // Centre on the blocked title leaves the synopsis activity on top, so no player
                // starts.
                Assert.StartsWith("activity SynopsisView", host.Do("key centre"));
            }
        }
        [Fact]
        public void PlaybackPausesFastForwardsAndAsksWhetherSomeoneIsStillWatching()
        {
            using (var host = StartSignedIn())
            {
                // A movie's page offers no episodes.
                Assert.DoesNotContain("showEpisodesButton", host.Do("tap Northern Static"));
                // Centre presses the page's focused button and starts the player.
                host.Do("key centre");
                host.Do("advance 1");
                var playing = host.Do("advance 125");
                Assert.Contains("#player_duration TextView \"01h 54m\"", playing);
                // 1 s plus 125 s is 126 s of play, shown as 02m.
                Assert.Contains("#player_position TextView \"02m\"", playing);
                Assert.Contains("#player_state TextView \"PLAYING\"", playing);

                Assert.Contains("#player_state TextView \"PAUSED\"", host.Do("key playpause"));
                // Right while paused starts fast-forwarding at 2x, and each further right raises
                // the speed, here to 4x.
                var forward = host.Do("key right");
                Assert.Contains("#player_state TextView \"FAST_FORWARDING\"", forward);
                Assert.Contains("PhxTextView \"2x\"", forward);
                Assert.Contains("PhxTextView \"4x\"", host.Do("key right"));
                host.Do("key playpause");

                // 14400 s is four hours of advanced time, after which the prompt must be on
                // screen.
                var asked = host.Do("advance 14400");
                Assert.Contains("TextView \"Are you still watching?\"", asked);
            }
        }

        [Fact]
        public void AMoviesPreRollPlaysFirstAndASeekPastItsMidRollPlaysThatBeforeGoingOn()
        {
            using (var host = StartSignedIn())
            {
                // The list is read under the same lock, in case the messenger delivers on another
                // thread.
                var heard = new List<string>();
                // The MvvmCross messenger keeps only weak references to subscribers by default, so
                // the token is held until its Dispose at the end keeps the subscription alive.
                var token = Mvx.Resolve<IMvxMessenger>().Subscribe<AnalyticsMessage>(m =>
                {
                    lock (heard)
                    {
                        if (m.EventId.StartsWith("PlayerAd", StringComparison.Ordinal)) heard.Add(m.EventId);
                    }
                });
                host.Do("tap The Quiet Harbour");
                host.Do("key centre");
                var preRoll = host.Do("advance 1");
                Assert.Contains("#player_ad TextView \"Advertisement\"", preRoll);
                // The stream lasts 01h 53m 30s, 90 s of it ads.
                Assert.Contains("#player_duration TextView \"01h 52m\"", preRoll);

                // 02m 15s into the stream, 30 s of them the pre-roll.
                var programme = host.Do("advance 135");
                Assert.DoesNotContain("#player_ad", programme);
                // The pre-roll's 30 s are not counted in the programme position, so about 105 s of
                // programme is shown as 01m.
                Assert.Contains("#player_position TextView \"01m\"", programme);

                // A seek to 20m of the stream, past the unwatched mid-roll (10m 30s to 11m 30s): asked
                // of the view model as trick play asks it (whose pace is the wall clock's). The
                // mid-roll plays first, 10m into the programme, then the seek goes on (18m 30s).
                var player = (PlayerViewModel)((IMvxBindingContextOwner)host.Process.TopActivity).BindingContext.DataContext;
                player.SeekStartCommand.Execute(TimeSpan.FromMinutes(20));
                var midRoll = host.Do("wait");
                Assert.Contains("#player_ad TextView \"Advertisement\"", midRoll);
                // The mid-roll starts at 10m 30s of the stream; minus the 30 s pre-roll, that is
                // 10m of programme.
                Assert.Contains("#player_position TextView \"10m\"", midRoll);

                host.Do("advance 1"); // buffered after the seek
                var after = host.Do("advance 60");
                Assert.DoesNotContain("#player_ad", after);
                // After the 60 s mid-roll, the seek lands at 20m of the stream. Minus 90 s of ads,
                // that is 18m 30s of programme, shown as 18m.
                Assert.Contains("#player_position TextView \"18m\"", after);
                lock (heard)
                {
                    // Exactly two start and end pairs, in order: the pre-roll, then the mid-roll.
                    Assert.Equal(new[] { "PlayerAdStart", "PlayerAdEnd", "PlayerAdStart", "PlayerAdEnd" }, heard);
                }
                token.Dispose();
            }
        }

        [Fact]
        public void AnEpisodeResumesWhereItWasLeftAndAtItsEndTheNextOnePlays()
        {
            using (var host = StartSignedIn())
            {
                // An episode already part watched focuses a Resume button on its page.
                Assert.Contains("#watchButton Button \"Resume\" focused", host.Do("tap S1 E3, Zen Drama"));
                host.Do("key centre");
                var resumed = host.Do("advance 1");
                Assert.Contains("#player_episode TextView \"Storm Warning\"", resumed);
                Assert.Contains("#player_position TextView \"27m\"", resumed);
                // 961 s past the resume point the next-episode notice is not yet shown; it appears
                // 100 s later.
                Assert.DoesNotContain("#next_episode", host.Do("advance 960"));
                Assert.Contains("#next_episode TextView \"Next episode soon\"", host.Do("advance 100"));

                // At the end the queued episode plays from its start.
                Assert.Contains("#player_episode TextView \"Lights Out\"", host.Do("advance 40"));
                // One second into the queued episode, its position restarts at 00m and it is
                // playing.
                var next = host.Do("advance 1");
                Assert.Contains("#player_position TextView \"00m\"", next);
                Assert.Contains("#player_state TextView \"PLAYING\"", next);
            }
        }
    }
}
