/*
 * Backs a logout settings screen. On a background task, the constructor registers three copy keys
 * and applies them, routing each formatted text by its Id into LogoutMessage, EmailMessage or
 * LogoutButtonTitle. EmailMessage is filled with the session's email. LogoutCommand is a throttled
 * command that starts the session logout on the thread pool.
 */
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Phoenix.Core;
using System;
using System.Threading.Tasks;

namespace Zenvimex.Go.Core
{
    public class LogoutSettingsViewModel : PhxViewModel
    {
        private IFormattedText _emailMessage;
        private IFormattedText _logoutMessage;
        private IFormattedText _logoutButtonTitle;
        private PhxThrottleCommand _logoutCommand;

        private readonly IAppCopySetter _copySetter;
        private readonly IZenvimexAuthenticationSession _authSession;

        #region ILogoutViewModel

        public IFormattedText EmailMessage
        {
            get { return _emailMessage; }
            set { SetProperty(ref _emailMessage, value); }
        }

        public IFormattedText LogoutMessage
        {
            get { return _logoutMessage; }
            set { SetProperty(ref _logoutMessage, value); }
        }

        public IFormattedText LogoutButtonTitle
        {
            get { return _logoutButtonTitle; }
            set { SetProperty(ref _logoutButtonTitle, value); }
        }
        #endregion

        #region Commands

        public PhxThrottleCommand LogoutCommand
        {
            // The command is created on first access and the same instance is reused after that.
            get { return _logoutCommand ?? (_logoutCommand = new PhxThrottleCommand(LogoutCommandExecute, 2000)); }
        }

        #endregion
        #region Ctors

        public LogoutSettingsViewModel(IAppCopySetter copySetter, IZenvimexAuthenticationSession authSession)
        {
            _authSession = authSession;
            _copySetter = copySetter;
            // Registration and application run off the calling thread, so the three properties
            // start null and fill in later.
            PhxTask.RunOnBackground(() =>
            {
                _copySetter.RegisterCopy(ZenvimexAppCopy.LOGOUT_MESSAGE);
                _copySetter.RegisterCopy(ZenvimexAppCopy.LOGOUT_POSITION_ACTION_TITLE);
                _copySetter.RegisterCopy(ZenvimexAppCopy.LOGOUT_EMAIL);
                // Texts whose Id matches none of the three keys are ignored.
                _copySetter.ApplyAsync((formattedItems) =>
                {
                    foreach (IFormattedText txt in formattedItems)
                    {
                        if (txt.Id == ZenvimexAppCopy.LOGOUT_MESSAGE)
                        {
                            LogoutMessage = txt;
                        }
                        else if (txt.Id == ZenvimexAppCopy.LOGOUT_EMAIL)
                        {
                            // The email is read when the copy is applied, not when the view model
                            // is built.
                            EmailMessage = txt.WithCopyParams(_authSession.Email);
                        }
                        else if (txt.Id == ZenvimexAppCopy.LOGOUT_POSITION_ACTION_TITLE)
                        {
                            LogoutButtonTitle = txt;
                        }
                    }
                });
            });
        }

        #endregion

        private void LogoutCommandExecute()
        {
            // The task is not awaited, so the command returns before logout finishes, and any
            // exception from Logout stays inside the task.
            Task.Run(async () =>
            {
                await _authSession.Logout();
            });
        }
    }
}
