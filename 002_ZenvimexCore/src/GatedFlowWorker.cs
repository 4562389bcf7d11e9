using System;
using System.Linq;
using System.Threading.Tasks;
using Phoenix.Core;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// @class GatedFlowWorker
    /// </summary>
    public class GatedFlowWorker : BaseFlowWorker, IGatedFlowWorker
    {
        /// <summary>
        /// Initializes a new instance of GatedFlowWorker
        /// </summary>
        public GatedFlowWorker(IPhxNavigationService navigationService,
            IZenvimexAPIService apiService,
            IFlowFactory flowFactory,
            IContinueWatchingService continueWatchingService)
            : base()
        {
            _navigationService = navigationService;
            _zenvimexAPIService = apiService;
            _flowFactory = flowFactory;
            _continueWatchingService = continueWatchingService;
            _errorCode = null;
            _errorMessage = null;
        }

        protected readonly IPhxNavigationService _navigationService;
        protected readonly IZenvimexAPIService _zenvimexAPIService;
        protected readonly IFlowFactory _flowFactory;
        protected readonly IContinueWatchingService _continueWatchingService;
        const int PROCESS_SETUP_BUNDLE_DELAY_MS = 1200;
        string _errorCode;
        IFormattedText _errorMessage;
        bool _navigateToDeeplink;

        /// <summary>
        /// Withs the error code.
        /// </summary>
        /// <returns>The error code.</returns>
        /// <param name="errorCode">Error code.</param>
        public IGatedFlowWorker WithErrorCode(string errorCode)
        {
            _errorCode = errorCode;
            return this;
        }

        /// <summary>
        /// Withs the message parameters.
        /// </summary>
        /// <returns>The message parameters.</returns>
        /// <param name="errorMessage">Error message.</param>
        public IGatedFlowWorker WithErrorMessage(IFormattedText errorMessage)
        {
            _errorMessage = errorMessage;
            return this;
        }

        /// <summary>
        /// Withs the navigation to deep link.
        /// </summary>
        /// <returns>The navigation to deep link.</returns>
        /// <param name="navigate">If set to <c>true</c> navigate.</param>
        public IGatedFlowWorker WithNavigationToDeeplink(bool navigate)
        {
            _navigateToDeeplink = navigate;
            return this;
        }

        /// <summary>
        /// The setup bundle is read once and, if it is still the fallback, read again after a
        /// delay. If it is still the fallback after that, a fetch is forced.
        /// </summary>
        protected async Task PrefetchSetupBundle()
        {
            // make sure to serial async to blob fetch
            ISetupBundle setupBundle = await _zenvimexAPIService.GetSetupBundleAsync();
            // The comparison is with true because UsingFallback may be a nullable bool.
            if (setupBundle.UsingFallback == true)
            {
                // give some time for setupbundle to be processed.
                await Task.Delay(PROCESS_SETUP_BUNDLE_DELAY_MS);
                ISetupBundle processedSetupBundle = await _zenvimexAPIService.GetSetupBundleAsync();

                if (processedSetupBundle.UsingFallback == true)
                {
                    // if still using fallback this is a bad case, force a setup bundle request on top of the built-in download mechanism.
                    await _zenvimexAPIService.FetchSetupBundleAsync();
                }
            }
        }

        /// <summary>
        /// Executes the operation.
        /// </summary>
        public override async Task<IFlowReceipt> ExecuteAsync()
        {

            FlowReceipt receipt = new FlowReceipt("GATEDFLOW", false);

            // fetch setup bundle on background thread before we allow user to login
            // if we skip this fetching the fallback bundle be used causing incorrect URLs to be used!
            await PrefetchSetupBundle();

            // first navigate to marketing gate before allowing user to login
            IPhxViewModel vm = await _navigationService.NavigateToAsync("marketing", NavigationContext);

            // OK to show the error now because we have navigated to the gated flow!
            await ShowDeferredErrorAsync();

            // notified  when the returning from auth or when we exit without authenticating
            // only wait here if we want to handle the result of calling this gatedflow
            if (vm is PhxFlowViewModel)
            {
                await (vm as PhxFlowViewModel).FlowCompletionSource.Task;
            }

            // The continue-watching list is refreshed once sign-in has finished or been abandoned.
            await _continueWatchingService.RefreshAsync();

            // done with auth so close this marketing vm
            await _navigationService.NavigateCloseAsync(vm, false, false, NavigationContext);

            // Queued deep links are only followed after the gate has closed, and only when the
            // caller asked for it.
            if (_navigateToDeeplink)
            {
                var deeplinkService = Mvx.Resolve<IPhxDeeplinkService>();
                if (deeplinkService.HasDeeplinkQueued)
                {
                    await deeplinkService.TryToNavigateToDeepLink();
                }
            }
            // The receipt is created with success false and is never changed, so callers cannot
            // read the sign-in outcome from it.
            return await Task.FromResult(receipt);
        }

        /// <summary>
        /// Shows the deferred error async. 
        /// We have to defer the showing of this error until we are sure we have navigated to the marketing flow
        /// </summary>
        /// <returns>The deferred error async.</returns>
        protected virtual async Task ShowDeferredErrorAsync()
        {
            // Nothing is shown when no error code was supplied; the message on its own does not
            // trigger a prompt.
            if (!String.IsNullOrEmpty(_errorCode))
            {
                // The short delay lets the navigation settle before the prompt opens over it.
                await Task.Delay(250);
                // The bundle is fetched only to read the prompt timeout.
                IZenvimexSetupBundle setupBundle = (IZenvimexSetupBundle)await _zenvimexAPIService.FetchSetupBundleAsync();

                IPromptFlowWorker dialog = await _flowFactory.ResolveFlowWorker<IPromptFlowWorker>().ToErrorPromptAsync(_errorCode, _errorMessage);
                dialog.WithTimeout(setupBundle.GenericDialogPromptTimeout);
                dialog.WithNavigationContext(NavigationContext);

                await dialog.ExecuteAsync();

            }
        }

    }
}
