/*
 * Identifies itself as ZENVIMEX_GO_PLAY and passes its platform, app, endpoint and HTTP client
 * dependencies to the base provider.
 */
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>Signs in accounts of the service itself against the headend.</summary>
    public partial class ZenvimexGoAuthenticationProvider : BaseZenvimexAuthenticationProvider, IZenvimexGoAuthenticationProvider
    {
        public ZenvimexGoAuthenticationProvider(IPlatformProperties platProps, IApplicationProperties appProps, IEndPoint endpoint, IHttpClientFactory clientFactory)
            : base(platProps, appProps, endpoint, clientFactory)
        {
        }

        public AuthenticationProviderID Identifier
        {
            get { return AuthenticationProviderID.ZENVIMEX_GO_PLAY; }
        }

        /// <summary>
        /// The string identifier is the name of the enum value.
        /// </summary>
        string IAuthenticationProvider.Identifier
        {
            get { return Identifier.ToString(); }
        }
    }
}
