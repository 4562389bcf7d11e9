using System.Threading.Tasks;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core;

namespace Zenvimex.Play.Core
{
    /// <summary>
    /// The sign-in gate of the TV box. The box is the home screen, so there is no marketing page
    /// to leave by: the gate opens the sign-in straight away (with the Zenvimex provider, as the
    /// marketing page's login does) and opens it again each time it is left without signing in.
    /// The receipt succeeds once the session is authenticated. Deep links are off on the box
    /// (PlayTVApp), so none is followed afterwards.
    /// </summary>
    public partial class PlayTVGatedFlowWorker : GatedFlowWorker
    {
        private readonly IZenvimexAuthenticationSession _authSession;

        public PlayTVGatedFlowWorker(IPhxNavigationService navigationService,
            IZenvimexAPIService apiService,
            IFlowFactory flowFactory,
            IContinueWatchingService continueWatchingService,
            IZenvimexAuthenticationSession authSession)
            : base(navigationService, apiService, flowFactory, continueWatchingService)
        {
            _authSession = authSession;
        }

        public override async Task<IFlowReceipt> ExecuteAsync()
        {
            var receipt = new FlowReceipt("GATEDFLOW", false);

            // The sign-in needs the headend's own setup bundle, not the built-in one.
            await PrefetchSetupBundle();
            await ShowDeferredErrorAsync();

            while (!_authSession.IsAuthenticated && !CancellationToken.IsCancellationRequested)
            {
                _authSession.SelectProvider(AuthenticationProviderID.ZENVIMEX_GO_PLAY);
                var authReceipt = await _flowFactory.ResolveFlowWorker<IAuthFlowWorker>()
                                                    .WithNavigationContext(NavigationContext)
                                                    .WithCreator(this)
                                                    .ExecuteAsync();
                receipt.AppendReceipt(authReceipt);
            }

            receipt.Success = _authSession.IsAuthenticated;
            await _continueWatchingService.RefreshAsync();
            return receipt;
        }
    }
}
