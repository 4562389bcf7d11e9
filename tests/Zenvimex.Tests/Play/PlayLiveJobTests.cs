using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The Play app's live TV through the host: a channel chosen in the guide plays on the page's
    /// player (an IP channel from the server, a free-to-air one from the TV's tuner after a scan),
    /// a channel above the viewer's classification asks for the PIN; and the TV channels settings
    /// choose which of the tuner's channels fills a slot of the guide.
    /// </summary>
    public class PlayLiveJobTests
    {
        static string[] Lines(string screen)
        {
            return screen.Split(Environment.NewLine);
        }

        static AndroidHost.Host SignIn(string user, string password)
        {
            var host = AndroidHost.Host.Start("play");
            host.Do("type LoginView_Username " + user);
            host.Do("key enter");
            host.Do("type LoginView_Password " + password);
            host.Do("key enter");
            return host;
        }

        /// <summary>Settings, TV channels, Scan, for the postcode 3000; back at the TV channels page.</summary>
        static string Scan(AndroidHost.Host host)
        {
            host.Do("tap menuToolbar2");
            host.Do("tap TV channels");
            host.Do("tap Scan");
            host.Do("type text_capture_input 3000");
            Assert.Contains("  TextView \"Scan complete\"", Lines(host.Do("key enter")));
            return host.Do("tap Cancel");
        }

        [Fact]
        public void AChannelChosenInTheGuidePlaysFromTheServerOrAfterAScanFromTheTuner()
        {
            using (var host = SignIn("anna", "sunflower42"))
            {
                // Before a scan there is no free channel to start with: nothing plays.
                Assert.Contains("  #live_state TextView \"INACTIVE\"", Lines(host.Do("tap menu2")));
                Assert.Contains("  fragment MELVOTRAExoPlayer", Lines(host.Do("tap Zen Kids")));
                Assert.Contains("  #live_state TextView \"PLAYING\"", Lines(host.Do("advance 1")));

                // Another channel: the menu goes and the player keeps the focus; Back pauses, then
                // brings the menu back.
                Assert.Contains("  #player_container FrameLayout focused", Lines(host.Do("tap Zen Sport")));
                host.Do("advance 1");
                Assert.Contains("  #live_state TextView \"PAUSED\"", Lines(host.Do("back")));
                Assert.Contains("  #menu2 TextView \"Live TV\" selected focused", Lines(host.Do("back")));

                Scan(host);
                host.Do("tap menu2");
                var tuned = Lines(host.Do("tap Zen One"));
                Assert.Contains("  fragment XSUFTATVPlayer", tuned);
                Assert.Contains("    LinearLayout selected", tuned);

                // The tuner locks on to the channel that the scan found: its video is there.
                Assert.Contains("  #live_state TextView \"PLAYING\"", tuned);
            }
        }

        [Fact]
        public void TheChannelChosenForASlotFillsItInTheGuide()
        {
            using (var host = SignIn("anna", "sunflower42"))
            {
                Scan(host);
                var slots = Lines(host.Do("tap Manage channels"));
                Assert.Contains("  #rowList VerticalCarouselGridView 2 items", slots);
                Assert.Contains("    PhxTextView \"Zen One\"", slots);

                // Slot 2 (LCN 7 or 70): the right key shows its other channel, the left key the first again.
                host.Do("key down");
                host.Do("key down");
                Assert.Contains("      PhxTextView \"Zen One HD\"", Lines(host.Do("key right")));
                Assert.Contains("      PhxTextView \"Zen One\"", Lines(host.Do("key left")));
                Assert.Contains("      PhxTextView \"Zen One HD\"", Lines(host.Do("key right")));
                host.Do("key back");
                Assert.Contains("    PhxTextView \"Zen One HD\"", Lines(host.Do("tap Manage channels")));
                host.Do("key back");

                var guide = Lines(host.Do("tap menu2"));
                Assert.Equal(
                    new[] { "Zen News", "Zen One HD", "Zen Drama" },
                    guide.SkipWhile(line => !line.Contains("#channel_list")).Where(line => line.Contains("TextView \"Zen")).Take(3).Select(line => line.Split('"')[1]));
            }
        }

        [Fact]
        public void AChannelAboveTheViewersClassificationAsksForThePinAndPlaysOnlyWithTheRightOne()
        {
            using (var host = SignIn("gwen", "willowbank5"))
            {
                host.Do("tap menu2");
                Assert.Contains("  TextView \"Enter your PIN to watch this programme.\"", Lines(host.Do("tap Zen Drama")));
                foreach (var digit in "111")
                {
                    host.Do("key " + digit);
                }

                var refused = Lines(host.Do("key 1"));
                Assert.Contains("  TextView \"2 attempts remaining\"", refused);
                Assert.Contains("  #live_state TextView \"INACTIVE\"", refused);
                Thread.Sleep(5000);
                host.Do("wait");
                foreach (var digit in "864")
                {
                    host.Do("key " + digit);
                }

                var played = Lines(host.Do("key 2"));
                Assert.DoesNotContain("dialog PhxDialog", played);
                Assert.Contains("  fragment MELVOTRAExoPlayer", played);
                Assert.Contains("  #live_state TextView \"PLAYING\"", Lines(host.Do("advance 1")));
            }
        }
    }
}
