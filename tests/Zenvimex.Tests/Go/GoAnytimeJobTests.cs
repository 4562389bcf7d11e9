using System.Linq;
using System.Threading;
using Xunit;

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// The Go app's on-demand tree through the host: the sort options (tablets) and the A-Z jump bar.
    /// </summary>
    public class GoAnytimeJobTests
    {
        static AndroidHost.Host SignedInAnytime(params string[] launch)
        {
            var host = AndroidHost.Host.Start("go", launch);
            host.Do("tap MarketingLoginButton");
            host.Do("type UsernameEdit anna");
            host.Do("type PasswordEdit sunflower42");
            host.Do("tap LoginButton");
            Thread.Sleep(1000);
            host.Do("tap drawerButton");
            host.Do("tap Anytime");
            return host;
        }

        static string[] Titles(string screen)
        {
            return screen.Split('\n').Select(x => x.Trim()).Where(x => x.StartsWith("#carouselItemLine1")).ToArray();
        }

        [Fact]
        public void OnATabletTheSortOptionsReorderTheCategory()
        {
            using (var host = SignedInAnytime("tablet"))
            {
                var comedy = host.Do("tap Comedy");
                Assert.Contains("#SortOptions MvxRecyclerView 2 items", comedy);
                Assert.Equal(new[] { "#carouselItemLine1 TextView \"The Pebble Collectors\"", "#carouselItemLine1 TextView \"Double Shift\"" }, Titles(comedy));

                Assert.Equal(new[] { "#carouselItemLine1 TextView \"Double Shift\"", "#carouselItemLine1 TextView \"The Pebble Collectors\"" }, Titles(host.Do("tap POPULAR")));
            }
        }

        [Fact]
        public void TheAToZJumpBarScrollsToTheLettersRowAndALetterWithoutTitlesLeavesTheList()
        {
            using (var host = SignedInAnytime())
            {
                // One row a letter: its header, then its titles (the rows' titles load after the rows).
                Assert.Contains("#carousels CategoryTreeRecyclerView 26 items", host.Do("tap A-Z"));

                // A, C, D, F, I and L come before M: six headers and their six titles.
                Assert.Contains("#carousels CategoryTreeRecyclerView 26 items scrolled to 12", host.Do("touch jumpBar M"));
                Assert.Contains("#carousels CategoryTreeRecyclerView 26 items scrolled to 12", host.Do("touch jumpBar B"));
            }
        }
    }
}
