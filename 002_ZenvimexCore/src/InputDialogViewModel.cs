using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Core
{
    /// <summary>
    /// The "input" dialog: the user types a value and submits it with CaptureInputCommand. Each
    /// submission completes InputCaptureSource; the input flow checks it and, when it is refused,
    /// shows the reason in Error and waits for the next one. Back or close ends the flow unsuccessfully.
    /// </summary>
    public class InputDialogViewModel : DialogViewModel
    {
        private readonly object _captureGate = new object();
        private TaskCompletionSource<string> _inputCaptureSource = new TaskCompletionSource<string>();
        private MvxCommand<string> _captureInputCommand;
        private string _input;
        private IFormattedText _prompt;
        private InputType _inputType;
        private bool _isValidating;

        public override string FlowName()
        {
            return "INPUTFLOW";
        }

        /// <summary>
        /// Submits the typed text; ignored while an earlier submission is being checked.
        /// </summary>
        public MvxCommand<string> CaptureInputCommand
        {
            get { return _captureInputCommand ?? (_captureInputCommand = new MvxCommand<string>(CaptureInputCommandExecute)); }
        }

        public string Input
        {
            get { return _input; }
            set { SetProperty(ref _input, value); }
        }

        /// <summary>
        /// The hint shown in the empty field.
        /// </summary>
        public IFormattedText Prompt
        {
            get { return _prompt; }
            set { SetProperty(ref _prompt, value); }
        }

        public InputType InputType
        {
            get { return _inputType; }
            set { SetProperty(ref _inputType, value); }
        }

        public bool IsValidating
        {
            get { return _isValidating; }
            set { SetProperty(ref _isValidating, value); }
        }

        /// <summary>
        /// Completes with the next submitted text.
        /// </summary>
        public TaskCompletionSource<string> InputCaptureSource
        {
            get
            {
                lock (_captureGate)
                {
                    return _inputCaptureSource;
                }
            }
        }

        /// <summary>
        /// Starts waiting for another submission, after one was refused.
        /// </summary>
        public void ResetInputCapture()
        {
            lock (_captureGate)
            {
                if (_inputCaptureSource.Task.IsCompleted)
                {
                    _inputCaptureSource = new TaskCompletionSource<string>();
                }
            }
        }

        private void CaptureInputCommandExecute(string input)
        {
            if (IsValidating)
            {
                return;
            }

            Input = input;
            Error = null;
            InputCaptureSource.TrySetResult(input ?? string.Empty);
        }

        protected override void BackCommandExecute()
        {
            FlowCompletionSource.TrySetResult(new FlowReceipt(FlowName(), false));
            base.BackCommandExecute();
        }

        protected override void CloseCommandExecute()
        {
            FlowCompletionSource.TrySetResult(new FlowReceipt(FlowName(), false));
            base.CloseCommandExecute();
        }
    }
}
