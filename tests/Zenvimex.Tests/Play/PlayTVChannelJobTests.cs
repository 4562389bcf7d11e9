using System;
using System.Linq;
using MvvmCross.Platform;
using Phoenix.Core;
using Xunit;
using Zenvimex.Play.Core;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The Play app's TV channels through the host: a scan of the TV's tuner (the host's stand-in of
    /// it and of the TV provider) for the channels of the postcode's area, and the guide with them.
    /// </summary>
    public class PlayTVChannelJobTests
    {
        static string[] Lines(string screen)
        {
            return screen.Split(Environment.NewLine);
        }

        [Fact]
        public void AScanForThePostcodesChannelsFillsTheGuideWithTheTunersChannels()
        {
            using (var host = AndroidHost.Host.Start("play"))
            {
                host.Do("type LoginView_Username anna");
                host.Do("key enter");
                host.Do("type LoginView_Password sunflower42");
                host.Do("key enter");

                // The TV scan settings page's Scan button (the settings pages are not reached here).
                host.Process.Post(() => Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<ITVScanFlowWorker>().WithAutoScan(true).ExecuteAsync());
                var postcode = host.Do("wait");
                Assert.Contains("TextView \"Your postcode\"", postcode);
                Assert.Contains("#text_capture_input EditText hint=\"Postcode\" focused", postcode);

                // No postcode, or one outside the service area, is refused: no scan starts.
                Assert.Contains("TextView \"Please enter a four digit postcode.\"", host.Do("key enter"));
                host.Do("type text_capture_input 0800");
                Assert.Contains("TextView \"Please enter a four digit postcode.\"", host.Do("key enter"));
                Assert.Empty(host.Tuner.Found);

                host.Do("type text_capture_input 3000");
                var scanned = Lines(host.Do("key enter"));
                Assert.Equal("activity TVScanView (TVScanViewModel)", scanned[0]);
                Assert.Contains("  TextView \"100%\"", scanned);
                Assert.Contains("  TextView \"3 channels found.\"", scanned);
                Assert.Equal(new[] { "2", "7", "70" }, host.Tuner.Found);

                // The result's prompt focuses the option that the flow names; OK takes it.
                Assert.Contains("    TextView \"Cancel\" focused", scanned);
                Assert.DoesNotContain("fragment PromptView", host.Do("key centre"));
                var guide = Lines(host.Do("tap menu2"));
                Assert.Contains("  #channel_list VerticalCarouselGridView 8 items", guide);
                Assert.Equal(
                    new[] { "Zen News", "Zen One", "Zen Drama" },
                    guide.SkipWhile(line => !line.Contains("#channel_list")).Where(line => line.Contains("TextView \"Zen")).Take(3).Select(line => line.Split('"')[1]));
            }
        }
    }
}
