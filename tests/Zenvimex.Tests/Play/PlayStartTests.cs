using System;
using System.Linq;
using Android.Text;
using Android.Widget;
using Xunit;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The Play app (009) on a TV box through the host, against the server stand-in: its start from
    /// the launcher to the sign-in gate and the home rows, the guided first-boot setup, and how the
    /// launcher's menu and the remote's keys move between its screens.
    /// </summary>
    public class PlayStartTests
    {
        /// <summary>The lines of the screen, as the host prints it.</summary>
        static string[] Lines(string screen)
        {
            return screen.Split(Environment.NewLine);
        }

        /// <summary>Signs in at the gate's sign-in screen: the name, then (Enter) the password.</summary>
        static string SignIn(AndroidHost.Host host, string password)
        {
            host.Do("type LoginView_Username anna");
            Assert.Contains("#LoginView_Password EditText hint=\"Password\" focused", host.Do("key enter"));
            host.Do("type LoginView_Password " + password);
            return host.Do("key enter");
        }

        static AndroidHost.Host StartSignedIn()
        {
            var host = AndroidHost.Host.Start("play");
            Assert.StartsWith("activity MainView (MainViewModel)" + Environment.NewLine + "fragment HomeView", SignIn(host, "sunflower42"));
            return host;
        }

        [Fact]
        public void ASignedOutBoxSignsInAtTheGateAndShowsTheHomeRowsOfTheServer()
        {
            using (var host = AndroidHost.Host.Start("play"))
            {
                Assert.Equal(new[] { "activity LoginView (LoginViewModel)", "  TextView \"Sign in\"", "  #LoginView_Username EditText hint=\"Username\" focused" }, Lines(host.Screen));

                var refused = SignIn(host, "sunflower41");
                Assert.Contains("fragment PromptView (PromptViewModel)", refused);
                Assert.Contains("TextView \"The username or password is incorrect.\"", refused);

                // The sign-in opens again with the name kept.
                Assert.Contains("#LoginView_Username EditText \"anna\" focused", host.Do("tap OK"));
                Assert.Contains("#LoginView_Password EditText hint=\"Password\" focused", host.Do("key enter"));
                host.Do("type LoginView_Password sunflower42");

                // Show password unmasks the password, and unticked masks it again.
                var password = host.Process.TopActivity.FindViewById<EditText>(Zenvimex.Play.Droid.Resource.Id.LoginView_Password);
                host.Do("key down");
                Assert.Contains("#LoginView_ShowPassword CheckBox checked focused", host.Do("key centre"));
                Assert.Equal(InputTypes.ClassText | InputTypes.TextFlagNoSuggestions, password.InputType);
                host.Do("key centre");
                Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationPassword, password.InputType);
                host.Do("key up");
                var home = Lines(host.Do("key enter"));

                Assert.Equal("activity MainView (MainViewModel)", home[0]);
                Assert.Equal("fragment HomeView (HomeCatalogViewModel)", home[1]);
                Assert.Contains("  #menu1 TextView \"Home\" selected", home);
                Assert.Contains("  VerticalCarouselListGridView 10 items", home);
                // The rows with tiles, in the server's order (its free-to-air and recommendations rows are empty here).
                Assert.Equal(
                    new[] { "Featured", "On now", "Continue watching", "My watchlist", "New movies", "Popular shows", "Trending now", "Latest episodes" },
                    home.Where(line => line.StartsWith("    TextView \"", StringComparison.Ordinal)).Select(line => line.Split('"')[1]));
                Assert.Contains("      #ci_Line1 TextView \"Northern Static\"", home);
            }
        }

        [Fact]
        public void TheGuidedSetupSignsInTakesTheTermsAndTellsTheSetupWizardItIsDone()
        {
            using (var host = AndroidHost.Host.Start("play", "source=1"))
            {
                Assert.Contains("elsewhere Intent { act=com.google.android.tvsetup.action.PARTNER_CUSTOMIZATION (has extras) } GuidedSetup=SWMEDIA_LAUNCHER_LOGIN_START", host.Screen);

                var terms = SignIn(host, "sunflower42");
                Assert.Contains("fragment DialogTermsConditionsView (DialogTermsConditionsViewModel)", terms);
                Assert.Contains("#positive_button Button \"Accept\" focused", terms);

                // Declining is not an answer: the terms come back after the notice.
                host.Do("key left");
                var notice = host.Do("key centre");
                Assert.Contains("TextView \"You need to accept the terms of use to continue.\"", notice);
                Assert.Contains("#positive_button Button \"Accept\"", host.Do("tap OK"));

                var done = Lines(host.Do("tap Accept"));
                Assert.Equal("no activity (the app has closed)", done[0]);
                Assert.Equal(new[] { "elsewhere Intent { act=com.google.android.tvsetup.action.PARTNER_CUSTOMIZATION (has extras) } GuidedSetup=SWMEDIA_LAUNCHER_SCAN_DONE" }, done.Skip(1));
                Assert.True(host.Process.ProcessKilled);
            }
        }

        [Fact]
        public void TheMenuFollowsTheFocusAndOpensTheItemItDwellsOn()
        {
            using (var host = StartSignedIn())
            {
                Assert.Contains("  #menu1 TextView \"Home\" selected focused", host.Do("key home"));

                // Focus moves along the menu; the item it stays on for a second opens.
                var live = Lines(host.Do("key right"));
                Assert.Equal("fragment TVLiveView (TVLiveViewModel)", live[1]);
                Assert.Contains("  #menu2 TextView \"Live TV\" selected focused", live);
                var anytime = Lines(host.Do("key right"));
                Assert.Equal("fragment AnytimeView (AnytimeCategoryTreeViewModel)", anytime[1]);
                Assert.Contains("  #menu3 TextView \"Anytime\" selected focused", anytime);

                host.Do("key left");
                var home = Lines(host.Do("key left"));
                Assert.Equal("fragment HomeView (HomeCatalogViewModel)", home[1]);
                Assert.Contains("  #menu1 TextView \"Home\" selected focused", home);

                // Left of Home, focus stays on Home.
                Assert.Equal(home, Lines(host.Do("key left")));
            }
        }

        [Fact]
        public void TheRemotesSearchAndHomeKeysReachTheLauncher()
        {
            using (var host = StartSignedIn())
            {
                var search = Lines(host.Do("key search"));
                Assert.Equal("fragment PlayTVSearchView (PlayTVSearchViewModel)", search[1]);
                Assert.Contains("  #menuToolbar1 TextView \"Search\" selected", search);
                Assert.Contains("  #searchView EditText hint=\"Search movies, shows and channels\" focused", search);

                // Typed keys reach the focused field.
                Assert.Contains("  #searchView EditText \"h\" focused", host.Do("key h"));

                var settings = Lines(host.Do("tap menuToolbar2"));
                Assert.Equal("fragment PlayTVSettingsView (PlayTVSettingsViewModel)", settings[1]);
                Assert.Contains("  TextView \"Hello anna\"", settings);

                var home = Lines(host.Do("key home"));
                Assert.Equal("fragment HomeView (HomeCatalogViewModel)", home[1]);
                Assert.Contains("  #menu1 TextView \"Home\" selected focused", home);
            }
        }
    }
}
