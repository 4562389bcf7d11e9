using Phoenix.Core;
using Phoenix.Core.Authentication;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Signs in Eltera T-Box accounts: the partner's web page hands back a login token, which is
    /// then renewed against the headend like any session.
    /// </summary>
    public partial class ZenvimexTBOXAuthenticationProvider : BaseZenvimexAuthenticationProvider, IElteraTBOXAuthenticationProvider
    {
        public ZenvimexTBOXAuthenticationProvider(IPlatformProperties platProps, IApplicationProperties appProps, IEndPoint endpoint, IHttpClientFactory clientFactory)
            : base(platProps, appProps, endpoint, clientFactory)
        {
        }

        public AuthenticationProviderID Identifier
        {
            get { return AuthenticationProviderID.ELTERA_TBOX; }
        }

        string IAuthenticationProvider.Identifier
        {
            get { return Identifier.ToString(); }
        }
    }
}
