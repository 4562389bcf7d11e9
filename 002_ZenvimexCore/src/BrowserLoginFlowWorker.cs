/*
 * Finds the partner sign-in page address from the setup bundle and opens it in the in-app browser
 * screen. It waits for that screen's view model to finish, then closes the screen. It signs the
 * authentication session in with the user name and token the screen collected. The returned
 * receipt starts out failed and only becomes a success through that final login. When the page
 * itself fails, its receipt is appended so the caller can see why.
 */
using System.Net;
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Signs in through the partner's web sign-in page ("eltera_browser"). When the page calls
    /// back with a token, the session signs in with the partner user name and that token.
    /// </summary>
    public class BrowserLoginFlowWorker : BaseFlowWorker, IBrowserLoginFlowWorker
    {
        public const string WEB_LOGIN_FLOW_NAME = "WEBLOGINFLOW";
        public const string BROWSER_LOGIN_TARGET = "eltera_browser";

        private readonly IPhxNavigationService _navigationService;
        private readonly IZenvimexAPIService _apiService;
        private readonly IZenvimexAuthenticationSession _authSession;

        public BrowserLoginFlowWorker(IPhxNavigationService navigationService,
                                      IZenvimexAPIService apiService,
                                      IZenvimexAuthenticationSession authSession)
        {
            _navigationService = navigationService;
            _apiService = apiService;
            _authSession = authSession;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            // Success starts as false, so every early return below reports a failure without
            // setting it.
            var receipt = new FlowReceipt(WEB_LOGIN_FLOW_NAME, false);

            var setupBundle = await _apiService.FetchSetupBundleAsync() as IZenvimexSetupBundle;
            // The `as` cast gives null when the fetch returns nothing or a different bundle type,
            // and then the built-in constant address is used.
            var loginPage = setupBundle != null ? setupBundle.URLElteraLoginPage : ZenvimexSetupBundle.URL_ELTERA_LOGIN_PAGE;

            // The page address is encoded so that its own query characters stay inside the single
            // "url" parameter, for example "?a=1&b=2" becomes "%3Fa%3D1%26b%3D2".
            var viewModel = await _navigationService.NavigateToAsync(BROWSER_LOGIN_TARGET + "?url=" + WebUtility.UrlEncode(loginPage), NavigationContext);
            var browserViewModel = viewModel as ElteraLoginBrowserViewModel;
            if (browserViewModel == null)
            {
                receipt.ErrorCode = "LoginScreenUnavailable";
                return receipt;
            }

            // Waits until the browser view model completes its source. The screen is closed only
            // after that, so it stays open for as long as the user is signing in.
            var pageReceipt = await browserViewModel.FlowCompletionSource.Task;
            await _navigationService.NavigateCloseAsync(viewModel, false, false, NavigationContext);

            // A page that reports success but leaves the token empty still counts as a failure.
            if (pageReceipt == null || !pageReceipt.Success || string.IsNullOrEmpty(browserViewModel.Token))
            {
                if (pageReceipt != null)
                {
                    receipt.AppendReceipt(pageReceipt);
                }
                return receipt;
            }

            // Only this login decides the outcome. Its success and error fields are copied over
            // the failed defaults below.
            var loginReceipt = await _authSession.Login(browserViewModel.Username, browserViewModel.Token);
            receipt.AppendReceipt(loginReceipt);
            receipt.Success = loginReceipt.Success;
            receipt.ErrorCode = loginReceipt.ErrorCode;
            receipt.ErrorMessage = loginReceipt.ErrorMessage;
            return receipt;
        }
    }
}
