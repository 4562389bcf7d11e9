/*
 * Drives the Go app's system-level behaviour through the host: forced upgrade, in-app and push
 * messages, links from other apps, loss of network and a second display. Tests that need a
 * different server setup start through SetupVariant.Start with a named variant, and the others use
 * the plain host. The Home prefix is written with newline characters, so screens are converted
 * from Environment.NewLine before StartsWith comparisons. Screen lines starting with "elsewhere"
 * report intents handed to other apps, and lines starting with "notification" report posted
 * notifications.
 */
using System;
using Xunit;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// The Go app's system jobs through the host: forced upgrade from the server's setup, push
    /// notifications and the in-app message, deep links, offline, and the
    /// external display blocker.
    /// </summary>
    public class GoSystemJobTests
    {
        /// <summary>
        /// Written with newline characters, so any screen compared with it must first have
        /// Environment.NewLine replaced.
        /// </summary>
        const string Home = "activity MainView (MainViewModel)\nfragment HomeView (HomeCatalogViewModel)";

        static string SignIn(AndroidHost.Host host)
        {
            host.Do("tap MarketingLoginButton");
            host.Do("type UsernameEdit anna");
            host.Do("type PasswordEdit sunflower42");
            // Only this returned screen is converted; screens from later Do calls must be
            // converted by the caller.
            return host.Do("tap LoginButton").Replace(Environment.NewLine, "\n");
        }

        [Fact]
        public void AnOutdatedAppIsBlockedByTheUpdateScreenWhichOpensTheStoreAndBackClosesTheApp()
        {
            using (var host = SetupVariant.Start("go", "upgrade"))
            {
                Assert.Contains("fragment ForceUpdateView (ForceUpdateViewModel)", host.Screen);
                Assert.Contains("#TitleText TextView \"Update available\"", host.Screen);
                // Update hands a VIEW intent to another app, and the pattern accepts any port. The
                // app itself stays on the update screen.
                Assert.Matches("elsewhere Intent \\{ act=android.intent.action.VIEW dat=http://127.0.0.1:[0-9]+/upgrade", host.Do("tap Update"));
                Assert.Contains("fragment ForceUpdateView", host.Screen);
                // Back on the update screen closes the app instead of passing through to it.
                Assert.Equal("no activity (the app has closed)", host.Do("back"));
            }
        }

        [Fact]
        public void TheServersInAppMessageAtStartOpensItsLinkOnceSignedInAndANotificationsButtonOpensItsTitle()
        {
            using (var host = SetupVariant.Start("go", "push"))
            {
                Assert.Contains("fragment PushMessageView (PushMessageViewModel)", host.Screen);
                Assert.Contains("#MessageText TextView \"The cup final starts at 8pm on Zen Sport.\"", host.Screen);

                // Its link, taken before the sign-in, opens once the user is in.
                host.Do("tap Watch live");
                const string Live = "activity MainView (MainViewModel)\nfragment LiveView (LiveViewModel)";
                var live = SignIn(host);
                Assert.StartsWith(Live, live);
                Assert.Contains("#ProgrammeTitle TextView \"Zen Sport\" selected", live);

                // One of no category the app knows is not shown; one of a known category is, with
                // its category's buttons: Dismiss opens nothing, Watch opens the link.
                Assert.DoesNotContain("notification ", host.Do("push {\"title\":\"Odd\",\"body\":\"No category\"}"));
                // The push command takes a JSON payload. The category sets the notification's
                // buttons, and the payload carries the link to open.
                const string Movie = "push {\"category\":\"watch-dismiss\",\"title\":\"New movie\",\"body\":\"Last Train to Wexley is here\",\"deeplink\":\"zenvimex://movie?movie=mv1002\"}";
                Assert.Contains("notification \"New movie\" \"Last Train to Wexley is here\" [Watch] [Dismiss]", host.Do(Movie));
                // Dismiss leaves the current screen as it was and removes the notification.
                var dismissed = host.Do("notification Dismiss").Replace(Environment.NewLine, "\n");
                Assert.StartsWith(Live, dismissed);
                Assert.DoesNotContain("notification ", dismissed);
                // The same notification is pushed again to test the Watch button.
                host.Do(Movie);
                var opened = host.Do("notification Watch");
                Assert.StartsWith("activity SynopsisDeckView (SynopsisDeckViewModel)", opened);
                Assert.Contains("#AssetTitle TextView \"Last Train to Wexley\"", opened);
                Assert.DoesNotContain("notification ", opened);
            }
        }

        [Fact]
        public void ALinkFromAnotherAppOpensItsScreenAndOneOfNoRuleIsAnErrorAndALinkStartsTheEndedApp()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                SignIn(host);
                var movie = host.Do("intent zenvimex://movie?movie=mv1002");
                Assert.StartsWith("activity SynopsisDeckView (SynopsisDeckViewModel)", movie);
                Assert.Contains("#AssetTitle TextView \"Last Train to Wexley\"", movie);
                // A link that matches no rule shows an error prompt with its code, and OK returns
                // to home.
                var nowhere = host.Do("intent zenvimex://nowhere");
                Assert.Contains("fragment PromptView (PromptViewModel)", nowhere);
                Assert.Contains("#TitleText TextView \"Link not found\"", nowhere);
                Assert.Contains("#ErrorText TextView \"FE030\"", nowhere);
                Assert.StartsWith(Home, host.Do("tap OK").Replace(Environment.NewLine, "\n"));

                // Once the app has ended, a link starts it (signed in still) on its title.
                Assert.Equal("no activity (the app has closed)", host.Do("back"));
                var cold = host.Do("intent zenvimex://movie?movie=mv1007");
                Assert.StartsWith("activity SynopsisDeckView (SynopsisDeckViewModel)", cold);
                Assert.Contains("#AssetTitle TextView \"Midnight at the Orchard\"", cold);

                // A title the server has not: its error, told with the server's copy.
                var unknown = host.Do("intent zenvimex://movie?movie=mv9999");
                Assert.Contains("#TitleText TextView \"Not found\"", unknown);
                Assert.Contains("#MessageText TextView \"This programme is no longer available.\"", unknown);
            }
        }

        [Fact]
        public void LosingTheNetworkShowsTheOfflineScreenUntilItComesBack()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                SignIn(host);
                // Going offline replaces the current screen with the offline screen.
                var offline = host.Do("offline");
                Assert.Contains("fragment OfflineView (OfflineViewModel)", offline);
                Assert.Contains("#TitleText TextView \"No internet connection\"", offline);
                // Try again keeps the offline screen while the network is still down.
                Assert.Contains("fragment OfflineView", host.Do("tap Try again"));
                // Coming back online returns to home on its own, with no tap needed.
                Assert.StartsWith(Home, host.Do("online").Replace(Environment.NewLine, "\n"));
            }
        }

        [Fact]
        public void ASecondDisplayBlocksTheAppUntilItIsDisconnectedAndBackOnTheBlockerLeavesTheApp()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                SignIn(host);
                // Connecting a display puts the blocker activity on top, and disconnecting it
                // returns to home.
                var blocked = host.Do("display on");
                Assert.StartsWith("activity PhxExternalDisplayActivity", blocked);
                Assert.Contains("#Message TextView \"Playback is not available while the screen is shared.\"", blocked);
                Assert.StartsWith(Home, host.Do("display off").Replace(Environment.NewLine, "\n"));

                // Over a title, Back on the blocker leaves the app rather than uncover Watch now.
                host.Do("tap Double Shift");
                // The blocker covers the title's page just as it covered home.
                Assert.StartsWith("activity PhxExternalDisplayActivity", host.Do("display on"));
                Assert.Equal("no activity (the app has closed)", host.Do("back"));
            }
        }

        [Fact]
        public void AWebLinkTileHandsItsAddressToTheBrowserAndOneOfNoWebAddressOpensNothing()
        {
            using (var host = SetupVariant.Start("go", "links"))
            {
                Assert.Contains("#carouselItemLine1 TextView \"Zenvimex on the web\"", SignIn(host));
                // A tile whose link is not a web address hands nothing to another app.
                Assert.DoesNotContain("elsewhere ", host.Do("tap Zenvimex by post"));
                // A web tile's address is handed to another app as a VIEW intent.
                Assert.Contains("elsewhere Intent { act=android.intent.action.VIEW dat=https://www.zenvimex.invalid/help", host.Do("tap Zenvimex on the web"));
            }
        }
    }
}
