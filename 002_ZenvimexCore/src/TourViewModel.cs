/*
 * Backs the guided tour screen that TourFlowWorker navigates to. Its texts are fixed literals set
 * in the constructor. The login button is shown only when the session was not authenticated at
 * construction time. The skip command completes FlowCompletionSource, which releases the worker
 * waiting on it; the login command runs the authentication flow and does not complete the tour.
 */
using Zenvimex.API.Authentication;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
    public class TourViewModel : PhxFlowViewModel
    {
        // property fields
        private IFormattedText _message;
        private IFormattedText _skipButtonTitle;
        private MvxCommand _skipCommand;
        private IFormattedText _loginButtonTitle;
        private MvxCommand _loginCommand;
        private bool _showLoginButton;

        // services
        private readonly IFlowFactory _flowFactory;

        // title model
        public IFormattedText Message
        {
            get { return this._message; }
            set
            {
                this._message = value;
                this.RaisePropertyChanged(() => this.Message);
            }
        }

        // skip button
        public IFormattedText SkipButtonTitle
        {
            get { return this._skipButtonTitle; }
            set
            {
                this._skipButtonTitle = value;
                this.RaisePropertyChanged(() => this.SkipButtonTitle);
            }
        }

        /// <summary>
        /// Created once and cached. The lambda starts SkipCommandExecute without awaiting it.
        /// </summary>
        public MvxCommand SkipCommand => _skipCommand ??
                                         (_skipCommand = new MvxCommand(async () => { SkipCommandExecute(); }));

        // button title
        public IFormattedText LoginButtonTitle
        {
            get { return this._loginButtonTitle; }
            set
            {
                this._loginButtonTitle = value;
                this.RaisePropertyChanged(() => this.LoginButtonTitle);
            }
        }

        public MvxCommand LoginCommand => _loginCommand ??
                                          (_loginCommand = new MvxCommand(async () => { LoginCommandExecute(); }));

        /// <summary>
        /// Nothing in this class updates it after the constructor reads the session.
        /// </summary>
        public bool ShowLoginButton
        {
            get { return this._showLoginButton; }
            set
            {
                this._showLoginButton = value;
                this.RaisePropertyChanged(() => this.ShowLoginButton);
            }
        }

        public TourViewModel(IFlowFactory flowFactory, IZenvimexAuthenticationSession authSession)
        {
            _flowFactory = flowFactory;

            Message = new PhxFormattedText("Guided Tour");
            SkipButtonTitle = new PhxFormattedText("Ok got it");
            LoginButtonTitle = new PhxFormattedText("Login");
            ShowLoginButton = !authSession.IsAuthenticated;
        }

        /// <summary>
        /// Matches the TOURFLOW name used in the worker's receipt.
        /// </summary>
        public override string FlowName()
        {
            return "TOURFLOW";
        }

        private async Task SkipCommandExecute()
        {
            // Completes with a null result, which TourFlowWorker ignores because it only awaits
            // the task. TrySetResult means further taps have no effect.
            FlowCompletionSource.TrySetResult(null);
        }

        private async Task LoginCommandExecute()
        {
            await _flowFactory.ResolveFlowWorker<IAuthFlowWorker>().ExecuteAsync();
        }
    }
}
