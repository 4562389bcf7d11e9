using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.Content.PM;
using MvvmCross.Binding.BindingContext;
using Xunit;
using Zenvimex.Core.Carousels;
using Zenvimex.Go.Core.Droid;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// The Go app (004's head on 008's views and 003's ZenvimexApp) started from its launcher
    /// through the host, against the server stand-in.
    /// </summary>
    public class GoAppTests
    {
        /// <summary>The menu takes one tap a second (its command drops faster ones).</summary>
        static string TapMenu(AndroidHost.Host host, string item)
        {
            Thread.Sleep(1000);
            host.Do("tap drawerButton");
            return host.Do("tap " + item);
        }

        static IEnumerable<string> Lines(string screen, string start)
        {
            return screen.Split('\n').Select(x => x.Trim()).Where(x => x.StartsWith(start, StringComparison.Ordinal));
        }

        [Fact]
        public void TheGateSignsInWithTheServersAnswerHomeShowsItsRowsAndTheMenuLeadsToItsScreens()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                // The splash set the app up and opened the main screen, whose setup flow found no
                // sign-in and put up the gate.
                Assert.StartsWith("activity ModalStackView (PhxModalStackViewModel)" + Environment.NewLine + "fragment MarketingView (MarketingViewModel)", host.Screen);
                Assert.Contains("fragment LoginView (LoginViewModel)", host.Do("tap MarketingLoginButton"));

                // Sign up, and the forgotten password's link in the copy, open their pages in the
                // app's browser, above the sign-in (its views last, the focus in it); back closes it.
                var signUp = host.Do("tap CreateZenvimexButton");
                Assert.Contains("fragment BrowserView (BrowserViewModel)", signUp);
                Assert.Matches("\\n  #webView WebView http://127.0.0.1:[0-9]+/account/create focused\\s*$", signUp);
                Assert.DoesNotContain("#UsernameEdit", signUp);
                Assert.DoesNotContain("BrowserView", host.Do("back"));
                Assert.Matches("#webView WebView http://127.0.0.1:[0-9]+/account/forgot-password", host.Do("tap password"));
                Assert.DoesNotContain("BrowserView", host.Do("back"));

                host.Do("type UsernameEdit anna");
                host.Do("type PasswordEdit sunflower41");
                var refused = host.Do("tap LoginButton");
                Assert.Contains("fragment PromptView (PromptViewModel)", refused);
                Assert.Contains("#MessageText TextView \"The username or password is incorrect.\"", refused);
                Assert.Contains("fragment LoginView (LoginViewModel)", host.Do("tap OK"));

                host.Do("type PasswordEdit sunflower42");
                var home = host.Do("tap LoginButton");
                Assert.StartsWith("activity MainView (MainViewModel)" + Environment.NewLine + "fragment HomeView (HomeCatalogViewModel)", home);

                // The home canvas's rows, those with something for anna shown by their titles.
                var canvas = XDocument.Parse(HeadendHost.HeadendData("canvas/home.xml")).Descendants("contentGroup").Select(x => (string)x.Attribute("name"));
                var homeView = host.Process.TopActivity.ShownFragments.Select(x => x.Key).OfType<HomeView>().Single();
                var rows = ((HomeCatalogViewModel)((IMvxBindingContextOwner)homeView).BindingContext.DataContext).Items.Cast<CatalogViewModel>().ToList();
                Assert.Equal(canvas, rows.Select(x => x.Title));
                Assert.Equal(rows.Where(x => x.Items.Count > 0).Select(x => "#CatalogTitle TextView \"" + x.Title + "\""), Lines(home, "#CatalogTitle"));
                Assert.Contains("#carouselItemLine1 TextView \"Harbour Street\"", home);

                Thread.Sleep(1000);
                var menu = host.Do("tap drawerButton");
                Assert.Equal(new[] { "TextView \"Home\"", "TextView \"Live TV\"", "TextView \"Anytime\"", "TextView \"Kids\"", "TextView \"Settings\"" }, Lines(menu, "TextView \"").Where(x => !x.Contains("Search")));
                host.Do("tap drawerButton");

                var live = TapMenu(host, "Live TV");
                Assert.Contains("fragment LiveView (LiveViewModel)", live);
                Assert.Contains("#ProgrammeTitle TextView \"Zen News\"", live);
                Assert.DoesNotContain("#MainMenuItems", live);
                Assert.Contains("fragment AnytimeView (AnytimeCategoryTreeViewModel)", TapMenu(host, "Anytime"));
                var settings = TapMenu(host, "Settings");
                Assert.Contains("fragment SettingsView (SettingsViewModel)", settings);
                Assert.Contains("#WelcomeText TextView \"Hello anna\"", settings);

                // Back closes what is on top: the kids screen (over the main screen) goes home;
                // the main screen, whose pages do not stack, closes the app.
                Assert.StartsWith("activity KidsView (KidsViewModel)", TapMenu(host, "Kids"));
                Assert.StartsWith("activity MainView (MainViewModel)" + Environment.NewLine + "fragment HomeView (HomeCatalogViewModel)", host.Do("back"));
                Assert.Equal("no activity (the app has closed)", host.Do("back"));
            }
        }

        [Fact]
        public void TheSplashOpensTheMainScreenInTheOrientationItLockedAndLeavesNoTrace()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                var main = host.Process.Activities.OfType<MainView>().Single();
                Assert.Equal((int)ScreenOrientation.SensorPortrait, main.Intent.GetIntExtra("orientation", -1));
                Assert.Equal(ScreenOrientation.SensorPortrait, main.RequestedOrientation);
                Assert.DoesNotContain(host.Process.Activities, x => x is ZenvimexSplashView);
            }
        }
    }
}
