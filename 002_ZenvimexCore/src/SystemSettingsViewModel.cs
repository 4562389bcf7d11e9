/*
 * Loads two pieces of copy after a refresh. It also exposes a lazily created command that asks the
 * navigation service for a native-app route built from a fixed settings id. Navigation starts on a
 * background task, so the command returns without waiting for the settings screen to open.
 */
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The system settings page: a message and a command that opens the device's own settings
    /// (the native app flow with the system settings screen's id).
    /// </summary>
    public partial class SystemSettingsViewModel : PhxViewModel
    {
        public const string SYSTEM_SETTINGS_APP_ID = "android.settings.SETTINGS";

        readonly IAppCopySetter _copySetter;
        IFormattedText _message;
        IFormattedText _commandTitle;
        PhxThrottleCommand _openSystemSettingsCommand;

        public SystemSettingsViewModel(IAppCopySetter copySetter)
        {
            _copySetter = copySetter;
            // Registered here so that RefreshCopyAsync in Initialize loads these keys before
            // GetCopy reads them.
            _copySetter.RegisterCopy(ZenvimexAppCopy.SYSTEM_SETTINGS_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.SYSTEM_SETTINGS_COMMAND_TITLE);
        }

        public IFormattedText Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public IFormattedText CommandTitle
        {
            get { return _commandTitle; }
            set { SetProperty(ref _commandTitle, value); }
        }

        public IMvxCommand OpenSystemSettingsCommand
        {
            get
            {
                // The route is the native app flow path with the settings id as its id query
                // value; the command is created once and reused.
                return _openSystemSettingsCommand ?? (_openSystemSettingsCommand = new PhxThrottleCommand(() =>
                    PhxTask.RunOnBackground(() => NavigationService.NavigateToAsync("/nativeapp_flow?id=" + SYSTEM_SETTINGS_APP_ID, NavigationContext))));
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            await _copySetter.RefreshCopyAsync();
            Message = _copySetter.GetCopy(ZenvimexAppCopy.SYSTEM_SETTINGS_MESSAGE);
            CommandTitle = _copySetter.GetCopy(ZenvimexAppCopy.SYSTEM_SETTINGS_COMMAND_TITLE);
        }
    }
}
