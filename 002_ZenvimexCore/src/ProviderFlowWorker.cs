/*
 * Runs one step of a flow that ends in a provider choice. ExecuteAsync either returns early on the
 * session's current provider, or opens the selection screen and waits for that screen's completion
 * task. It then writes the choice back to the session and closes the screen. The receipt starts as
 * failed. It is marked successful only on the early path or after a provider was actually
 * selected.
 */
using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Lets the user pick the sign-in provider on the "provider" screen and selects it on the
    /// session. With a provider already selected and no forced override, it succeeds at once.
    /// </summary>
    public class ProviderFlowWorker : BaseFlowWorker, IProviderFlowWorker
    {
        public const string PROVIDER_FLOW_NAME = "PROVIDERFLOW";
        public const string PROVIDER_TARGET = "provider";

        private readonly IPhxNavigationService _navigationService;
        private readonly IZenvimexAuthenticationSession _authSession;
        /// <summary>
        /// Set through WithForceOverride and kept on the instance, so it also applies to every
        /// later ExecuteAsync call on the same worker.
        /// </summary>
        private bool _forceOverride;

        public ProviderFlowWorker(IPhxNavigationService navigationService, IZenvimexAuthenticationSession authSession)
        {
            _navigationService = navigationService;
            _authSession = authSession;
        }

        public IProviderFlowWorker WithForceOverride(bool forceOverride)
        {
            _forceOverride = forceOverride;
            return this;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(PROVIDER_FLOW_NAME, false);

            if (!_forceOverride && _authSession.Provider != null)
            {
                receipt.Success = true;
                return receipt;
            }

            var viewModel = await _navigationService.NavigateToAsync(PROVIDER_TARGET, NavigationContext);
            var providerViewModel = viewModel as ProviderViewModel;
            // A screen that is not a ProviderViewModel gives a failed receipt at once.
            if (providerViewModel == null)
            {
                return receipt;
            }

            // Waits until the screen reports completion; the user's choice is read only after
            // this.
            var choiceReceipt = await providerViewModel.FlowCompletionSource.Task;
            if (choiceReceipt != null)
            {
                receipt.AppendReceipt(choiceReceipt);
            }

            // The option index is the provider's identifier.
            var selection = providerViewModel.SelectedSelection;
            if (choiceReceipt != null && choiceReceipt.Success && selection != null && selection.Identifier != null)
            {
                // The option's Index is cast straight to the enum, so the option order on the
                // screen must match the AuthenticationProviderID values; e.g. Index 0 selects the
                // provider whose enum value is 0.
                _authSession.SelectProvider((AuthenticationProviderID)selection.Identifier.Index);
                receipt.Success = true;
            }

            // Reached whether or not a provider was chosen, so a cancelled choice still closes the
            // screen and returns a failed receipt that carries the choice receipt.
            await _navigationService.NavigateCloseAsync(viewModel, false, false, NavigationContext);
            return receipt;
        }
    }
}
