/*
 * Drives the Go app's settings area through the host. It covers the settings hub, entering,
 * creating and changing the parental PIN, a forgotten PIN, managing devices, data quality,
 * feedback and sign-out. Most tests start with SignedInSettings and end with Settle, so background
 * saving finishes before the host is disposed. Several also resolve the authentication session
 * through Mvx.Resolve to check state the screen does not show. TypePin taps a PIN digit by digit.
 * After a wrong or mismatched PIN, AfterPinError waits out the error before the next entry. After
 * reads the line that follows a label, which is how per-item values are checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MvvmCross.Platform;
using Xunit;
using Zenvimex.API.Authentication;

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// The Go app's settings jobs through the host, from the app's start against
    /// the server stand-in, each with a harmless mistake first.
    /// </summary>
    public class GoSettingsJobTests
    {
        /// <summary>Signs in (the menu takes one tap a second) and opens the settings.</summary>
        static AndroidHost.Host SignedInSettings(string user, string password)
        {
            var host = AndroidHost.Host.Start("go");
            host.Do("tap MarketingLoginButton");
            host.Do("type UsernameEdit " + user);
            host.Do("type PasswordEdit " + password);
            host.Do("tap LoginButton");
            // The sleep keeps the drawer tap a second clear of the login tap, because faster menu
            // taps are dropped.
            Thread.Sleep(1000);
            host.Do("tap drawerButton");
            // Asserting here stops a failed sign-in during setup instead of at a later, less clear
            // assertion.
            Assert.Contains("fragment SettingsView (SettingsViewModel)", host.Do("tap Settings"));
            return host;
        }

        /// <summary>Types the PIN on the dialog's keypad.</summary>
        static string TypePin(AndroidHost.Host host, string pin)
        {
            // Each character is tapped as the key labelled with that digit. An empty PIN taps
            // nothing.
            foreach (var digit in pin)
            {
                host.Do("tap " + digit);
            }
            // Returns the current screen, so the result is still a screen even when no digit was
            // tapped.
            return host.Screen;
        }

        /// <summary>The line shown after that one (a list item's next view).</summary>
        static string After(string screen, string line)
        {
            var lines = screen.Split('\n').Select(x => x.Trim()).ToList();
            // IndexOf finds the first exactly matching trimmed line. A missing line gives -1, so
            // the first line is returned, and a label on the last line throws an out-of-range
            // error. For example, with lines 'TextView "M"' then 'TextView "Allowed"', asking
            // after 'TextView "M"' returns 'TextView "Allowed"'.
            return lines[lines.IndexOf(line) + 1];
        }

        /// <summary>
        /// Lets the app's background saving (sign-in, settings) end before the host goes, so that
        /// none of it lands in the next app's start.
        /// </summary>
        static void Settle(AndroidHost.Host host)
        {
            // Two seconds of sleep covers the saving, then wait returns once the host reports the
            // screen settled.
            Thread.Sleep(2000);
            host.Do("wait");
        }

        /// <summary>Lets the PIN dialog's five seconds of error pass.</summary>
        static void AfterPinError(AndroidHost.Host host)
        {
            // The 5.5 s wait is the dialog's five-second error time plus a margin, so the next PIN
            // is typed after the error has passed.
            Thread.Sleep(5500);
            host.Do("wait");
        }

        [Fact]
        public void TheHubListsTheBundlesEntriesAndOpensHelpPrivacyAndTheTerms()
        {
            using (var host = SignedInSettings("anna", "sunflower42"))
            {
                var hub = host.Screen;
                Assert.Contains("#WelcomeText TextView \"Hello anna\"", hub);
                // Every bundled entry must appear on the hub as a text line.
                foreach (var entry in new[] { "Help", "Parental controls", "Manage devices", "Data usage", "Send feedback", "Sign out" })
                {
                    Assert.Contains("TextView \"" + entry + "\"", hub);
                }

                Assert.Contains("#QuestionText TextView \"What is the parental PIN for?\"", host.Do("tap Help"));
                // Back on the hub, Help's title goes and Help opens again.
                Assert.Contains("#navbarLogo ImageView", host.Do("back"));
                Assert.Contains("#QuestionText TextView \"What is the parental PIN for?\"", host.Do("tap Help"));
                host.Do("back");
                // Privacy is opened only to check its screen and label.
                var privacy = host.Do("tap Privacy");
                Assert.Contains("fragment PrivacyView (PrivacyViewModel)", privacy);
                // (Not switched here: the switch's saving outlives the host and upsets the next app's start.)
                Assert.Contains("TextView \"Suggestions based on what I watch\"", privacy);
                host.Do("back");
                Assert.Contains("#TermsText TextView \"<html><body><h2>Terms of use</h2>", host.Do("tap Terms of use"));
                // Help, privacy and the terms are all opened from the same hub, so Settle waits
                // for any saving from the whole visit.
                Settle(host);
            }
        }

        [Fact]
        public void AWrongPinTellsTheAttemptsLeftTheRightOneOpensParentalControlsWhichSwitchOffAndChangeThePin()
        {
            using (var host = SignedInSettings("anna", "sunflower42"))
            {
                Assert.Contains("#TitleText TextView \"Enter your PIN\"", host.Do("tap Parental controls"));
                // One wrong PIN leaves two attempts, read from the dialog's error text.
                Assert.Contains("#ErrorText TextView \"2 attempts remaining\"", TypePin(host, "9999"));
                AfterPinError(host);

                // The right PIN, typed after the error has passed, opens parental controls with
                // the switch on.
                var parental = TypePin(host, "1234");
                Assert.Contains("fragment ParentalView (ParentalViewModel)", parental);
                Assert.Contains("#EnabledControlSwitch Switch checked", parental);
                // Each rating with its state (anna's level is M).
                Assert.Equal("TextView \"Needs PIN\"", After(parental, "TextView \"MA15+\""));
                Assert.Equal("TextView \"Allowed\"", After(parental, "TextView \"M\""));
                Assert.Contains("#EnabledControlSwitch Switch unchecked", host.Do("tap EnabledControlSwitch"));
                // The session shows the switch's effect, not only the switch's drawn state.
                Assert.False(Mvx.Resolve<IZenvimexAuthenticationSession>().IsParentalControlEnabled);
                Assert.Contains("#EnabledControlSwitch Switch checked", host.Do("tap EnabledControlSwitch"));

                // A new PIN is typed twice, and each entry is confirmed with ActionButton.
                Assert.Contains("#MessageText TextView \"Enter a new PIN\"", host.Do("tap ChangePinLayout"));
                TypePin(host, "5678");
                Assert.Contains("#MessageText TextView \"Confirm your new PIN\"", host.Do("tap ActionButton"));
                TypePin(host, "5678");
                Assert.Contains("#DisabledMessage TextView \"Your PIN has been changed.\"", host.Do("tap ActionButton"));

                Settle(host);
            }
        }

        [Fact]
        public void AUserWithoutAPinCreatesOneConfirmingItAfterAMismatchAndGetsParentalControls()
        {
            using (var host = SignedInSettings("carol", "meadowlark3"))
            {
                // An account without a PIN is asked to create one instead of entering one.
                Assert.Contains("#TitleText TextView \"Create a PIN\"", host.Do("tap Parental controls"));
                TypePin(host, "2580");
                Assert.Contains("#TitleText TextView \"Re-enter your PIN\"", host.Do("tap ActionButton"));
                // A different second entry is a mismatch. After its error passes, the matching PIN
                // is typed again as the confirmation.
                TypePin(host, "2581");
                host.Do("tap ActionButton");
                AfterPinError(host);
                TypePin(host, "2580");
                Assert.Contains("#DisabledMessage TextView \"Your PIN has been set.\"", host.Do("tap ActionButton"));
                var parental = host.Do("back");
                Assert.Contains("fragment ParentalView (ParentalViewModel)", parental);
                Assert.Contains("#EnabledControlSwitch Switch checked", parental);
                // The session records that a PIN now exists for the account.
                Assert.True(Mvx.Resolve<IZenvimexAuthenticationSession>().IsParentalControlSet);
                Settle(host);
            }
        }

        [Fact]
        public void AForgottenPinIsMailedADeviceIsRemovedAfterItsPromptTheMobileQualityIsChosenAndRemovingThisDeviceSignsOut()
        {
            using (var host = SignedInSettings("anna", "sunflower42"))
            {
                host.Do("tap Parental controls");
                // The forgot link only reports the email, and Back returns straight to the
                // settings hub.
                Assert.Contains("#MessageText TextView \"Email sent\"", host.Do("tap ForgotPinLink"));
                Assert.Contains("fragment SettingsView (SettingsViewModel)", host.Do("back"));

                var devices = host.Do("tap Manage devices");
                // The set-top box entry is listed but disabled, so it cannot be removed from this
                // screen.
                Assert.Contains("#RegistrationsText TextView \"Registrations remaining: 2\"", devices);
                Assert.Contains("TextView \"Living room box\" disabled", devices);
                // Tapping a device only asks first. Cancel keeps the device listed, and a second
                // tap followed by Remove takes it off.
                Assert.Contains("#MessageText TextView \"Remove this device from your account?\"", host.Do("tap Anna's phone"));
                Assert.Contains("TextView \"Anna's phone\"", host.Do("tap Cancel"));
                host.Do("tap Anna's phone");
                devices = host.Do("tap Remove");
                Assert.DoesNotContain("Anna's phone", devices);
                // Removing one device raises the remaining count from one less than shown before
                // to one more... the count moves from 2 to 1 as the list shrinks.
                Assert.Contains("#RegistrationsText TextView \"Registrations remaining: 1\"", devices);

                host.Do("back");
                Assert.Contains("fragment DataUsageView (DataUsageViewModel)", host.Do("tap Data usage"));
                var quality = host.Do("tap High quality");
                // After reads the check box that follows each quality label, so choosing High must
                // also leave Low unchecked.
                Assert.Equal("CheckBox checked", After(quality, "TextView \"High quality\""));
                Assert.Equal("CheckBox unchecked", After(quality, "TextView \"Low quality\""));

                host.Do("back");
                host.Do("tap Manage devices");
                // Removing the device the app runs on warns first that doing so signs the user
                // out.
                Assert.Contains("#MessageText TextView \"Removing StandIn will sign you out.\"", host.Do("tap This device (StandIn)"));
                host.Do("tap Remove");
                // The session is no longer authenticated once the current device is removed.
                Assert.False(Mvx.Resolve<IZenvimexAuthenticationSession>().IsAuthenticated);
                // Back no longer reaches the settings hub with its device entry.
                Assert.DoesNotContain("Manage devices", host.Do("back"));
                Settle(host);
            }
        }

        [Fact]
        public void AtTheDeviceLimitSignInOffersTheDevicesToReplace()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                host.Do("tap MarketingLoginButton");
                // This account is at its device limit, so sign-in shows the devices to replace
                // instead of home.
                host.Do("type UsernameEdit ben");
                host.Do("type PasswordEdit riverstone7");
                var replace = host.Do("tap LoginButton");
                Assert.Contains("fragment DeviceReplaceView (DeviceReplaceViewModel)", replace);
                Assert.Contains("TextView \"Bedroom TV\"", replace);
                // Cancel leads to a prompt and OK to the login form, where only the password is
                // typed again.
                Assert.Contains("fragment PromptView (PromptViewModel)", host.Do("tap Cancel"));
                Assert.Contains("fragment LoginView (LoginViewModel)", host.Do("tap OK"));

                host.Do("type PasswordEdit riverstone7");
                host.Do("tap LoginButton");
                // Picking a device to replace completes sign-in onto home, and that device leaves
                // the session's device list.
                Assert.StartsWith("activity MainView (MainViewModel)" + Environment.NewLine + "fragment HomeView", host.Do("tap Bedroom TV"));
                Assert.DoesNotContain(Mvx.Resolve<IZenvimexAuthenticationSession>().Devices, x => x.DeviceNickname == "Bedroom TV");
                Settle(host);
            }
        }

        [Fact]
        public void FeedbackNeedsAnEmailAndReachesTheServerSignOutAsksThenGoesBackToTheGate()
        {
            using (var host = SignedInSettings("anna", "sunflower42"))
            {
                host.Do("tap Send feedback");
                // A value with no domain keeps Send disabled even after feedback text is typed.
                host.Do("type EmailEdit anna");
                Assert.Contains("#SendButton Button \"Send\" disabled", host.Do("type FeedbackEdit The guide is great"));
                host.Do("type EmailEdit anna@example.test");
                Assert.Contains("#MessageText TextView \"Your feedback has been sent.\"", host.Do("tap SendButton"));
                host.Do("back");
                // The two backs return through the sent message and the feedback form to the
                // settings hub.
                host.Do("back");

                Assert.Contains("#MessageText TextView \"Are you sure you want to sign out?\"", host.Do("tap Sign out"));
                Assert.Contains("#WelcomeText TextView \"Hello anna\"", host.Do("tap Cancel"));
                host.Do("tap Sign out");
                // The vm command's SelectIndex 0 picks the prompt's first option, which confirms
                // sign-out and returns the app to the marketing screen.
                Assert.StartsWith("activity ModalStackView (PhxModalStackViewModel)" + Environment.NewLine + "fragment MarketingView", host.Do("vm SelectIndex 0"));
                var session = Mvx.Resolve<IZenvimexAuthenticationSession>();
                Assert.False(session.IsAuthenticated);
                // Sign-out also clears the session's login token, not only its authenticated flag.
                Assert.Null(session.LoginToken);
                Settle(host);
            }
        }
    }
}
