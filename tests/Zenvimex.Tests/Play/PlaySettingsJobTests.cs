/*
 * Drives the Play app end to end through AndroidHost: each test starts the app, sends commands
 * with Do, and checks the screen text that Do returns. That text lists the activity, its fragments
 * and any dialog as lines indented two spaces per level, with views shown by id and by quoted
 * text. Lines starting with elsewhere record intents the app sends out. SignedIn gives most tests
 * their common start, and Dialog cuts a screen down to its dialog so that asserts cannot match
 * text behind it.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace Zenvimex.Tests.Play
{
    /// <summary>
    /// The Play app's settings and account jobs on a TV box through the host, against the server
    /// stand-in: the settings hub and its pages, the PIN dialogs, the sign-in screens, the device
    /// limit, prompts, the app grid, system updates, the recommendations row, standby.
    /// </summary>
    public class PlaySettingsJobTests
    {
        /// <summary>
        /// Starts the app and signs in with a known account, failing the test unless Home opens.
        /// The caller disposes the returned host.
        /// </summary>
        static AndroidHost.Host SignedIn()
        {
            var host = AndroidHost.Host.Start("play");
            host.Do("type LoginView_Username anna");
            host.Do("key enter");
            host.Do("type LoginView_Password sunflower42");
            Assert.Contains("fragment HomeView", host.Do("key enter"));
            return host;
        }

        /// <summary>The lines of the dialog on top of the screen.</summary>
        static string[] Dialog(string screen)
        {
            // Keeps the lines from the first one starting with "dialog " through to the end, using
            // an ordinal match. When there is no dialog the array is empty, so any Contains assert
            // on it fails.
            return screen.Split(Environment.NewLine).SkipWhile(line => !line.StartsWith("dialog ", StringComparison.Ordinal)).ToArray();
        }

        [Fact]
        public void TheSettingsHubOpensEachPageOfTheServersMenuAndSendsFeedback()
        {
            using (var host = SignedIn())
            {
                // The hub lists ten entries, and Parental controls is selected when it opens.
                var hub = host.Do("tap menuToolbar2");
                Assert.Contains("  #listSettings VerticalCarouselGridView 10 items", hub);
                Assert.Contains("    TextView \"Parental controls\" selected", hub);

                // Each tap opens one page of the hub, checked by a line that only that page shows.
                Assert.Contains("  TextView \"Registrations remaining: 2\"", host.Do("tap Devices"));
                Assert.Contains("    TextView \"Recommend programmes outside my package\"", host.Do("tap Privacy"));
                Assert.Contains("  TextView \"You have no recent searches.\"", host.Do("tap Search history"));
                Assert.Contains("  TextView \"App version 1.0, setup 3.2.1, device STANDIN, firmware 1, serial 0000000000\"", host.Do("tap Help"));
                Assert.Contains("  Button \"Scan\"", host.Do("tap TV channels"));

                // Nothing typed: nothing to send.
                Assert.Contains("  #send_feedback Button \"Send\" disabled", host.Do("tap Send feedback"));
                // Typing into the feedback box enables Send, and the confirmation is read from the
                // dialog that follows.
                host.Do("type feedbackToSend The guide is great");
                var sent = Dialog(host.Do("tap send_feedback"));
                Assert.Contains("  TextView \"Your feedback has been sent.\"", sent);
            }
        }

        [Fact]
        public void ThePinDialogsTakeTheRemotesDigitsRefuseAWrongPinAndChangeIt()
        {
            using (var host = SignedIn())
            {
                host.Do("tap menuToolbar2");
                host.Do("tap PIN");
                host.Do("tap Parental controls");
                // The vm command calls CreatePinAuthenticatedSession on the view model, which
                // brings up the PIN dialog.
                Assert.Contains("  TextView \"Enter your PIN to continue.\"", Dialog(host.Do("vm CreatePinAuthenticatedSession")));
                foreach (var digit in "111")
                {
                    host.Do("key " + digit);
                }

                // The fourth digit completes the wrong PIN 1111, which is refused with two
                // attempts left.
                Assert.Contains("  TextView \"2 attempts remaining\"", Dialog(host.Do("key 1")));
                // This sleep passes in real time, not on the host's clock. A wait command follows
                // before the right PIN, 1234, is keyed.
                Thread.Sleep(5000);
                host.Do("wait");
                foreach (var digit in "123")
                {
                    host.Do("key " + digit);
                }

                // The right PIN opens the classification list: each rating with its state (anna's level is M).
                var parental = host.Do("key 4");
                Assert.DoesNotContain("dialog PhxDialog", parental);
                // The rating and its state sit on consecutive lines at the same depth.
                Assert.Contains("      TextView \"M\"" + Environment.NewLine + "      TextView \"Allowed\"", parental);

                host.Do("tap PIN");
                host.Do("tap Change PIN");
                foreach (var digit in "5678")
                {
                    host.Do("key " + digit);
                }

                // Entering 5678 and pressing Next asks for the PIN again. Entering 5679 then fails
                // to match, and Confirm reports it.
                Assert.Contains("  TextView \"Confirm your new PIN\"", Dialog(host.Do("tap Next")));
                foreach (var digit in "5679")
                {
                    host.Do("key " + digit);
                }

                Assert.Contains("  TextView \"The PINs do not match.\"", Dialog(host.Do("tap Confirm")));
            }
        }

        [Fact]
        public void AtTheDeviceLimitSigningInReplacesTheDeviceChosen()
        {
            // This account is at its device limit, so sign-in stops on a dialog that lists the
            // registered devices.
            using (var host = AndroidHost.Host.Start("play"))
            {
                host.Do("type LoginView_Username ben");
                host.Do("key enter");
                host.Do("type LoginView_Password riverstone7");
                var limit = Dialog(host.Do("key enter"));
                Assert.Contains("  TextView \"You have reached your device limit. Choose a device to remove so you can sign in here.\"", limit);
                Assert.Contains("    TextView \"Bedroom TV\"", limit);

                // Choosing a device signs in to Home. The Devices page then shows one registration
                // left and no longer lists that device.
                Assert.Contains("fragment HomeView", host.Do("tap Bedroom TV"));
                host.Do("tap menuToolbar2");
                var devices = host.Do("tap Devices");
                Assert.Contains("  TextView \"Registrations remaining: 1\"", devices);
                Assert.DoesNotContain("Bedroom TV", devices);
            }
        }

        [Fact]
        public void TheAppGridListsTheBoxsAppsFollowsInstallsAndHandsALaunchToTheBox()
        {
            using (var host = SignedIn())
            {
                var apps = host.Do("tap Apps");
                Assert.StartsWith("activity AppGridView (AppGridViewModel)", apps);
                Assert.Contains("      #ci_Line1 TextView \"Weather\"", apps);

                // The install and remove commands change the box's apps while the grid is open,
                // and the grid follows both changes.
                var changed = host.Do("install org.example.news News");
                Assert.Contains("      #ci_Line1 TextView \"News\"", changed);
                Assert.DoesNotContain("\"Radio\"", host.Do("remove org.example.radio"));

                // Tapping an app sends a launcher intent for its package rather than opening
                // anything inside the app. Manage Apps sends the system settings intent.
                Assert.Contains("elsewhere Intent { act=android.intent.action.MAIN cat=[android.intent.category.LAUNCHER] flg=0x10000000 pkg=org.example.weather }", host.Do("tap Weather"));
                Assert.Contains("elsewhere Intent { act=android.settings.APPLICATION_SETTINGS flg=0x10000000 }", host.Do("tap Manage Apps"));
            }
        }

        [Fact]
        public void ASystemUpdateIsOfferedPutOffThenAppliedWithTheInstallingScreen()
        {
            using (var host = SignedIn())
            {
                // The update sw command offers an update in a dialog, and Later dismisses it.
                var offer = Dialog(host.Do("update sw"));
                Assert.Contains("  TextView \"A software update is ready to install.\"", offer);
                host.Do("tap Later");

                // Offered again, it is taken: OK on the focused option.
                Assert.Contains("    TextView \"Update\" focused", Dialog(host.Do("update sw")));
                // Centre presses the focused Update option, which shows the loading screen and
                // sends the apply intent.
                var installing = host.Do("key centre");
                Assert.StartsWith("activity LoadingView (LoadingViewModel)", installing);
                Assert.Contains("elsewhere Intent { act=dormeren.box.setup.OTA_SW_APPLY }", installing);
            }
        }

        [Fact]
        public void AMandatoryUpdateThatCameInStandbyIsShownOnWaking()
        {
            using (var host = SignedIn())
            {
                // The update arrives while the box is in standby, and the prompt appears only once
                // the clock moves on after waking.
                host.Do("standby");
                host.Do("update sw mandatory");
                host.Do("wake");

                // The launcher looks at the update status recorded while asleep once it resumes.
                var prompt = Dialog(host.Do("advance 3"));
                Assert.Contains("  TextView \"This software update is needed to keep watching.\"", prompt);
                Assert.Contains("elsewhere Intent { act=dormeren.box.setup.OTA_SW_APPLY }", host.Do("tap Update"));
            }
        }

        [Fact]
        public void AfterHoursOfPlaybackTheStillWatchingDialogAsksAndPlaybackGoesOn()
        {
            using (var host = SignedIn())
            {
                host.Do("tap Skyward Bound");
                Assert.StartsWith("activity PlayerActivity (PlayTVPlayerViewModel)", host.Do("tap watchButton"));

                // Moving the clock on by 10801 during playback brings the still-watching prompt
                // over the player.
                var asked = host.Do("advance 10801");
                Assert.Contains("fragment DialogPromptView (DialogPromptViewModel)", asked);
                Assert.Contains("  TextView \"Are you still watching?\"", Dialog(asked));

                // Continue watching keeps the player and removes the dialog.
                var goesOn = host.Do("tap Continue watching");
                Assert.StartsWith("activity PlayerActivity (PlayTVPlayerViewModel)", goesOn);
                Assert.DoesNotContain("dialog PhxDialog", goesOn);

                // Leaving the player releases it (the players are the process's).
                Assert.StartsWith("activity SynopsisView", host.Do("back"));
            }
        }
    }
}
