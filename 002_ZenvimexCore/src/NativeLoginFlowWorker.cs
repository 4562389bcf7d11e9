/*
 * Loops over login attempts. Each pass opens the login screen, waits for its completion source,
 * signs in with the entered credentials and closes the screen. A refused attempt shows an error
 * prompt before the next pass. The receipt carries the last attempt's error code and message along
 * with every sub-receipt. An unavailable screen, an unsuccessful entry receipt or cancellation
 * ends the loop.
 */
using System;
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Signs in with the username and password typed on the "login" screen. A refused sign-in
    /// shows the server's error and opens the screen again with the username filled in, until the
    /// user signs in or leaves the screen (back, close, or a provider change that ends it).
    /// </summary>
    public class NativeLoginFlowWorker : BaseFlowWorker, INativeLoginFlowWorker
    {
        public const string LOGIN_FLOW_NAME = "LOGINFLOW";
        public const string LOGIN_TARGET = "login";

        private readonly IPhxNavigationService _navigationService;
        private readonly IFlowFactory _flowFactory;
        private readonly IZenvimexAuthenticationSession _authSession;
        private readonly IZenvimexLoginSettings _loginSettings;

        public NativeLoginFlowWorker(IPhxNavigationService navigationService,
                                     IFlowFactory flowFactory,
                                     IZenvimexAuthenticationSession authSession,
                                     IZenvimexLoginSettings loginSettings)
        {
            _navigationService = navigationService;
            _flowFactory = flowFactory;
            _authSession = authSession;
            _loginSettings = loginSettings;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(LOGIN_FLOW_NAME, false);
            // The last username typed on this device is offered again.
            var username = ParameterOrDefault("username", _loginSettings.EnteredUsername ?? string.Empty);

            // Cancellation is checked only at the start of each pass.
            while (!CancellationToken.IsCancellationRequested)
            {
                // The username is escaped into the path, e.g. "a b" becomes
                // "login?username=a%20b".
                var path = string.IsNullOrEmpty(username)
                    ? LOGIN_TARGET
                    : LOGIN_TARGET + "?username=" + Uri.EscapeDataString(username);

                var viewModel = await _navigationService.NavigateToAsync(path, NavigationContext);
                var loginViewModel = viewModel as LoginViewModel;
                if (loginViewModel == null)
                {
                    // Stops without closing anything, since the opened view is not a login screen.
                    receipt.ErrorCode = "LoginScreenUnavailable";
                    break;
                }

                // Success means both fields were submitted; anything else left the screen.
                var entryReceipt = await loginViewModel.FlowCompletionSource.Task;
                if (entryReceipt == null || !entryReceipt.Success)
                {
                    if (entryReceipt != null)
                    {
                        receipt.AppendReceipt(entryReceipt);
                    }
                    await _navigationService.NavigateCloseAsync(viewModel, false, false, NavigationContext);
                    break;
                }

                // Kept so the next pass reopens the screen with what was just typed, even if the
                // sign-in fails.
                username = loginViewModel.Username;
                loginViewModel.IsAuthenticating = true;
                IFlowReceipt loginReceipt;
                try
                {
                    loginReceipt = await _authSession.Login(loginViewModel.Username, loginViewModel.Password);
                }
                finally
                {
                    // Reset in finally so the screen leaves its busy state even when Login throws.
                    loginViewModel.IsAuthenticating = false;
                }

                receipt.AppendReceipt(loginReceipt);
                // Overwritten on every attempt, so after a success these hold the successful
                // receipt's values.
                receipt.ErrorCode = loginReceipt.ErrorCode;
                receipt.ErrorMessage = loginReceipt.ErrorMessage;

                // The screen is closed before any error prompt, and a fresh one is opened on the
                // next pass.
                await _navigationService.NavigateCloseAsync(viewModel, false, false, NavigationContext);

                if (loginReceipt.Success)
                {
                    receipt.Success = true;
                    break;
                }

                await ShowLoginErrorAsync(loginReceipt);
            }

            return receipt;
        }

        private async Task ShowLoginErrorAsync(IFlowReceipt loginReceipt)
        {
            // Falls back to the UKNOWN category's reporting code when the login receipt has none;
            // a missing message becomes that code as text.
            var errorCode = !string.IsNullOrEmpty(loginReceipt.ErrorCode)
                ? loginReceipt.ErrorCode
                : ErrorCategoryConstants.UKNOWN.ToReportingErrorCode();

            var prompt = await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>()
                                           .ToErrorPromptAsync(errorCode, loginReceipt.ErrorMessage ?? new PhxFormattedText(errorCode));
            // Offers a single OK option; the loop continues once the prompt has run.
            prompt.WithOptionList(PromptOption.OkList());
            prompt.WithNavigationContext(NavigationContext);
            await prompt.ExecuteAsync();
        }
    }
}
