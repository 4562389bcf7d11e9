using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Signs the user in. With no provider selected it first asks for one, then runs the sign-in
    /// flow of the selected provider: the partner web sign-in for the set-top box provider, the
    /// username and password screen for the others. When the user switches provider from the
    /// sign-in screen, sign-in starts again with the new provider. The receipt succeeds once the
    /// session is authenticated and carries the last sign-in error otherwise.
    /// </summary>
    public class AuthFlowWorker : BaseFlowWorker, IAuthFlowWorker
    {
        public const string AUTH_FLOW_NAME = "AUTHFLOW";

        private readonly IFlowFactory _flowFactory;
        private readonly IZenvimexAuthenticationSession _authSession;
        private readonly IMvxMessenger _messenger;

        public AuthFlowWorker(IFlowFactory flowFactory, IZenvimexAuthenticationSession authSession, IMvxMessenger messenger)
        {
            _flowFactory = flowFactory;
            _authSession = authSession;
            _messenger = messenger;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt(AUTH_FLOW_NAME, false);

            if (_authSession.IsAuthenticated)
            {
                receipt.Success = true;
                return receipt;
            }

            while (!CancellationToken.IsCancellationRequested)
            {
                if (SelectedProvider() == null)
                {
                    var providerReceipt = await _flowFactory.ResolveFlowWorker<IProviderFlowWorker>()
                                                            .WithNavigationContext(NavigationContext)
                                                            .WithCreator(this)
                                                            .ExecuteAsync();
                    receipt.AppendReceipt(providerReceipt);

                    // Dismissing the provider choice ends sign-in.
                    if (!providerReceipt.Success || SelectedProvider() == null)
                    {
                        break;
                    }
                }

                var provider = SelectedProvider();
                IFlowWorker loginWorker;
                if (provider == AuthenticationProviderID.ELTERA_TBOX)
                {
                    loginWorker = _flowFactory.ResolveFlowWorker<IBrowserLoginFlowWorker>();
                }
                else
                {
                    loginWorker = _flowFactory.ResolveFlowWorker<INativeLoginFlowWorker>();
                }

                var loginReceipt = await loginWorker.WithNavigationContext(NavigationContext)
                                                    .WithCreator(this)
                                                    .WithCancellationToken(CancellationToken)
                                                    .ExecuteAsync();
                receipt.AppendReceipt(loginReceipt);
                receipt.ErrorCode = loginReceipt.ErrorCode;
                receipt.ErrorMessage = loginReceipt.ErrorMessage;

                if (loginReceipt.Success && _authSession.IsAuthenticated)
                {
                    receipt.Success = true;
                    break;
                }

                // Only a provider change made on the sign-in screen starts another round; a
                // cancelled or refused sign-in ends the flow.
                if (SelectedProvider() == provider)
                {
                    break;
                }
            }

            if (receipt.Success)
            {
                // Any other sign-in screen still open has nothing left to do.
                _messenger.Publish(new EndLoginMessage(this));
            }

            return receipt;
        }

        private AuthenticationProviderID? SelectedProvider()
        {
            var provider = _authSession.Provider as IZenvimexAuthenticationProvider;
            if (provider == null)
            {
                return null;
            }
            return provider.Identifier;
        }
    }
}
