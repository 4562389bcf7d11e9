using System.Collections.Generic;
using Phoenix.Core.Authentication;

namespace Zenvimex.Core
{
    /// <summary>The sign-in providers registered in the app, and lookup by identifier.</summary>
    public partial interface IZenvimexAuthenticationProviderFactory
    {
        List<IAuthenticationProvider> AvailableProviders { get; }

        IZenvimexAuthenticationProvider ProviderForID(AuthenticationProviderID providerId);
    }
}
