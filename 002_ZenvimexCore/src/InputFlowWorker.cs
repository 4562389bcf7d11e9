/*
 * Shows the input dialog, copies the worker's texts and input type onto its view model, then loops
 * over submissions until one is accepted or the dialog ends. Each pass races the current entry
 * against dismissal and the optional timeout. An entry is checked by the validator while the view
 * model is marked as validating. The dialog is closed afterwards unless PreventClose is set.
 */
using System;
using System.Threading.Tasks;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Asks for a value on the "input" dialog. Each submission goes through the validator, when
    /// there is one: an accepted entry ends the flow with the validator's Extra in the receipt and
    /// the entry in CapturedInput; a refused one shows the validator's ErrorMessage and waits for
    /// the next entry. Leaving the dialog, or the timeout, ends the flow unsuccessfully.
    /// </summary>
    public class InputFlowWorker : DialogFlowWorker, IInputFlowWorker
    {
        public const string INPUT_FLOW_NAME = "INPUTFLOW";
        public const string INPUT_TARGET = "input";

        private readonly IPhxNavigationService _navigationService;
        private InputType _inputType = InputType.Text;
        private Func<string, TaskCompletionSource<IFlowReceipt>> _validator;

        public InputFlowWorker(IPhxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public string CapturedInput { get; private set; }

        public IInputFlowWorker WithInputType(InputType inputType)
        {
            _inputType = inputType;
            return this;
        }

        public IInputFlowWorker WithInputValidator(Func<string, TaskCompletionSource<IFlowReceipt>> validator)
        {
            _validator = validator;
            return this;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(INPUT_FLOW_NAME, false);
            // Cleared so that running the same worker again never reports an earlier entry.
            CapturedInput = null;

            var viewModel = await _navigationService.NavigateToAsync(Target ?? INPUT_TARGET, NavigationContext);
            var inputViewModel = viewModel as InputDialogViewModel;
            if (inputViewModel == null)
            {
                // Any other view model fails the flow, and the screen that was opened is not
                // closed.
                return receipt;
            }

            _weakViewModel = new WeakReference(inputViewModel);
            inputViewModel.Title = Title;
            inputViewModel.Message = Message;
            inputViewModel.Prompt = Prompt;
            inputViewModel.Error = Error;
            inputViewModel.InputType = _inputType;
            inputViewModel.FooterButtonVisible = ShowFooter;

            var dismissed = inputViewModel.FlowCompletionSource.Task;
            // Created once before the loop, so the timeout bounds the whole flow rather than each
            // entry; a Timeout of zero or less waits without limit.
            var timeout = Timeout > 0 ? Task.Delay(Timeout) : null;

            // Cancellation is looked at only between entries; while waiting, only an entry,
            // dismissal or the timeout wakes the loop.
            while (!CancellationToken.IsCancellationRequested)
            {
                // Read inside the loop so each pass awaits the source the view model holds after
                // ResetInputCapture.
                var capture = inputViewModel.InputCaptureSource.Task;
                var finished = timeout != null
                    ? await Task.WhenAny(capture, dismissed, timeout)
                    : await Task.WhenAny(capture, dismissed);

                if (finished != capture)
                {
                    // Dismissal and timeout both end the flow unsuccessfully; TimedOut tells them
                    // apart.
                    receipt.TimedOut = finished == timeout;
                    break;
                }

                var input = await capture;
                if (_validator == null)
                {
                    CapturedInput = input;
                    receipt.Success = true;
                    break;
                }

                inputViewModel.IsValidating = true;
                IFlowReceipt validation;
                try
                {
                    var validationSource = _validator(input);
                    // A validator that hands back no completion source counts as a refusal, and so
                    // does a null receipt.
                    validation = validationSource != null ? await validationSource.Task : null;
                }
                finally
                {
                    // Cleared in finally so a throwing validator still leaves the dialog usable;
                    // the exception then leaves ExecuteAsync without closing the dialog.
                    inputViewModel.IsValidating = false;
                }

                if (validation != null && validation.Success)
                {
                    CapturedInput = input;
                    receipt.Success = true;
                    receipt.Extra = validation.Extra;
                    receipt.AppendReceipt(validation);
                    break;
                }

                // With no validation receipt, the dialog falls back to the worker's own Error
                // text.
                inputViewModel.Error = validation != null ? validation.ErrorMessage : Error;
                inputViewModel.ResetInputCapture();
            }

            if (!PreventClose)
            {
                await _navigationService.NavigateCloseAsync(viewModel, false, false, NavigationContext);
            }

            return receipt;
        }
    }
}
