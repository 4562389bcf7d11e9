using System;
using System.Linq;
using Xunit;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The Play app's recommendations row through the host: the box's apps post recommendations to
    /// the TV's recommendations service, which the app's RecommendationsService registers with, and
    /// the home canvas's recommendations row shows them.
    /// </summary>
    public class PlayRecommendationsJobTests
    {
        /// <summary>The lines of the home screen's recommendations row: its cards' lines.</summary>
        static string[] Row(string screen)
        {
            return screen.Split(Environment.NewLine).SkipWhile(line => line != "    TextView \"From your apps\"").Skip(1)
                .TakeWhile(line => line.StartsWith("      ", StringComparison.Ordinal) || line.StartsWith("    #gridView", StringComparison.Ordinal)).ToArray();
        }

        [Fact]
        public void TheBoxsAppsRecommendationsShowInTheHomeRowByTitleAndOpenTheirApp()
        {
            using (var host = AndroidHost.Host.Start("play"))
            {
                host.Do("type LoginView_Username anna");
                host.Do("key enter");
                host.Do("type LoginView_Password sunflower42");
                Assert.Empty(Row(host.Do("key enter")));

                // Only an app on the box can recommend.
                Assert.Throws<AndroidHost.CommandException>(() => host.Do("recommend org.example.nothing Hello"));
                host.Do("recommend org.example.weather Storm warning");
                host.Do("recommend org.example.radio Morning show");
                // The same recommendation again replaces it; the row is told of the changes after a pause.
                host.Do("recommend org.example.weather Storm warning");
                host.Do("advance 5");
                var row = Row(host.Do("wait"));

                // Equal scores: by title.
                Assert.Equal(
                    new[] { "#gridView HorizontalCarouselGridView 2 items", "#catalogitem_card_root LinearLayout", "#ci_Line1 TextView \"Morning show\"", "#ci_Line3 TextView \"Radio\"", "#catalogitem_card_root LinearLayout", "#ci_Line1 TextView \"Storm warning\"", "#ci_Line3 TextView \"Weather\"" },
                    row.Where(line => !line.EndsWith("ImageView", StringComparison.Ordinal)).Select(line => line.Trim()));

                Assert.Contains("elsewhere Intent { act=android.intent.action.MAIN cat=[android.intent.category.LAUNCHER] flg=0x10000000 pkg=org.example.weather }", host.Do("tap Storm warning"));
            }
        }
    }
}
