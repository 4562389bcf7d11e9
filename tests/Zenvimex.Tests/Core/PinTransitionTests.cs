/*
 * Runs the PIN flows end to end against a TestHeadend. Its Answers map API paths to canned
 * responses, and its Requests list the calls made. Tests sign in through FlowApp, start a flow
 * worker on a background task, and drive the PIN screen it opens through PinScreen, waiting for
 * each prompt before typing digits. They check the receipts the flows return, the session's
 * attempt count and lock state, and which headend calls were made. xUnit builds a new instance per
 * test, so each test gets its own headend.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Xunit;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.Core
{
    public class PinTransitionTests
    {
        /// <summary>
        /// Path of the PIN-set call. Tests add or remove its answer to decide whether the headend
        /// accepts a new PIN.
        /// </summary>
        const string SetPath = "parentalControl.class.api.php/set/296";

        readonly TestHeadend _headend = new TestHeadend();

        /// <summary>Signed in with a PIN set through the headend; the headend then stops answering PIN calls.</summary>
        async Task<IZenvimexAuthenticationSession> SignedInWithPin(string pin)
        {
            FlowApp.Start(_headend);
            var session = FlowApp.SignIn();
            _headend.Answers[SetPath] = TestHeadend.PinSetAnswer;
            Assert.True((await session.SetParentalPin(pin)).Success);
            // Tests that rely on this helper expect the PIN set here to keep verifying once the
            // headend no longer answers the set call.
            _headend.Answers.Remove(SetPath);
            return session;
        }

        /// <summary>Runs the PIN flow the app registers and hands back the PIN screen it opens.</summary>
        static async Task<(Task<IFlowReceipt>, PinScreen)> Open(PinFlowOperation operation)
        {
            // The wait for the next shown PIN screen is registered before the flow starts, so a
            // screen shown right away is not missed.
            var shown = PinScreen.NextShown();
            // ExecuteAsync does not finish until its screen is answered, so it runs on its own
            // task while the test drives the screen.
            var receipt = Task.Run(() => Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IPinFlowWorker>().WithOperation(operation).ExecuteAsync());
            return (receipt, await shown);
        }

        [Fact]
        public async Task TheRightPinPassesOfflineAgainstThePinSetEarlierAndTheScreenCloses()
        {
            await SignedInWithPin("1234");
            var (receipt, pin) = await Open(PinFlowOperation.Validate);

            (await pin.Shows(ZenvimexAppCopy.PARENTAL_ENTER_PIN_HEADER)).Type("1234");

            Assert.True((await receipt).Success);
            // A verify call still reaches the headend, and the passed PIN closes the screen.
            Assert.Contains(_headend.Requests, x => x.EndsWith("parentalControl.class.api.php/verify/296"));
            Assert.Null(FlowApp.Top<PinViewModel>());
        }

        [Fact]
        public async Task AWrongPinTellsTheAttemptsLeftAndAsksAgain()
        {
            var session = await SignedInWithPin("1234");
            var (receipt, pin) = await Open(PinFlowOperation.Verify);

            (await pin.Shows(ZenvimexAppCopy.PARENTAL_ENTER_PIN_HEADER)).Type("9999");
            // A wrong PIN shows the attempts-remaining message with ShowError set and drops the
            // session's count from 3 to 2.
            await pin.Shows(ZenvimexAppCopy.PARENTAL_PIN_LOCK_ATTEMPTS_REMAINING);
            Assert.True(pin.ViewModel.ShowError);
            Assert.Equal(2, session.PinAttemptsRemaining);
            (await pin.Shows(ZenvimexAppCopy.PARENTAL_ENTER_PIN_HEADER, 2)).Type("1234");

            Assert.True((await receipt).Success);
            // The entry header shows a second time (the 2 passed to Shows) before the right PIN,
            // which restores the count to 3.
            Assert.Equal(3, session.PinAttemptsRemaining);
        }

        [Theory]
        [InlineData(2, "0000")]
        [InlineData(3, "")]
        public async Task TheLastWrongAttemptLocksThePinAndTheLockScreenTakesNoDigits(int wrongBefore, string typed)
        {
            var session = await SignedInWithPin("1234");
            // Wrong attempts are made straight through the session before the screen opens. With 2
            // used, the third, typed on the screen, locks the PIN. With 3 used, the session is
            // already locked and nothing is typed.
            for (int i = 0; i < wrongBefore; i++)
            {
                await session.VerifyPin("0000");
            }
            var (receipt, pin) = await Open(PinFlowOperation.Verify);
            if (typed.Length > 0)
            {
                // The flow readies the screen for entry (clearing what was typed) before it shows the prompt.
                await pin.Shows(ZenvimexAppCopy.PARENTAL_ENTER_PIN_HEADER);
            }

            pin.Type(typed);
            await pin.Shows(ZenvimexAppCopy.PARENTAL_PIN_LOCK_TRY_AGAIN);
            // Digits typed on the lock screen are ignored, so Pin stays empty afterward.
            pin.Type("12");

            Assert.True(pin.ViewModel.PinLocked);
            Assert.Equal("", pin.ViewModel.Pin);
            Assert.False((await receipt).Success);
            Assert.True(session.IsPinLocked());
            Assert.Equal(Zenvimex.Core.Authentication.ZenvimexAuthenticationSession.PIN_LOCKED_ERROR_CODE, (await session.VerifyPin("1234")).ErrorCode);
        }

        /// <summary>
        /// Keys are split on spaces, and "&lt;" deletes. In case one, "x" and "12" are not single
        /// digits and are dropped; "2" is then deleted, leaving "13". In case two, with an action
        /// title the fifth digit is refused at four and nothing is submitted. In case three, with
        /// no title the fourth digit submits and clears the entry.
        /// </summary>
        [Theory]
        [InlineData("1 x 12 2 < 3", "", "13")]
        [InlineData("1 2 3 4 5", "Next", "1234")]
        [InlineData("1 2 3 4", "", "")]
        public void TheScreenTakesSingleDigitsUpToFourAndSubmitsAtFourUnlessItShowsAnActionButton(string keys, string actionTitle, string pinShown)
        {
            FlowApp.Start(_headend);
            var screen = Mvx.IocConstruct<PinViewModel>();
            screen.SetActionButtonTitle(actionTitle);

            foreach (var key in keys.Split(' '))
            {
                if (key == "<")
                {
                    screen.DeleteCommand.Execute();
                }
                else
                {
                    screen.DigitCommand.Execute(key);
                }
            }

            Assert.Equal(pinShown, screen.Pin);
            // PinEntrySource completes only when a four-digit entry was submitted, which is also
            // when the shown PIN was cleared.
            Assert.Equal(pinShown == "", screen.PinEntrySource.Task.IsCompleted);
        }

        [Fact]
        public async Task AWrongPinTheHeadendAnswersCountsItsAttemptsAndItsLockout()
        {
            var session = await SignedInWithPin("1234");
            const string verify = "parentalControl.class.api.php/verify/296";
            // With this failure answer even the correct PIN fails, carrying the headend's error
            // code and the one remaining attempt it reports.
            _headend.Answers[verify] = "<Parental><Status>Failure</Status><ErrorCode>PN4030</ErrorCode><AttemptsRemaining>1</AttemptsRemaining></Parental>";

            Assert.Equal("PN4030", (await session.VerifyPin("1234")).ErrorCode);
            Assert.Equal(1, session.PinAttemptsRemaining);

            _headend.Answers[verify] = "<Parental><Status>Failure</Status><ErrorCode>PN4031</ErrorCode><LockoutMinutes>10</LockoutMinutes></Parental>";
            Assert.Equal("PN4031", (await session.VerifyPin("0000")).ErrorCode);
            Assert.True(session.IsPinLocked());
            // The range allows the 10 lockout minutes to have started running down before the
            // check.
            Assert.InRange(session.PinLockoutMinutesRemaining, 9, 10);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task ANewPinIsTakenTwiceThenSentAndTheOutcomeShown(bool headendAccepts)
        {
            FlowApp.Start(_headend);
            var session = FlowApp.SignIn();
            // Without the set answer, the set is not accepted and the fail message is shown
            // instead.
            if (headendAccepts)
            {
                _headend.Answers[SetPath] = TestHeadend.PinSetAnswer;
            }
            var (receipt, pin) = await Open(PinFlowOperation.Set);

            (await pin.Shows(ZenvimexAppCopy.PARENTAL_CREATE_PIN_HEADER)).Type("4321");
            (await pin.Shows(ZenvimexAppCopy.PARENTAL_RE_ENTER_PIN_HEADER)).Type("4321");
            await pin.Shows(headendAccepts ? ZenvimexAppCopy.PARENTAL_SUCCESS_SET_PIN : ZenvimexAppCopy.PARENTAL_FAIL_SET_PIN);
            // The receipt is awaited only after the outcome message is dismissed with
            // ResetCommand.
            pin.ViewModel.ResetCommand.Execute();

            Assert.Equal(headendAccepts, (await receipt).Success);
            Assert.Contains(_headend.Requests, x => x.EndsWith(SetPath));
        }

        [Fact]
        public async Task AConfirmationThatDiffersIsRefusedUnsentAndAskedForAgain()
        {
            FlowApp.Start(_headend);
            FlowApp.SignIn();
            _headend.Answers[SetPath] = TestHeadend.PinSetAnswer;
            var (receipt, pin) = await Open(PinFlowOperation.Set);

            (await pin.Shows(ZenvimexAppCopy.PARENTAL_CREATE_PIN_HEADER)).Type("4321");
            (await pin.Shows(ZenvimexAppCopy.PARENTAL_RE_ENTER_PIN_HEADER)).Type("1111");
            // The mismatch message shows and no set request is sent. The first PIN is kept, so
            // only the confirmation is asked for again.
            await pin.Shows(ZenvimexAppCopy.ERROR_PIN_MISMATCH);
            Assert.DoesNotContain(_headend.Requests, x => x.EndsWith(SetPath));
            (await pin.Shows(ZenvimexAppCopy.PARENTAL_RE_ENTER_PIN_HEADER, 2)).Type("4321");
            await pin.Shows(ZenvimexAppCopy.PARENTAL_SUCCESS_SET_PIN);
            pin.ViewModel.ResetCommand.Execute();

            Assert.True((await receipt).Success);
        }

        [Fact]
        public async Task ChangingThePinTakesTheNewOneTwiceAndTheScreenStartsOverAfterTheMessage()
        {
            var session = await SignedInWithPin("1234");
            _headend.Answers[SetPath] = TestHeadend.PinSetAnswer;
            // ChangePinViewModel is built directly rather than through a flow, so its outcome
            // comes from ChangeCompletionSource instead of a receipt.
            var change = Mvx.IocConstruct<ChangePinViewModel>();
            var pin = new PinScreen(change);

            (await pin.Shows(ZenvimexAppCopy.PARENTAL_CHANGE_PIN_HEADER)).Type("5678");
            (await pin.Shows(ZenvimexAppCopy.PARENTAL_CONFIRM_PIN_HEADER)).Type("5678");
            await pin.Shows(ZenvimexAppCopy.PARENTAL_SUCCESS_CHANGE_PIN);
            Assert.True(change.ResetButtonVisible);
            change.ResetCommand.Execute();

            Assert.True((await change.ChangeCompletionSource.Task).Success);
            // After the reset the screen starts over at the change header, shown a second time.
            // The set answer is removed only after Finalize, and the new PIN then verifies.
            await pin.Shows(ZenvimexAppCopy.PARENTAL_CHANGE_PIN_HEADER, 2);
            await change.Finalize();
            _headend.Answers.Remove(SetPath);
            Assert.True((await session.VerifyPin("5678")).Success);
        }

        /// <summary>
        /// Each case pairs an operation and a context with the names of the copy fields expected as
        /// title and message. Back is expected to end every one unsuccessfully and close the
        /// screen.
        /// </summary>
        [Theory]
        [InlineData(PinFlowOperation.UnlockAccess, PinFlowContext.ParentalControls, "PARENTAL_ENTER_PIN_HEADER", "PARENTAL_ENTER_PIN_ACCESS")]
        [InlineData(PinFlowOperation.ValidateEnteredPin, PinFlowContext.PlayBack, "PARENTAL_ENTER_PIN_HEADER", "PARENTAL_ENTER_PIN_WATCH")]
        [InlineData(PinFlowOperation.ParentalChange, PinFlowContext.Parental, "PARENTAL_CHANGE_PIN_HEADER", "PARENTAL_ENTER_NEW_PIN")]
        [InlineData(PinFlowOperation.Set, PinFlowContext.Parental, "PARENTAL_CREATE_PIN_HEADER", "PARENTAL_SUB_HEADER")]
        public async Task TheCallersReasonPicksTheScreensOperationAndWordingAndBackEndsTheFlow(PinFlowOperation operation, PinFlowContext context, string title, string message)
        {
            await SignedInWithPin("1234");
            var shown = PinScreen.NextShown();
            var receipt = Task.Run(() => Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IPinFlowWorker>().WithOperation(operation).WithContext(context).ExecuteAsync());
            var pin = await shown;

            await pin.Shows(Copy(title));
            // The message is compared by its copy Id, not its displayed text.
            Assert.Equal(Copy(message), pin.ViewModel.Message.Id);
            pin.ViewModel.BackCommand.Execute();

            Assert.False((await receipt).Success);
            Assert.Null(FlowApp.Top<PinViewModel>());
        }

        [Theory]
        [InlineData(true, "PARENTAL_RESET_PIN_EMAIL_SENT")]
        [InlineData(false, "PARENTAL_RESET_PIN_EMAIL_FAIL")]
        public async Task ForgotPinAsksTheHeadendForAResetAndSaysWhetherItWasSent(bool headendAnswers, string message)
        {
            await SignedInWithPin("1234");
            if (headendAnswers)
            {
                // The reset counts as sent only when this answer exists; otherwise the fail
                // message is shown.
                _headend.Answers["parentalControl.class.api.php/reset/296"] = "<Parental><Status>Success</Status></Parental>";
            }
            var (receipt, pin) = await Open(PinFlowOperation.Verify);
            await pin.Shows(ZenvimexAppCopy.PARENTAL_ENTER_PIN_HEADER);

            Assert.True(pin.ViewModel.ForgotPinVisible);
            pin.ViewModel.ForgotPinCommand.Execute();
            await pin.Shows(Copy(message));
            // Closing after either message ends the verify flow unsuccessfully.
            pin.ViewModel.CloseCommand.Execute();

            Assert.False((await receipt).Success);
        }

        /// <summary>
        /// Reads the public static field of ZenvimexAppCopy with this name by reflection. An
        /// unknown name makes GetField return null, and the call then throws.
        /// </summary>
        static string Copy(string name)
        {
            return (string)typeof(ZenvimexAppCopy).GetField(name).GetValue(null);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task ParentalSettingsAskForThePinWhenOneIsSetAndForANewOneWhenNot(bool pinSet)
        {
            // The sign-in answer decides whether the session starts with a PIN set. That choice
            // makes the parental flow show either the enter-PIN or the create-PIN header.
            _headend.Answers["renewLogin/296"] = TestHeadend.SignIn(pinSet: pinSet);
            FlowApp.Start(_headend);
            FlowApp.SignIn();
            var shown = PinScreen.NextShown();
            var receipt = Task.Run(() => Mvx.Resolve<IFlowFactory>().ResolveFlowWorker<IParentalFlow>().ExecuteAsync());
            var pin = await shown;

            await pin.Shows(pinSet ? ZenvimexAppCopy.PARENTAL_ENTER_PIN_HEADER : ZenvimexAppCopy.PARENTAL_CREATE_PIN_HEADER);
            pin.ViewModel.BackCommand.Execute();

            Assert.False((await receipt).Success);
        }
    }
}
