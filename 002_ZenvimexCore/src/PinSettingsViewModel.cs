using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The PIN settings page: a message and a command that runs the PIN flow to change the
    /// parental PIN (entering the current PIN first). ChangePinSuccess turns true once a change
    /// went through.
    /// </summary>
    public partial class PinSettingsViewModel : PhxViewModel
    {
        readonly IAppCopySetter _copySetter;
        readonly IFlowFactory _flowFactory;
        IFormattedText _message;
        IFormattedText _changePinCommandTitle;
        bool _changePinSuccess;
        PhxThrottleCommand _changePinCommand;

        public PinSettingsViewModel(IAppCopySetter copySetter, IFlowFactory flowFactory)
        {
            _copySetter = copySetter;
            _flowFactory = flowFactory;

            _copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_PIN_CHANGE_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.SETTINGS_PIN_CHANGE_COMMAND_TITLE);
        }

        public IFormattedText Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public IFormattedText ChangePinCommandTitle
        {
            get { return _changePinCommandTitle; }
            set { SetProperty(ref _changePinCommandTitle, value); }
        }

        public bool ChangePinSuccess
        {
            get { return _changePinSuccess; }
            set { SetProperty(ref _changePinSuccess, value); }
        }

        public IMvxCommand ChangePinCommand
        {
            get { return _changePinCommand ?? (_changePinCommand = new PhxThrottleCommand(() => PhxTask.RunOnBackground(ChangePinAsync))); }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            await _copySetter.RefreshCopyAsync();
            Message = _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_PIN_CHANGE_MESSAGE);
            ChangePinCommandTitle = _copySetter.GetCopy(ZenvimexAppCopy.SETTINGS_PIN_CHANGE_COMMAND_TITLE);
        }

        /// <summary>Runs the PIN flow that changes the PIN; the result is left in ChangePinSuccess.</summary>
        public async Task ChangePinAsync()
        {
            ChangePinSuccess = false;
            var receipt = await _flowFactory.ResolveFlowWorker<IPinFlowWorker>()
                .WithOperation(PinFlowOperation.CHANGE)
                .WithContext(PinFlowContext.ACCESS)
                .WithNavigationContext(NavigationContext)
                .ExecuteAsync();
            ChangePinSuccess = receipt != null && receipt.Success;
        }
    }
}
