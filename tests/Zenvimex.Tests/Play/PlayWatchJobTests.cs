using System;
using System.Linq;
using Xunit;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The Play app's jobs of watching and finding (kids, library, collection, synopsis, playback,
    /// live TV and its channels, search) from the app's start through the host, against the server
    /// stand-in, with the remote's keys.
    /// </summary>
    public class PlayWatchJobTests
    {
        static string[] Lines(string screen)
        {
            return screen.Split(Environment.NewLine);
        }

        static AndroidHost.Host StartSignedIn()
        {
            var host = AndroidHost.Host.Start("play");
            host.Do("type LoginView_Username anna");
            host.Do("key enter");
            host.Do("type LoginView_Password sunflower42");
            Assert.StartsWith("activity MainView (MainViewModel)" + Environment.NewLine + "fragment HomeView", host.Do("key enter"));
            return host;
        }

        [Fact]
        public void SearchFindsTheTypedTextKeepsItAsARecentSearchAndSaysWhenNothingMatches()
        {
            using (var host = StartSignedIn())
            {
                host.Do("key search");
                host.Do("type searchView harbour");
                var found = Lines(host.Do("key enter"));
                Assert.Contains("    TextView \"The Quiet Harbour\"", found);
                Assert.Contains("    TextView \"Live: Harbour Cup Sailing\"", found);
                Assert.DoesNotContain("  TextView \"No results\"", found);

                host.Do("type searchView zzzz");
                var none = Lines(host.Do("key enter"));
                Assert.Contains("  TextView \"No results\"", none);
                Assert.Contains("  HorizontalCarouselGridView 0 items", none);

                // An empty field lists the recent searches, newest first.
                var recent = host.Do("type searchView ");
                Assert.Contains("  VerticalCarouselGridView 2 items" + Environment.NewLine + "    TextView \"zzzz\"" + Environment.NewLine + "    TextView \"harbour\"", recent);

                // The assist key reaches the launcher's own catcher, which closes at once.
                var assist = Lines(host.Do("key assist"));
                Assert.Equal("fragment PlayTVSearchView (PlayTVSearchViewModel)", assist[1]);
                Assert.DoesNotContain(assist, line => line.StartsWith("elsewhere", StringComparison.Ordinal));
            }
        }
    }
}
