/*
 * Moves a PinViewModel through the steps of a PIN dialog. RunStateTransition picks a step from
 * State, and forces the lockout step whenever the session reports the PIN as locked. Each step
 * resets and configures the view model, loads its text through IAppCopySetter, then waits for the
 * user to enter a PIN or dismiss the dialog. SET and CHANGE go from entry to confirm to a result
 * message, keeping the first PIN in TempSetPin. VERIFY checks the PIN with the session and asks
 * again on failure. Steps call RunStateTransition again and add each child receipt to their own,
 * so one worker instance holds State for the whole flow.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
	public class PinTransitionFlowWorker : DialogFlowWorker
	{
		/// <summary>
		/// Names given to the receipts each step returns.
		/// </summary>
		public const string TRANSITION_FLOW_NAME = "PIN_STATE_TRANSITION_FLOW";
		public const string PIN_ENTRY_FLOW_NAME = "PIN_ENTRY_FLOW";
		public const string PIN_CONFIRM_FLOW_NAME = "PIN_CONFIRM_FLOW";
		public const string PIN_LOCKOUT_FLOW_NAME = "PIN_LOCKOUT_FLOW";
		public const string PIN_MESSAGE_FLOW_NAME = "PIN_MESSAGE_FLOW";
		/// <summary>
		/// Default time in milliseconds that an error stays on screen. Zero skips the timed
		/// display.
		/// </summary>
		public const int ERROR_DISPLAY_LENGTH = 5000;
		readonly IZenvimexAuthenticationSession _authSession;
		readonly IZenvimexAPIService _APIService;

		/// <summary>
		/// The current step. It starts at ENTRY and only the entry and confirm steps change it.
		/// </summary>
		PinFlowState State { get; set; }
		PinFlowOperation Operation { get; set; }
		PinFlowContext Context { get; set; }
		/// <summary>
		/// The first PIN typed during SET or CHANGE. The confirm step compares the second entry
		/// with it.
		/// </summary>
		string TempSetPin { get; set; }

		int ErrorDisplayLength { get; set; }
		/// <summary>
		/// Makes the message step wait through AwaitWithTimeout. The lockout step always waits that
		/// way, whatever this flag says.
		/// </summary>
		bool AutoTimeout { get; set; }

		public PinTransitionFlowWorker(
			IZenvimexAuthenticationSession authSession,
			IZenvimexAPIService APIService,
			PinFlowOperation operation = PinFlowOperation.VERIFY,
		    PinFlowContext context = PinFlowContext.NAVIGATION,
		    int errorDisplayLength = ERROR_DISPLAY_LENGTH,
		    bool autoTimeout = false)
		{
			_authSession = authSession;
			_APIService = APIService;

			State = PinFlowState.ENTRY;
			Operation = operation;
			Context = context;
			TempSetPin = "";
			ErrorDisplayLength = errorDisplayLength;
			AutoTimeout = autoTimeout;
		}

		/// <summary>
		/// The context argument is read only by the MESSAGE step, which expects a boxed bool for
		/// success.
		/// </summary>
		public async Task<IFlowReceipt> RunStateTransition(PinViewModel vm, object context = null)
		{
			IFlowReceipt receipt = null;
			// Checked on every call, including the recursive ones, so a lock reached after failed
			// attempts sends the next pass to the lockout step.
			if (_authSession.IsPinLocked())
			{
				State = PinFlowState.LOCK;
			}

			switch (State)
			{
				case PinFlowState.LOCK:
					{
						receipt = await TransitionToLockState(vm);
						break;
					}

				case PinFlowState.ENTRY:
					{
						receipt = await TransitionToEntryState(vm);
						break;
					}

				case PinFlowState.CONFIRM:
					{
						receipt = await TransitionToConfirmState(vm);
						break;
					}

				case PinFlowState.MESSAGE:
					{
						receipt = await TransitionToMessageState(vm, context);
						break;
					}

				default:
					{
						// An unknown state returns a failed receipt and leaves the view model
						// untouched.
						receipt = new FlowReceipt(TRANSITION_FLOW_NAME, false);
						break;
					}
			}

			return receipt;
		}

		async Task<IFlowReceipt> TransitionToMessageState(PinViewModel vm, object context)
		{
			var lockReceipt = new FlowReceipt(PIN_LOCKOUT_FLOW_NAME, false);
			// The setup bundle supplies the timeout that AwaitWithTimeout uses.
			var bundle = (IZenvimexSetupBundle)await _APIService.FetchSetupBundleAsync();
			Timeout = bundle.PinMessagePromptTimeout;

			vm.Reset();
			// The context is unboxed to bool. A null or non-bool context throws here.
			vm.SuccessState = (bool)context;

			vm.State = State;
			var ac = Mvx.Resolve<IAppCopySetter>();
			//register the copykeys:
			if (Operation == PinFlowOperation.SET)
			{
				if ((bool)context)
				{
					ac.RegisterCopy(ZenvimexAppCopy.PARENTAL_SUCCESS_SET_PIN);
					ac.RegisterCopy(ZenvimexAppCopy.PARENTAL_SUCCESS_SET_PIN_TITLE);
				}
				else
				{
					ac.RegisterCopy(ZenvimexAppCopy.PARENTAL_FAIL_SET_PIN);
				}
			}
			else if (Operation == PinFlowOperation.CHANGE)
			{
				if ((bool)context)
				{
					ac.RegisterCopy(ZenvimexAppCopy.PARENTAL_SUCCESS_CHANGE_PIN);
				}
				else
				{
					ac.RegisterCopy(ZenvimexAppCopy.PARENTAL_FAIL_CHANGE_PIN);
				}
				ac.RegisterCopy(ZenvimexAppCopy.PARENTAL_CHANGE_PIN_START_OVER);
			}
			// The reset button is shown only for CHANGE, where the view model binds it to start
			// over.
			if (Operation == PinFlowOperation.CHANGE)
			{
				vm.ResetButtonVisible = true;
			}
			await ac.ApplyAsync((formattedItems) =>
			{
				foreach (var item in formattedItems)
				{

					if (Operation == PinFlowOperation.SET)
					{
						if (item.Id == ZenvimexAppCopy.PARENTAL_SUCCESS_SET_PIN)
						{
							vm.BigMessage = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_SUCCESS_SET_PIN_TITLE)
						{
							vm.Title = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_FAIL_SET_PIN)
						{
							vm.BigMessage = item;
						}
					}
					else if (Operation == PinFlowOperation.CHANGE)
					{
						if (item.Id == ZenvimexAppCopy.PARENTAL_SUCCESS_CHANGE_PIN)
						{
							vm.BigMessage = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_FAIL_CHANGE_PIN)
						{
							vm.BigMessage = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_CHANGE_PIN_START_OVER)
						{
							vm.ResetButtonTitle = item;
						}
					}
				}
			});
			var dismiss = vm.FlowCompletionSource.Task;
			// Waits until the view model finishes its flow, with or without the bundle timeout
			// depending on AutoTimeout.
			var receipt = AutoTimeout ? await AwaitWithTimeout(dismiss) : await dismiss;
			// The outer receipt stays unsuccessful. The dismissal receipt is nested inside it.
			lockReceipt.AppendReceipt(receipt);
			return await Task.FromResult(lockReceipt);
		}

		async Task<IFlowReceipt> TransitionToLockState(PinViewModel vm)
		{
			var lockReceipt = new FlowReceipt(PIN_LOCKOUT_FLOW_NAME, false);
			vm.State = State;
			var bundle = (IZenvimexSetupBundle)await _APIService.FetchSetupBundleAsync(); ;
			Timeout = bundle.PinMessagePromptTimeout;
			vm.Title = PhxFormattedText.Empty();

			var ac = Mvx.Resolve<IAppCopySetter>();
			//register the copykeys:
			var minLeft = _authSession.PinLockoutMinutesRemaining;
			// Picks the wording from the minutes left. For example, 3 selects TRY_AGAIN with 3 as
			// its parameter, 1 selects the one-minute text, and 0 or less selects the
			// less-than-a-minute text.
			if (minLeft > 1)
			{
				ac.RegisterCopy(ZenvimexAppCopy.PARENTAL_PIN_LOCK_TRY_AGAIN, new object[] { minLeft });
			}
			else if (minLeft == 1)
			{
				ac.RegisterCopy(ZenvimexAppCopy.PARENTAL_PIN_LOCK_TRY_AGAIN_ONE_MINUTE);
			}
			else
			{
				ac.RegisterCopy(ZenvimexAppCopy.PARENTAL_PIN_LOCK_TRY_AGAIN_LESS_ONE_MINUTE);
			}
			await ac.ApplyAsync((formattedItems) =>
			{
				foreach (var item in formattedItems)
				{

					if ((item.Id == ZenvimexAppCopy.PARENTAL_PIN_LOCK_TRY_AGAIN) || (item.Id == ZenvimexAppCopy.PARENTAL_PIN_LOCK_TRY_AGAIN_ONE_MINUTE) || (item.Id == ZenvimexAppCopy.PARENTAL_PIN_LOCK_TRY_AGAIN_LESS_ONE_MINUTE))
					{
						vm.BigMessage = item;
					}
				}
			});
			// Input is blocked and the action button loses its title while the lockout message is
			// shown.
			vm.PinLocked = true;
			vm.SetActionButtonTitle(null);
			var dismiss = vm.FlowCompletionSource.Task;
			// Always waits with the bundle timeout. The receipt from that wait is nested in a
			// receipt that stays unsuccessful.
			var receipt = await AwaitWithTimeout(dismiss);
			lockReceipt.AppendReceipt(receipt);
			return await Task.FromResult(lockReceipt);
		}

		async Task<IFlowReceipt> TransitionToEntryState(PinViewModel vm)
		{
			var entryReceipt = new FlowReceipt(PIN_ENTRY_FLOW_NAME, false);
			vm.Reset();
			vm.State = State;

			if (Operation == PinFlowOperation.VERIFY)
			{
				// The forgot-PIN link is offered only when verifying an existing PIN.
				vm.ForgotPinVisible = true;
			}

			var copySetter = Mvx.Resolve<IAppCopySetter>();
			// These error texts are registered for every operation, because the VERIFY failure
			// path later reads them with GetCopy.
			copySetter.RegisterCopy(ZenvimexAppCopy.ERROR_PIN_INCORRECT);
			copySetter.RegisterCopy(ZenvimexAppCopy.ERROR_PIN_LAST_ATTEMPT);
			copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_PIN_LOCK_ATTEMPTS_REMAINING);

			//register the copykeys:
			if (Operation == PinFlowOperation.SET)
			{
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_CREATE_PIN_HEADER);
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_SUB_HEADER);
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_INPUT_PIN_NEXT);
			}
			else if (Operation == PinFlowOperation.CHANGE)
			{
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_CHANGE_PIN_HEADER);
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_ENTER_NEW_PIN);
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_INPUT_PIN_NEXT);
			}
			else if (Operation == PinFlowOperation.VERIFY)
			{
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_ENTER_PIN_HEADER);

				if (Context == PinFlowContext.ACCESS)
				{
					copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_ENTER_PIN_ACCESS);
				}
				else
				{
					copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_ENTER_PIN_WATCH);
				}
			}

			await copySetter.ApplyAsync((formattedItems) =>
			{
				foreach (var item in formattedItems)
				{

					if (Operation == PinFlowOperation.SET)
					{
						if (item.Id == ZenvimexAppCopy.PARENTAL_CREATE_PIN_HEADER)
						{
							vm.Title = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_SUB_HEADER)
						{
							vm.Message = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_INPUT_PIN_NEXT)
						{
							vm.SetActionButtonTitle(item.StringValue);
						}
					}
					else if (Operation == PinFlowOperation.CHANGE)
					{
						if (item.Id == ZenvimexAppCopy.PARENTAL_CHANGE_PIN_HEADER)
						{
							vm.Title = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_ENTER_NEW_PIN)
						{
							vm.Message = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_INPUT_PIN_NEXT)
						{
							vm.SetActionButtonTitle(item.StringValue);
						}
					}
					else if (Operation == PinFlowOperation.VERIFY)
					{
						if (item.Id == ZenvimexAppCopy.PARENTAL_ENTER_PIN_HEADER)
						{
							vm.Title = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_ENTER_PIN_ACCESS)
						{
							vm.Message = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_ENTER_PIN_WATCH)
						{
							vm.Message = item;
						}
					}
				}
			});
			vm.PinLocked = false;
			var pinEntry = vm.PinEntrySource.Task;
			var dismiss = vm.FlowCompletionSource.Task;

			// Carries on only if the dismiss task was not already cancelled, the PIN task
			// completed first, and the PIN task was not cancelled.
			if (!dismiss.IsCanceled && (await Task.WhenAny(new Task[] { pinEntry, dismiss})) == pinEntry && !pinEntry.IsCanceled)
			{
				var pinInput = await pinEntry;
				// Short pause before the next step redraws the view.
				await Task.Delay(250); //small delay to eliminate flickering
				if (Operation == PinFlowOperation.SET || Operation == PinFlowOperation.CHANGE)
				{
					// SET and CHANGE keep the PIN, move to CONFIRM and run that step. The entry
					// receipt takes its success from the confirm receipt.
					TempSetPin = pinInput;
					State = PinFlowState.CONFIRM;
					var flowReceipt = await RunStateTransition(vm);
					entryReceipt.Success = flowReceipt.Success;
					entryReceipt.AppendReceipt(flowReceipt);
				}
				else if (Operation == PinFlowOperation.VERIFY)
				{
					// VERIFY asks the session to check the PIN. The result is appended whether it
					// succeeds or fails.
					var res = await _authSession.VerifyPin(pinInput);
					entryReceipt.AppendReceipt(res);
					if (res.Success) {
						entryReceipt.Success = true;
					}
					else {
						bool showError = false;
						// Chooses the warning from the attempts left. For example, 3 shows the
						// attempts-remaining text with 3, and 1 shows the last-attempt text. When
						// the session is locked, no error is set here.
						if (!_authSession.IsPinLocked() && _authSession.PinAttemptsRemaining > 1) {
							vm.Error = copySetter.GetCopy(ZenvimexAppCopy.PARENTAL_PIN_LOCK_ATTEMPTS_REMAINING).WithCopyParams(_authSession.PinAttemptsRemaining);
							showError = true;
						} else if (!_authSession.IsPinLocked() && _authSession.PinAttemptsRemaining == 1) {
							vm.Error = copySetter.GetCopy(ZenvimexAppCopy.ERROR_PIN_LAST_ATTEMPT);
							showError = true;
						}
						// With ErrorDisplayLength above zero, input is disabled while the error
						// shows for that many milliseconds. At zero, vm.Error is still set but the
						// timed display is skipped.
						if (showError && ErrorDisplayLength > 0) {
							// Disable pin entry while the error is visible
							vm.PinLocked = true;
							vm.ShowError = true;
							await Task.Delay(ErrorDisplayLength);
							vm.ShowError = false;
							vm.PinLocked = false;

						}
						// State is still ENTRY, so this asks for the PIN again. It goes to the
						// lockout step instead if the failure locked the PIN.
						var flowReceipt = await RunStateTransition(vm);
						entryReceipt.Success = flowReceipt.Success;
						entryReceipt.AppendReceipt(flowReceipt);
					}
				}
			}
			else if(!dismiss.IsCanceled)
			{
				entryReceipt.AppendReceipt(await dismiss);
			}
			return await Task.FromResult(entryReceipt);
		}

		async Task<IFlowReceipt> TransitionToConfirmState(PinViewModel vm)
		{
			var confirmReceipt = new FlowReceipt(PIN_CONFIRM_FLOW_NAME, false);
			vm.Reset();
			vm.State = State;
			// The reset button is visible during confirmation for both SET and CHANGE.
			vm.ResetButtonVisible = true;

			var copySetter = Mvx.Resolve<IAppCopySetter>();
			copySetter.RegisterCopy(ZenvimexAppCopy.ERROR_PIN_MISMATCH);
			if (Operation == PinFlowOperation.SET)
			{
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_INPUT_PIN_CONFIRM);
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_RE_ENTER_NEW_PIN);
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_RE_ENTER_PIN_HEADER);
			}
			else if (Operation == PinFlowOperation.CHANGE)
			{
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_INPUT_PIN_CONFIRM);
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_CONFIRM_PIN_HEADER);
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_CONFIRM_NEW_PIN);
				copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_CHANGE_PIN_BACK);
			}
			await copySetter.ApplyAsync((formattedItems) =>
			{
				foreach (var item in formattedItems)
				{

					if (Operation == PinFlowOperation.SET)
					{
						if (item.Id == ZenvimexAppCopy.PARENTAL_RE_ENTER_PIN_HEADER)
						{
							vm.Title = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_RE_ENTER_NEW_PIN)
						{
							vm.Message = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_INPUT_PIN_CONFIRM)
						{
							vm.SetActionButtonTitle(item.StringValue);
						}
					}
					else if (Operation == PinFlowOperation.CHANGE)
					{
						if (item.Id == ZenvimexAppCopy.PARENTAL_CONFIRM_PIN_HEADER)
						{
							vm.Title = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_CONFIRM_NEW_PIN)
						{
							vm.Message = item;
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_INPUT_PIN_CONFIRM)
						{
							vm.SetActionButtonTitle(item.StringValue);
						}
						else if (item.Id == ZenvimexAppCopy.PARENTAL_CHANGE_PIN_BACK)
						{
							vm.ResetButtonTitle = item;
						}
					}
				}
			});
			vm.PinLocked = false;
			var pinEntry = vm.PinEntrySource.Task;
			var dismiss = vm.FlowCompletionSource.Task;

			// Unlike the entry step, this does not check whether the dismiss task was cancelled.
			// If the dismissal wins, or the PIN task was cancelled, the step fails with no child
			// receipt.
			if ((await Task.WhenAny(new Task[] { pinEntry, dismiss })) == pinEntry && !pinEntry.IsCanceled)
			{
				var pinInput = await pinEntry;
				// Ordinal string comparison with the PIN typed at the entry step.
				if (pinInput == TempSetPin) {
					// On a match the PIN is saved through the session. The step then moves to
					// MESSAGE, passing the save result as the boxed bool context.
					var response = await _authSession.SetParentalPin(pinInput);
					confirmReceipt.Success = response.Success;
					State = PinFlowState.MESSAGE;
					var flowReceipt = await RunStateTransition(vm, confirmReceipt.Success);
					confirmReceipt.AppendReceipt(flowReceipt);
				} else {
					// On a mismatch the error is shown with input and the action button disabled.
					// TempSetPin is kept.
					vm.Error = copySetter.GetCopy(ZenvimexAppCopy.ERROR_PIN_MISMATCH);
					if (ErrorDisplayLength > 0) {
						vm.PinLocked = true;
						vm.SetActionButtonEnabled(false);
						vm.ShowError = true;
						await Task.Delay(ErrorDisplayLength);
						vm.ShowError = false;
						vm.SetActionButtonEnabled(true);
						vm.PinLocked = false;
					}
					// State is still CONFIRM, so this asks for the confirmation again against the
					// same TempSetPin.
					var flowReceipt = await RunStateTransition(vm);
					confirmReceipt.Success = flowReceipt.Success;
					confirmReceipt.AppendReceipt(flowReceipt);
				}
			}
			else
			{
				confirmReceipt.Success = false;
			}
			return await Task.FromResult(confirmReceipt);
		}
	}
}
