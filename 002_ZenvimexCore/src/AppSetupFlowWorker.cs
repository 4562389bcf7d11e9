/*
 * Runs the app's startup sequence: it loads a setup bundle from the API, configures analytics,
 * deep links and push notifications from it, checks device support and forced upgrades, restores
 * and renews the login, and reports the outcome in a flow receipt. Whenever the bundle is missing
 * or a fallback, the device is offline when it must be online, or any step throws, it runs the
 * offline flow and then restarts the whole sequence by calling itself. The _initialised and
 * _started flags let those restarts skip lifecycle steps that already ran. Subclasses adjust
 * behaviour through the virtual hooks, which are called at fixed points in the sequence.
 */
using Zenvimex.API;
using Zenvimex.API.Authentication;
using System;
using System.Collections.Generic;
using MvvmCross.Platform;
using MvvmCross.Core.Views;
using Phoenix.Core;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace Zenvimex.Core
{
    public class AppSetupFlowWorker : BaseFlowWorker, IAppSetupFlowWorker
    {
        protected IZenvimexAPIService _zenvimexAPI;
        protected IZenvimexAuthenticationSession _authenticationSession;
        protected IApplicationSettings _applicationSettings;
        protected IZenvimexLoginSettings _loginSettings;
        protected IApplicationProperties _applicationProperties;
        protected IPlatformProperties _platformProperties;
        protected IConfigSettings _configSettings;
        protected IFlowFactory _flowFactory;
        /// <summary>
        /// Set once OnStartAsync has completed, so a restart after going offline does not raise the
        /// start event again.
        /// </summary>
        private bool _started;
        /// <summary>
        /// Set once OnInitialiseAsync has completed; it is checked before the bundle fetch, so it
        /// survives every restart.
        /// </summary>
        private bool _initialised;

        public AppSetupFlowWorker(IZenvimexAPIService zenvimexAPI,
                                  IZenvimexAuthenticationSession authenticationSession,
                                  IApplicationSettings applicationSettings,
                                  IZenvimexLoginSettings loginSettings,
                                  IFlowFactory flowFactory,
                                  IApplicationProperties applicationProperties,
                                  IPlatformProperties platformProperties,
                                  IConfigSettings configSettings)
        {
            this._zenvimexAPI = zenvimexAPI;
            this._authenticationSession = authenticationSession;
            this._applicationSettings = applicationSettings;
            this._loginSettings = loginSettings;
            this._flowFactory = flowFactory;
            this._platformProperties = platformProperties;
            this._applicationProperties = applicationProperties;
            this._configSettings = configSettings;
        }

        /// <summary>
        /// Passed to each offline flow started during setup; the default of false leaves recovery
        /// to that flow's non-auto behaviour.
        /// </summary>
        protected virtual bool ShouldAutoRecoverFromOfflineDuringSetup()
        {
            return false;
        }

        public async override Task<IFlowReceipt> ExecuteAsync()
        {
            var lifecycleManager = Mvx.Resolve<IApplicationLifecycleManager>();

            if (!_initialised)
            {
                await lifecycleManager.OnInitialiseAsync();
                _initialised = true;
            }

            // The receipt starts as successful and is set to failed only by the unsupported-device
            // and forced-upgrade branches below.
            FlowReceipt setupReceipt = new FlowReceipt("APPSETUPFLOW", true);
            try
            {

                var setupBundle = (IZenvimexSetupBundle)(await _zenvimexAPI.FetchSetupBundleAsync());

                if (setupBundle == null || setupBundle.UsingFallback)
                {
                    var offline = _flowFactory.ResolveFlowWorker<IOfflineFlowWorker>();
                    offline = offline.WithAutoRecover(ShouldAutoRecoverFromOfflineDuringSetup());
                    await offline.ExecuteAsync();
                    // The retry happens inside the try block, so an exception thrown by the nested
                    // run is also caught and leads to another offline flow and retry.
                    return await ExecuteAsync();
                }

                if (!_started)
                {
                    await lifecycleManager.OnStartAsync();
                    _started = true;
                }

                // Login settings are reloaded before WasLoggedIn is read further down.
                await _loginSettings.ReloadAsync(); //Make sure the login settings are up to date

                var analyticsService = Mvx.Resolve<IAnalyticsService>();

                // The XML config wins when present; otherwise the JSON config is used, even if it
                // is null.
                if (setupBundle.AnalyticsConfig != null)
                {
                    analyticsService.SetupWithXMLConfig(setupBundle.AnalyticsConfig);
                }
                else
                {
                    analyticsService.SetupWithJSONConfig(setupBundle.AnalyticsConfigJSON);
                }

                // Deep-link setup is optional and is skipped when no converter is registered.
                if (Mvx.CanResolve<IDeepLinkConverter>())
                {
                    var deepLinkConverter = Mvx.Resolve<IDeepLinkConverter>();

                    if (setupBundle.DeeplinkingConfig != null)
                    {
                        deepLinkConverter.SetupWithXMLConfig(setupBundle.DeeplinkingConfig);
                    }
                    else
                    {
                        deepLinkConverter.SetupWithJSONConfig(setupBundle.DeeplinkingConfigJSON);
                    }
                }

                if (!setupBundle.IsDeviceSupported)
                {
                    // The app is replaced by a terminal screen, and AllowRetry false tells the
                    // caller not to run setup again.
                    AppKill(typeof(DeviceUnsupportedViewModel), null);
                    setupReceipt.Success = false;
                    setupReceipt.AllowRetry = false;
                    return setupReceipt;
                }

                // Passes the upgrade URL and version identifier to the force-update screen as
                // string parameters.
                if (setupBundle.Version.IsUpgradeRequired)
                {
                    var paramBundle = new Dictionary<string, string>();
                    paramBundle["upgradeUrl"] = setupBundle.Version.UpgradeUrl;
                    paramBundle["upgradeVersion"] = setupBundle.Version.CurrentVersionIdentifier;
                    AppKill(typeof(ForceUpdateViewModel), new MvxBundle(paramBundle));
                    setupReceipt.Success = false;
                    setupReceipt.AllowRetry = false;
                    return setupReceipt;
                }

                // Subclass hook that runs after the bundle has passed the device and version
                // checks and before config settings reload.
                await PostSetupBundleProcess();

                await this._configSettings.ReloadAsync(); //Make sure the config settings are up to date

                //Track the Startup event
                this.AnalyticsEventBuilderWithId("Startup").Publish();

                this._authenticationSession.Restore();

                // Only a previously logged-in user is renewed; the renewal's error code and
                // message are copied onto the setup receipt.
                if (this._loginSettings.WasLoggedIn)
                {
                    var loginReceipt = await this._authenticationSession.LoginRenew(true, true);
                    setupReceipt.AppendReceipt(loginReceipt);
                    setupReceipt.ErrorCode = loginReceipt.ErrorCode;
                    setupReceipt.ErrorMessage = loginReceipt.ErrorMessage;
                }

                await this._applicationSettings.ReloadAsync();

                //API Calls Here
                await PerformStartupConfig();

                // The connection check comes after the startup config call; with the default
                // MustBeOnlineToCompleteAppStart of true, having no connection sends setup back
                // through the offline flow.
                if (MustBeOnlineToCompleteAppStart() && Mvx.Resolve<IPlatformProperties>().ConnectionType == ConnectionType.None)
                {
                    var offline = _flowFactory.ResolveFlowWorker<IOfflineFlowWorker>();
                    offline = offline.WithAutoRecover(ShouldAutoRecoverFromOfflineDuringSetup());
                    await offline.ExecuteAsync();
                    return await ExecuteAsync();
                }

                // When the gated_login behaviour is on and no user is authenticated, the gated
                // flow receives any login error. The error is then cleared so the returned receipt
                // does not carry it, and setup waits one second before continuing.
                if (Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("gated_login", null) && !_authenticationSession.IsAuthenticated)
                {
                    var flowWorker = _flowFactory.ResolveFlowWorker<IGatedFlowWorker>().WithErrorCode(setupReceipt.ErrorCode).WithErrorMessage(setupReceipt.ErrorMessage);
                    await flowWorker.ExecuteAsync();
                    setupReceipt.ErrorCode = null;
                    setupReceipt.ErrorMessage = null;
                    await Task.Delay(1000);
                }

                if (Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("push_notifications", null))
                {
                    if (Mvx.CanResolve<IPhxPushNotificationService>())
                    {
                        var pushNotificationService = Mvx.Resolve<IPhxPushNotificationService>();
                        // The service's Enabled flag always follows the bundle, but the service is
                        // only initialised when push is enabled.
                        pushNotificationService.Enabled = setupBundle.PushNotificationEnabled;

                        if (setupBundle.PushNotificationEnabled)
                        {
                            var parameters = new Dictionary<string, string>() { { "notificationHubConnectionString", setupBundle.PushNotificationUri}, {"notificationHubPath", setupBundle.PushNotificationName },
                                                                                { "defaultNotificationChannelId", "DefaultId"}, { "defaultNotificationChannelName", "DefaultChannel" } };
                            await pushNotificationService.Initialize(parameters);
                        }
                    }
                }

                //Post API Calls here
                await PostAppSetupProcess();

            }
            catch(Exception)
            {
                var offline = _flowFactory.ResolveFlowWorker<IOfflineFlowWorker>();
                offline = offline.WithAutoRecover(ShouldAutoRecoverFromOfflineDuringSetup());
                await offline.ExecuteAsync();
                return await ExecuteAsync();
            }

            // OnSetupAsync is reached only by a run that completes without early return or
            // exception, so the kill branches never trigger it.
            if (setupReceipt.Success)
            {
                await lifecycleManager.OnSetupAsync();
            }

            return await Task.FromResult(setupReceipt);
        }

        protected virtual bool MustBeOnlineToCompleteAppStart()
        {
            return true;
        }

        protected virtual async Task PerformStartupConfig()
        {
            try
            {
                var api = Mvx.Resolve<IAppHeadendService>();

                // A missing config or message is ignored; otherwise the message decides for itself
                // whether to show.
                var configResponse = await api.CreateConfigRequest().GetAsync().ToZenvimexConfig();

                if (configResponse != null && configResponse.Message != null)
                {
                    await configResponse.Message.PresentIfRequired();
                }
            }
            catch (Exception)
            {
                //Do not display this error, do not break app setup on this error.
            }
        }

        protected virtual void AppKill(Type vm, IMvxBundle parameterBundle = null)
        {
            // The presentation bundle tells the view layer to present the request as an app-kill
            // screen; parameterBundle may be null when the screen needs no data.
            var presentBundle = new MvxBundle(new Dictionary<string, string>{ { "PresentationType", PhxNavigationPresentationType.AppKill.ToString() } });
            var request = new MvxViewModelRequest(vm, parameterBundle, presentBundle);
            Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(request);
        }

        protected virtual async Task PostSetupBundleProcess()
        {
            await Task.FromResult<bool>(false);
        }

        protected virtual async Task PostAppSetupProcess()
        {
            await Task.FromResult<bool>(false);
        }
    }
}
