/*
 * Runs the app's first-run setup and reports how it ended through broadcasts with a fixed action.
 * ExecuteAsync starts the app lifecycle, fetches the setup bundle, reloads settings, configures
 * analytics and restores or renews the session. It then repeats the auth flow until the user is
 * authenticated and keeps the terms-and-conditions dialog up until they are accepted. Failing to
 * get a live setup bundle, or any exception, runs the offline flow and restarts ExecuteAsync from
 * the top. The run ends in CloseWithResult, which broadcasts an outcome, stops WarmupService and
 * kills the process. A CloseMessage from the messenger ends the run the same way, with a
 * lost-connectivity result.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Plugins.Messenger;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using Zenvimex.Play.Core;
using Phoenix.Core;
using Phoenix.Core.Authentication;

namespace Zenvimex.Play.Droid
{
    public class GuidedSetupFlowWorker : BaseFlowWorker, IAppSetupFlowWorker
    {
        /// <summary>
        /// Extra key and action shared by every broadcast. The other constants are the string
        /// values sent under that key.
        /// </summary>
        private const string SWMEDIA_GUIDED_SETUP = "GuidedSetup";
        private const string SWMEDIA_GUIDED_SETUP_ACTION = "com.google.android.tvsetup.action.PARTNER_CUSTOMIZATION";
        private const string SWMEDIA_LAUNCHER_LOGIN_START = "SWMEDIA_LAUNCHER_LOGIN_START";
        private const string SWMEDIA_LAUNCHER_SCAN_DONE = "SWMEDIA_LAUNCHER_SCAN_DONE";
        private const string SWMEDIA_LAUNCHER_LOST_CONNECTIVITY = "SWMEDIA_LAUNCHER_LOST_CONNECTIVITY";
        private const string SWMEDIA_LAUNCHER_GENERIC_ERROR = "SWMEDIA_LAUNCHER_GENERIC_ERROR";

        private readonly IZenvimexAPIService _zenvimexAPI;
        private readonly IZenvimexAuthenticationSession _authenticationSession;
        private readonly IFlowFactory _flowFactory;
        private readonly IApplicationSettings _applicationSettings;
        private readonly IZenvimexLoginSettings _loginSettings;
        private readonly INavigationService _navigationService;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Holding the subscription token in a field keeps the CloseMessage subscription alive for
        /// as long as this worker lives.
        /// </summary>
        private MvxSubscriptionToken _closeMessageToken;

        public GuidedSetupFlowWorker(IZenvimexAPIService zenvimexAPI,
                        IZenvimexAuthenticationSession authenticationSession,
                        IApplicationSettings applicationSettings,
                        IZenvimexLoginSettings loginSettings,
                        IFlowFactory flowFactory,
                        IApplicationProperties applicationProperties,
                        IPlatformProperties platformProperties,
                        INavigationService navigationService,
                        IMvxMessenger messenger)
        {
            _zenvimexAPI = zenvimexAPI;
            _authenticationSession = authenticationSession;
            _flowFactory = flowFactory;
            _applicationSettings = applicationSettings;
            _loginSettings = loginSettings;
            _navigationService = navigationService;
            _messenger = messenger;
            _closeMessageToken = _messenger.Subscribe<CloseMessage>(ModalCloseMessageHandler);
        }

        private void ModalCloseMessageHandler(CloseMessage message)
        {
            // Any CloseMessage, whatever its content, ends setup with the lost-connectivity result
            // and kills the process.
            CloseWithResult(GuidedSetupResult.CONNECTION);
        }

        public async override Task<IFlowReceipt> ExecuteAsync()
        {
            // Signals that login has started, before any network work begins.
            TriggerNativeBroadcastIntent(SWMEDIA_LAUNCHER_LOGIN_START);

            var lifecycleManager = Mvx.Resolve<IApplicationLifecycleManager>();
            await lifecycleManager.OnStartAsync();
            var setupReceipt = new Phoenix.Core.FlowReceipt("APPSETUPFLOW", true);

            try
            {
                await _zenvimexAPI.FetchCacheVersionAsync();

                // Force refetch the setup bundle, so that if there were any issues
                // with low-priority cache, we get a nice, clean setup bundle to use.
                var setupBundle = await _zenvimexAPI.FetchSetupBundleAsync();
                if (setupBundle == null || setupBundle.UsingFallback) //no setupbundle - couldn't connect and no cache, lets get outta here
                {
                    // The offline flow runs without auto recovery and is awaited, then setup
                    // starts over by recursion. Each retry sends the login-start broadcast again
                    // and repeats the lifecycle start.
                    await _flowFactory.ResolveFlowWorker<IOfflineFlowWorker>().WithAutoRecover(false).ExecuteAsync();

                    return await ExecuteAsync();
                }

                // Settings are reloaded only after a live bundle has been fetched.
                await _loginSettings.ReloadAsync();
                await _applicationSettings.ReloadAsync();

                // Reinit analytics with setup bundle data
                IAnalyticsService analyticsService = Mvx.Resolve<IAnalyticsService>();

                // Assumes the bundle implements IZenvimexSetupBundle. The XML analytics config
                // takes priority, and JSON is used only when XML is null.
                if ((setupBundle as IZenvimexSetupBundle).AnalyticsConfig != null)
                {
                    analyticsService.SetupWithXMLConfig((setupBundle as IZenvimexSetupBundle).AnalyticsConfig);
                }
                else
                {
                    analyticsService.SetupWithJSONConfig((setupBundle as IZenvimexSetupBundle).AnalyticsConfigJSON);
                }

                // Restore the current logged in/out authentication session if there is one
                _authenticationSession.Restore();

                // If this is a resume (we have previously logged in at least once)
                if (_loginSettings.WasLoggedIn)
                {
                    // The renewal result overwrites the receipt's error fields but not Success. If
                    // renewal leaves the session unauthenticated, the loop below falls back to a
                    // full login.
                    var resumeResult = await _authenticationSession.LoginRenew(true, true);
                    // Add resume steps to the setup receipt
                    setupReceipt.AppendReceipt(resumeResult);
                    setupReceipt.ErrorCode = resumeResult.ErrorCode;
                    setupReceipt.ErrorMessage = resumeResult.ErrorMessage;
                }

                // Login process for cold-start
                while (!_authenticationSession.IsAuthenticated)
                {
                    // The loop has no retry limit. Each failed auth flow appends its receipt, and
                    // the provider is selected again before the next attempt, so setup continues
                    // only once authentication succeeds.
                    _authenticationSession.SelectProvider(AuthenticationProviderID.FXT);
                    var loginResult = await _flowFactory.ResolveFlowWorker<IAuthFlowWorker>().ExecuteAsync();
                    setupReceipt.AppendReceipt(loginResult);
                    setupReceipt.ErrorCode = loginResult.ErrorCode;
                    setupReceipt.ErrorMessage = loginResult.ErrorMessage;
                    setupReceipt.Success = loginResult.Success;
                }

                if (_authenticationSession.IsAuthenticated)
                {
                    // Display Terms and Conditions
                    IPhxViewModel phxVM = await _navigationService.NavigateToAsync("dialog_terms_conditions");
                    // Both blocking-prompt strings are registered and refreshed once, before the
                    // loop reads them with GetCopy.
                    var copySetter = Mvx.Resolve<IAppCopySetter>();

                    copySetter.RegisterCopy(ZenvimexAppCopy.TC_BLOCK_TITLE, new object[] { });
                    copySetter.RegisterCopy(ZenvimexAppCopy.TC_BLOCK_MESSAGE, new object[] { });
                    await copySetter.RefreshCopyAsync();

                    var promptTC = true;
                    while (promptTC)
                    {
                        var viewmodel = phxVM as DialogTermsConditionsViewModel;
                        // Each pass waits for the user's answer, and Reset is called after every
                        // answer before the next wait. A declined answer shows an OK-only prompt
                        // and returns to the same dialog, so setup cannot proceed until the terms
                        // are accepted.
                        if ((await viewmodel.TermsConditionsCompletionSource.Task).Success)
                        {
                            promptTC = false;
                        }
                        else
                        {
                            var promptWorker = _flowFactory.ResolveFlowWorker<IPromptFlowWorker>().WithOptionList(PromptOption.OkList()).WithTitle(copySetter.GetCopy(ZenvimexAppCopy.TC_BLOCK_TITLE, new object[] { })).WithMessage(copySetter.GetCopy(ZenvimexAppCopy.TC_BLOCK_MESSAGE, new object[] { })) as IPromptFlowWorker;
                            await ((IFlowWorker)promptWorker).ExecuteAsync();
                        }

                        ((DialogTermsConditionsViewModel)viewmodel).Reset();
                    }

                    // The dialog is closed only after acceptance, and is followed by a 250 ms
                    // pause before the result is sent.
                    await _navigationService.NavigateCloseAsync(phxVM, false);

                    await Task.Delay(250);
                }

                setupReceipt.Success = false;

                if (_authenticationSession.IsAuthenticated)
                {
                    CloseWithResult(GuidedSetupResult.SUCCESS);
                }
                else
                {
                    CloseWithResult(GuidedSetupResult.ERROR);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above, including one from the auth or dialog flows,
                // runs the offline flow and a full restart, as a missing bundle does.
                await _flowFactory.ResolveFlowWorker<IOfflineFlowWorker>().WithAutoRecover(false).ExecuteAsync();
                return await ExecuteAsync();
            }

            return await Task.FromResult(setupReceipt);
        }

        void TriggerNativeBroadcastIntent(string extra)
        {
            // Every broadcast uses the same action and key and differs only in the string value.
            var intent = new Intent(SWMEDIA_GUIDED_SETUP_ACTION);
            intent.PutExtra(SWMEDIA_GUIDED_SETUP, extra);
            Application.Context.SendBroadcast(intent);
        }

        void CloseWithResult(GuidedSetupResult result)
        {
            // SUCCESS maps to the scan-done value and CONNECTION to lost connectivity. ERROR and
            // any other value map to the generic error.
            switch (result)
            {
                case GuidedSetupResult.SUCCESS:
                    TriggerNativeBroadcastIntent(SWMEDIA_LAUNCHER_SCAN_DONE);
                    break;
                case GuidedSetupResult.CONNECTION:
                    TriggerNativeBroadcastIntent(SWMEDIA_LAUNCHER_LOST_CONNECTIVITY);
                    break;
                case GuidedSetupResult.ERROR:
                default:
                    TriggerNativeBroadcastIntent(SWMEDIA_LAUNCHER_GENERIC_ERROR);
                    break;
            }

            // The broadcast goes out first. Then the warm-up service is stopped, the top
            // activity's affinity is finished and the app process is killed.
            Application.Context.StopService(new Intent(Application.Context, typeof(WarmupService)));
            Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity.FinishAffinity();
            Process.KillProcess(Process.MyPid());
        }
    }
}
