using System;
using Zenvimex.API.Authentication;
using Phoenix.Core;
using System.Threading.Tasks;

/*
    Requires a Target to be supplied to set this property.
    When the current session is not authenticated, or the device is offline, the target is navigated to directly.
    Otherwise the user is prompted to enter a PIN prior to carrying on.
 */

namespace Zenvimex.Core
{
    /// <summary>
    /// Navigates to the target directly when signed out or offline, otherwise only after a PIN
    /// check; WithTarget must be called before ExecuteAsync.
    /// </summary>
    public class PinProtectedFlowWorker : BaseFlowWorker, IPinProtectedFlowWorker
    {
        private readonly IPhxNavigationService _navigationService;
        private readonly IFlowFactory _flowFactory;
        private string _target;
        private readonly IPhxNavigationSelector _navigationSelector;
        private readonly IPlatformProperties _pp;
        private readonly IZenvimexAuthenticationSession _authSession;
        public PinProtectedFlowWorker(
            IPhxNavigationService navigationService,
            IFlowFactory flowFactory,
            IPhxNavigationSelector navigationSelector,
            IPlatformProperties pp,
            IZenvimexAuthenticationSession authSession)
        {
            _navigationService = navigationService;
            _flowFactory = flowFactory;
            _navigationSelector = navigationSelector;
            _pp = pp;
            _authSession = authSession;
        }
        public IPinProtectedFlowWorker WithTarget(string target)
        {
            _target = target;
            return this;
        }
        /// <summary>
        /// The receipt starts as failed and is marked successful once the direct path has
        /// navigated.
        /// </summary>
        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt("PINPROTECTEDFLOW", false);
            // Both conditions are needed for the PIN prompt; being offline alone skips it even for
            // a signed-in session.
            if (_authSession.IsAuthenticated && _pp.ConnectionType != ConnectionType.Offline)
            {
                var pinReceipt = await _flowFactory.ResolveFlowWorker<IPinFlowWorker>()
                    .WithOperation(PinFlowOperation.ValidateEnteredPin)
                    .WithContext(PinFlowContext.PlayBack)
                    .WithNavigationContext(NavigationContext)
                    .ExecuteAsync();
                receipt.AppendReceipt(pinReceipt);
                // The outcome of the PIN flow decides this receipt's result, and navigation
                // happens only when the PIN was accepted.
                receipt.Success = pinReceipt.Success;

                if (pinReceipt.Success)
                {
                    await _navigationService.NavigateToAsync(_navigationSelector.SelectNavigationPath(this, _target), NavigationContext);
                }
            }
            else
            {
                await _navigationService.NavigateToAsync(_navigationSelector.SelectNavigationPath(this, _target), NavigationContext);
                receipt.Success = true;
            }
            return await Task.FromResult(receipt);
        }
    }
}
