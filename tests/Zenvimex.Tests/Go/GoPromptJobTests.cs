/*
 * Drives the Go app's prompt flows through the host from a fresh start. One test records on an
 * account with two set-top boxes and picks a box from a popover. The other opens the terms dialog
 * from a failed sign-in's prompt. Each test signs in inline with its own account and checks both
 * the dismiss path and the choosing path, using only the screen text the host returns.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// The Go app's prompt jobs (the terms' accept dialog, choosing a set-top box) through the host, from the app's start against the server
    /// stand-in.
    /// </summary>
    public class GoPromptJobTests
    {
        /// <summary>The first programme's IQ button line of the Live TV screen.</summary>
        static string FirstIq(string screen)
        {
            // The ordinal prefix match does not depend on culture. First takes the topmost IQ
            // line, so other rows' buttons cannot affect the result, and it throws if the screen
            // has none.
            return screen.Split('\n').Select(x => x.Trim()).First(x => x.StartsWith("#IqImageButton", StringComparison.Ordinal));
        }

        [Fact]
        public void AUserWithTwoSetTopBoxesPicksOneFromThePopoverAndDismissingItRecordsNothing()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                host.Do("tap MarketingLoginButton");
                host.Do("type UsernameEdit iris");
                host.Do("type PasswordEdit kingfisher5");
                host.Do("tap LoginButton");
                // The sleep keeps the drawer tap a second after the login tap, because faster menu
                // taps are dropped.
                Thread.Sleep(1000);
                host.Do("tap drawerButton");
                host.Do("tap Live TV");

                var popover = host.Do("tap IqImageButton");
                // With two boxes the IQ tap shows a popover instead of recording, and the first
                // box has focus.
                Assert.Contains("#popover_options MvxRecyclerView 2 items" + Environment.NewLine + "    #popover_option TextView \"Lounge box\" focused" + Environment.NewLine + "    #popover_option TextView \"Study box\"", popover);
                var dismissed = host.Do("back");
                Assert.DoesNotContain("#popover_options", dismissed);
                // After Back, the first programme's button stays unselected, showing that
                // dismissing recorded nothing.
                Assert.Equal("#IqImageButton ImageView", FirstIq(dismissed));

                host.Do("tap IqImageButton");
                var recorded = host.Do("tap Study box");
                Assert.DoesNotContain("#popover_options", recorded);
                Assert.Equal("#IqImageButton ImageView selected", FirstIq(recorded));
            }
        }

        [Fact]
        public void APromptsFooterOpensTheTermsToAcceptOrDeclineAndBackClosesThemUnanswered()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                host.Do("tap MarketingLoginButton");
                host.Do("type UsernameEdit anna");
                // The wrong password makes sign-in fail, which is how the test reaches a prompt
                // that has a terms footer.
                host.Do("type PasswordEdit sunflower41");
                Assert.Contains("#FooterButton Button \"Terms of use\"", host.Do("tap LoginButton"));

                var terms = host.Do("tap FooterButton");
                Assert.Contains("fragment DialogTermsConditionsView (DialogTermsConditionsViewModel)", terms);
                Assert.Contains("#TermsText TextView \"<html><body><h2>Terms of use</h2>", terms);
                Assert.Contains("#NegativeButton Button \"Decline\" focused" + Environment.NewLine + "  #PositiveButton Button \"Accept\"", terms);

                // Back closes the terms without an answer and returns to the same error prompt.
                var prompt = host.Do("back");
                Assert.DoesNotContain("DialogTermsConditionsView", prompt);
                Assert.Contains("#MessageText TextView \"The username or password is incorrect.\"", prompt);

                host.Do("tap FooterButton");
                // Accept also returns to the error prompt, because accepting the terms does not
                // sign the user in.
                prompt = host.Do("tap Accept");
                Assert.DoesNotContain("DialogTermsConditionsView", prompt);
                Assert.Contains("#MessageText TextView \"The username or password is incorrect.\"", prompt);
                // OK on the prompt returns to the login form.
                Assert.Contains("fragment LoginView (LoginViewModel)", host.Do("tap OK"));
            }
        }
    }
}
