using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// The PIN dialog. PinTransitionFlowWorker drives it state by state (entry, confirm, lock,
    /// message): it fills the texts, then awaits PinEntrySource for a complete PIN and
    /// FlowCompletionSource for a dismissal. The user types digits with DigitCommand; a PIN is
    /// submitted when its fourth digit is typed, or with ActionCommand when the state shows an
    /// action button. ResetCommand goes back to a fresh entry (or, on a message, starts over).
    /// </summary>
    public partial class PinViewModel : PhxFlowViewModel
    {
        public const int PIN_LENGTH = 4;
        public const string PIN_FLOW_NAME = "PINFLOW";

        protected readonly IAppCopySetter CopySetter;

        public PinViewModel(IAppCopySetter copySetter)
        {
            CopySetter = copySetter;
            _pinEntrySource = new TaskCompletionSource<string>();
            _pin = "";
            _actionButtonEnabled = true;

            copySetter.RegisterCopy(ZenvimexAppCopy.PARENTAL_FORGOT_PIN);
            copySetter.ApplyAsync((formattedItems) =>
            {
                foreach (var item in formattedItems)
                {
                    if (item.Id == ZenvimexAppCopy.PARENTAL_FORGOT_PIN)
                    {
                        ForgotPinTitle = item;
                    }
                }
            });
        }

        public override string FlowName()
        {
            return PIN_FLOW_NAME;
        }

        #region State

        PinFlowState _state;
        public PinFlowState State
        {
            get { return _state; }
            set { SetProperty(ref _state, value); }
        }

        /// <summary>Whether the operation shown on the message screen succeeded.</summary>
        bool _successState;
        public bool SuccessState
        {
            get { return _successState; }
            set { SetProperty(ref _successState, value); }
        }

        TaskCompletionSource<string> _pinEntrySource;
        /// <summary>Completes with the entered PIN; cancelled by a reset or a dismissal.</summary>
        public TaskCompletionSource<string> PinEntrySource
        {
            get { return _pinEntrySource; }
        }

        #endregion

        #region Bound values

        string _pin;
        /// <summary>The digits typed so far.</summary>
        public string Pin
        {
            get { return _pin; }
            private set { SetProperty(ref _pin, value ?? ""); }
        }

        IFormattedText _title;
        public IFormattedText Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        IFormattedText _message;
        public IFormattedText Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        IFormattedText _error;
        public IFormattedText Error
        {
            get { return _error; }
            set { SetProperty(ref _error, value); }
        }

        /// <summary>The large message of the lock and message screens.</summary>
        IFormattedText _bigMessage;
        public IFormattedText BigMessage
        {
            get { return _bigMessage; }
            set { SetProperty(ref _bigMessage, value); }
        }

        IFormattedText _forgotPinTitle;
        public IFormattedText ForgotPinTitle
        {
            get { return _forgotPinTitle; }
            set { SetProperty(ref _forgotPinTitle, value); }
        }

        IFormattedText _resetButtonTitle;
        public IFormattedText ResetButtonTitle
        {
            get { return _resetButtonTitle; }
            set { SetProperty(ref _resetButtonTitle, value); }
        }

        bool _showError;
        public bool ShowError
        {
            get { return _showError; }
            set { SetProperty(ref _showError, value); }
        }

        /// <summary>While true, digits are ignored (lockout, or an error on screen).</summary>
        bool _pinLocked;
        public bool PinLocked
        {
            get { return _pinLocked; }
            set { SetProperty(ref _pinLocked, value); }
        }

        bool _resetButtonVisible;
        public bool ResetButtonVisible
        {
            get { return _resetButtonVisible; }
            set { SetProperty(ref _resetButtonVisible, value); }
        }

        bool _forgotPinVisible;
        public bool ForgotPinVisible
        {
            get { return _forgotPinVisible; }
            set { SetProperty(ref _forgotPinVisible, value); }
        }

        string _actionButtonTitle;
        public string ActionButtonTitle
        {
            get { return _actionButtonTitle; }
            private set
            {
                if (SetProperty(ref _actionButtonTitle, value))
                {
                    RaisePropertyChanged(nameof(ActionButtonVisible));
                }
            }
        }

        /// <summary>The action button shows when the state gave it a title.</summary>
        public bool ActionButtonVisible
        {
            get { return !string.IsNullOrEmpty(ActionButtonTitle); }
        }

        bool _actionButtonEnabled;
        public bool ActionButtonEnabled
        {
            get { return _actionButtonEnabled; }
            private set { SetProperty(ref _actionButtonEnabled, value); }
        }

        public void SetActionButtonTitle(string title)
        {
            ActionButtonTitle = title;
        }

        public void SetActionButtonEnabled(bool enabled)
        {
            ActionButtonEnabled = enabled;
        }

        #endregion

        /// <summary>
        /// Clears the screen for the next state and starts a new PIN entry. A dismissal that
        /// already completed is replaced, so the next state waits for a new one.
        /// </summary>
        public override void Reset()
        {
            _pinEntrySource.TrySetCanceled();
            _pinEntrySource = new TaskCompletionSource<string>();
            if (FlowCompletionSource.Task.IsCompleted)
            {
                FlowCompletionSource = new TaskCompletionSource<IFlowReceipt>();
            }

            Pin = "";
            Title = PhxFormattedText.Empty();
            Message = PhxFormattedText.Empty();
            Error = PhxFormattedText.Empty();
            BigMessage = PhxFormattedText.Empty();
            ShowError = false;
            PinLocked = false;
            SuccessState = false;
            ResetButtonVisible = false;
            ForgotPinVisible = false;
            ActionButtonTitle = null;
            ActionButtonEnabled = true;
        }

        #region Commands

        MvxCommand<string> _digitCommand;
        /// <summary>Adds a digit ("0" to "9") to the PIN.</summary>
        public MvxCommand<string> DigitCommand
        {
            get { return _digitCommand ?? (_digitCommand = new MvxCommand<string>(DigitCommandExecute)); }
        }

        MvxCommand _deleteCommand;
        /// <summary>Removes the last digit.</summary>
        public MvxCommand DeleteCommand
        {
            get { return _deleteCommand ?? (_deleteCommand = new MvxCommand(DeleteCommandExecute)); }
        }

        MvxCommand _actionCommand;
        /// <summary>Submits a complete PIN.</summary>
        public MvxCommand ActionCommand
        {
            get { return _actionCommand ?? (_actionCommand = new MvxCommand(ActionCommandExecute)); }
        }

        MvxCommand _resetCommand;
        public MvxCommand ResetCommand
        {
            get { return _resetCommand ?? (_resetCommand = new MvxCommand(ResetCommandExecute)); }
        }

        MvxCommand _forgotPinCommand;
        /// <summary>Asks the headend to send the account holder a PIN reset, and says whether it did.</summary>
        public MvxCommand ForgotPinCommand
        {
            get { return _forgotPinCommand ?? (_forgotPinCommand = new MvxCommand(() => Task.Run(ForgotPinCommandExecuteAsync))); }
        }

        protected virtual void DigitCommandExecute(string digit)
        {
            if (PinLocked || string.IsNullOrEmpty(digit) || digit.Length != 1 || !char.IsDigit(digit[0]) || Pin.Length >= PIN_LENGTH)
            {
                return;
            }

            Pin = Pin + digit;
            if (Pin.Length == PIN_LENGTH && !ActionButtonVisible)
            {
                SubmitPin();
            }
        }

        protected virtual void DeleteCommandExecute()
        {
            if (!PinLocked && Pin.Length > 0)
            {
                Pin = Pin.Substring(0, Pin.Length - 1);
            }
        }

        protected virtual void ActionCommandExecute()
        {
            if (ActionButtonEnabled && !PinLocked)
            {
                SubmitPin();
            }
        }

        /// <summary>
        /// On a message screen, ends it (the flow then starts over); on a confirmation, drops the
        /// pending entry so the flow returns to a fresh entry; otherwise clears the digits.
        /// </summary>
        protected virtual void ResetCommandExecute()
        {
            if (State == PinFlowState.MESSAGE)
            {
                FlowCompletionSource.TrySetResult(new FlowReceipt(FlowName(), false));
                return;
            }
            Pin = "";
            if (State == PinFlowState.CONFIRM)
            {
                _pinEntrySource.TrySetCanceled();
            }
        }

        protected virtual async Task ForgotPinCommandExecuteAsync()
        {
            var session = Mvx.Resolve<IZenvimexAuthenticationSession>();
            var receipt = await session.ResetParentalPin();
            var key = receipt.Success ? ZenvimexAppCopy.PARENTAL_RESET_PIN_EMAIL_SENT : ZenvimexAppCopy.PARENTAL_RESET_PIN_EMAIL_FAIL;
            CopySetter.RegisterCopy(key);
            await CopySetter.RefreshCopyAsync();
            Message = CopySetter.GetCopy(key);
        }

        void SubmitPin()
        {
            if (Pin.Length == PIN_LENGTH)
            {
                var pin = Pin;
                Pin = "";
                _pinEntrySource.TrySetResult(pin);
            }
        }

        protected override void BackCommandExecute()
        {
            Dismiss();
            base.BackCommandExecute();
        }

        protected override void CloseCommandExecute()
        {
            Dismiss();
            base.CloseCommandExecute();
        }

        /// <summary>Ends the dialog without a PIN: the pending entry is cancelled and the flow fails.</summary>
        void Dismiss()
        {
            _pinEntrySource.TrySetCanceled();
            FlowCompletionSource.TrySetResult(new FlowReceipt(FlowName(), false));
        }

        #endregion
    }
}
