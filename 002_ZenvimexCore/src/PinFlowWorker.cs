/*
 * Opens the PIN screen and narrows the requested operation and context to the ones the screen
 * handles. It then hands the screen to a fresh PinTransitionFlowWorker, whose receipt decides the
 * result. The screen is always closed afterwards, except when the opened view is not a
 * PinViewModel, where the flow simply fails. The defaults are verify in the navigation context.
 */
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Opens the "pin" screen and runs the PIN state machine on it (entry, confirm, message,
    /// lockout) for the requested operation, then closes it. The receipt succeeds when the PIN
    /// was set, changed or verified.
    /// </summary>
    public class PinFlowWorker : BaseFlowWorker, IPinFlowWorker
    {
        public const string PIN_FLOW_NAME = "PINFLOW";
        public const string PIN_TARGET = "pin";

        private readonly IPhxNavigationService _navigationService;
        private readonly IZenvimexAuthenticationSession _authSession;
        private readonly IZenvimexAPIService _apiService;

        private PinFlowOperation _operation = PinFlowOperation.VERIFY;
        private PinFlowContext _context = PinFlowContext.NAVIGATION;

        public PinFlowWorker(IPhxNavigationService navigationService, IZenvimexAuthenticationSession authSession, IZenvimexAPIService apiService)
        {
            _navigationService = navigationService;
            _authSession = authSession;
            _apiService = apiService;
        }

        public IPinFlowWorker WithOperation(PinFlowOperation operation)
        {
            _operation = operation;
            return this;
        }

        public IPinFlowWorker WithContext(PinFlowContext context)
        {
            _context = context;
            return this;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(PIN_FLOW_NAME, false);

            // Always opens the fixed "pin" target; no Target override is read here.
            var viewModel = await _navigationService.NavigateToAsync(PIN_TARGET, NavigationContext);
            var pinViewModel = viewModel as PinViewModel;
            if (pinViewModel == null)
            {
                return receipt;
            }

            // Built anew for each run from the mapped operation and context; RunStateTransition
            // works on the already opened view model.
            var transitionReceipt = await new PinTransitionFlowWorker(_authSession, _apiService,
                                                                      operation: ScreenOperation(_operation),
                                                                      context: ScreenContext(_context))
                .RunStateTransition(pinViewModel);

            receipt.AppendReceipt(transitionReceipt);
            // A null transition receipt counts as failure.
            receipt.Success = transitionReceipt != null && transitionReceipt.Success;

            // Closed whether or not the PIN step succeeded.
            await _navigationService.NavigateCloseAsync(viewModel, false, false, NavigationContext);
            return receipt;
        }

        /// <summary>
        /// The PIN screen knows three operations; the callers' reasons map onto them.
        /// </summary>
        private static PinFlowOperation ScreenOperation(PinFlowOperation operation)
        {
            // Both spellings of set map to SET, and ParentalChange becomes CHANGE; VERIFY and any
            // other value fall through to VERIFY.
            switch (operation)
            {
                case PinFlowOperation.SET:
                case PinFlowOperation.Set:
                    return PinFlowOperation.SET;
                case PinFlowOperation.CHANGE:
                case PinFlowOperation.ParentalChange:
                    return PinFlowOperation.CHANGE;
                default:
                    return PinFlowOperation.VERIFY;
            }
        }

        /// <summary>
        /// Settings screens are guarded with the "access" wording, playback with the "watch" one.
        /// </summary>
        private static PinFlowContext ScreenContext(PinFlowContext context)
        {
            // For example, Parental and ParentalControls become ACCESS, while NAVIGATION and any
            // unlisted value become NAVIGATION.
            switch (context)
            {
                case PinFlowContext.ACCESS:
                case PinFlowContext.Parental:
                case PinFlowContext.ParentalControls:
                    return PinFlowContext.ACCESS;
                default:
                    return PinFlowContext.NAVIGATION;
            }
        }
    }
}
