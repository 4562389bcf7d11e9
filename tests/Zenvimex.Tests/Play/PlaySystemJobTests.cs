/*
 * Drives the Play app through the host for the forced update and the offline screen. The cases are
 * a server setup that demands an upgrade, losing and regaining the network after sign-in, and the
 * same during guided setup. Each test checks the screen text that Do returns, whose first line
 * names the activity and its view model.
 */
using System;
using Xunit;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The Play app's forced update from the server's setup, and its offline screen, through the
    /// host.
    /// </summary>
    public class PlaySystemJobTests
    {
        [Fact]
        public void AnOutdatedAppIsBlockedByTheUpdateScreenWhichAsksForTheUpdateAndIgnoresBack()
        {
            // Starts against the upgrade variant of the server setup, so the app opens on the
            // update screen.
            using (var host = SetupVariant.Start("play", "upgrade"))
            {
                Assert.StartsWith("activity ForceUpdateView (ForceUpdateViewModel)", host.Screen);
                Assert.Contains("TextView \"Update available\"", host.Screen);
                // Update sends a VIEW intent to the server's upgrade path on whatever port it
                // uses, and back leaves the update screen in place.
                Assert.Matches("elsewhere Intent \\{ act=android.intent.action.VIEW dat=http://127.0.0.1:[0-9]+/upgrade", host.Do("tap Update"));
                Assert.StartsWith("activity ForceUpdateView (ForceUpdateViewModel)", host.Do("key back"));
            }
        }

        [Fact]
        public void LosingTheNetworkShowsTheOfflineScreenWhoseRetryWaitsForTheNetwork()
        {
            using (var host = AndroidHost.Host.Start("play"))
            {
                host.Do("type LoginView_Username anna");
                host.Do("key enter");
                host.Do("type LoginView_Password sunflower42");
                host.Do("key enter");
                var offline = host.Do("offline");
                Assert.StartsWith("activity PlayTVOfflineView (PlayTVOfflineViewModel)", offline);
                Assert.Contains("TextView \"Try again\"", offline);
                // Try again while still offline stays on the offline screen. Going online returns
                // to Main with Home.
                Assert.StartsWith("activity PlayTVOfflineView", host.Do("tap Try again"));
                Assert.StartsWith("activity MainView (MainViewModel)" + Environment.NewLine + "fragment HomeView", host.Do("online"));
            }
        }

        [Fact]
        public void TheGuidedSetupWaitsOnTheOfflineScreenAndGoesOnSigningInOnceOnline()
        {
            // The source=1 argument starts the guided setup, which waits on the offline screen and
            // moves to sign-in once online.
            using (var host = AndroidHost.Host.Start("play", "source=1"))
            {
                Assert.StartsWith("activity PlayTVOfflineView (PlayTVOfflineViewModel)", host.Do("offline"));
                Assert.StartsWith("activity LoginView (LoginViewModel)", host.Do("online"));
            }
        }
    }
}
