/*
 * Gives the shared content-discovery configuration this app's product code and the request ID for
 * auto-suggest, leaving the rest to the base class.
 */
using Zenvimex.Core;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Go.Core
{
	public class GoContentDiscoveryConfig : ZenvimexContentDiscoveryConfig
    {
        public GoContentDiscoveryConfig(IApplicationSettings settingsService, IZenvimexAuthenticationSession authSession) : base(settingsService, authSession)
        {
        }

        public override string Product
        {
            get
            {
                return "FOXTELGO";
            }
        }

        public override string AutoSuggestRID
        {
            get
            {
                return "AUTO";
            }
        }
    }
}
