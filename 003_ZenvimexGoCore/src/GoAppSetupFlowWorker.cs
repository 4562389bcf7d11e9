/*
 * Extends the shared setup flow so that, once the setup bundle is processed, the EPG refresh runs
 * alongside the base post-setup work.
 */
using System;
using System.Threading.Tasks;

using Zenvimex.Core;
using Zenvimex.API.Authentication;
using Phoenix.Core;

namespace Zenvimex.Go.Core
{
    public class GoAppSetupFlowWorker : AppSetupFlowWorker
    {
        IEPGService _EPGService;

        public GoAppSetupFlowWorker(
            IZenvimexAPIService zenvimexAPI,
            IZenvimexAuthenticationSession authenticationSession,
            IApplicationSettings applicationSettings,
            IZenvimexLoginSettings loginSettings,
            IEPGService EPGService,
            IFlowFactory flowFactory,
            IApplicationProperties applicationProperties,
            IPlatformProperties platformProperties,
            IConfigSettings configSettings)
            : base(zenvimexAPI, authenticationSession, applicationSettings, loginSettings, flowFactory, applicationProperties, platformProperties, configSettings)
        {
            _EPGService = EPGService;
        }

        protected override async Task PostSetupBundleProcess()
        {
            // Both tasks start together, and this completes only after both finish. If either
            // faults, awaiting rethrows one of the exceptions, but the other task still runs to
            // its end.
            await Task.WhenAll(new Task[]
            {
                base.PostSetupBundleProcess(),
                _EPGService.RefreshEPGAsync()
            });
        }
    }
}
