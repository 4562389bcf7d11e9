/*
 * Picks an authentication provider by identifier from a list of providers resolved through the
 * MvvmCross container. AvailableProviders builds the list on first access from whichever of the
 * two provider interfaces are registered, then keeps it. ProviderForID searches that list.
 */
using System.Collections.Generic;
using System.Linq;
using Zenvimex.API.Authentication;
using MvvmCross.Platform;
using Phoenix.Core.Authentication;

namespace Zenvimex.Core.Authentication
{
    public class ZenvimexAuthenticationProviderFactory : IZenvimexAuthenticationProviderFactory
    {
        /// <summary>
        /// Null means the list is not built yet; once built it is kept even if empty, so providers
        /// registered later are not picked up.
        /// </summary>
        private List<IAuthenticationProvider> internalProviders = null;

        public ZenvimexAuthenticationProviderFactory()
        {
        }

        public IZenvimexAuthenticationProvider ProviderForID(AuthenticationProviderID providerId)
        {
            IZenvimexAuthenticationProvider provider = null;

            switch (providerId)
            {
                case AuthenticationProviderID.ELTERA_TBOX:
                case AuthenticationProviderID.ZENVIMEX_GO_PLAY:
                    provider = (IZenvimexAuthenticationProvider)AvailableProviders.FirstOrDefault(p => ((IZenvimexAuthenticationProvider)p).Identifier == providerId);
                    break;
                // Any other identifier falls back to the ZENVIMEX_GO_PLAY provider; the result is
                // null if that provider was not registered.
                default:
                    provider = (IZenvimexAuthenticationProvider)AvailableProviders.FirstOrDefault(p => ((IZenvimexAuthenticationProvider)p).Identifier == AuthenticationProviderID.ZENVIMEX_GO_PLAY);
                    break;
            }

            return provider;
        }

        public List<IAuthenticationProvider> AvailableProviders
        {
            get
            {
                if (this.internalProviders == null)
                {
                    this.internalProviders = new List<IAuthenticationProvider>();

                    // TryResolve returns false rather than throwing, so an unregistered provider
                    // is simply left out.
                    if (Mvx.TryResolve<IZenvimexGoAuthenticationProvider>(out var ZenvimexGoAuthenticationProvider))
                    {
                        this.internalProviders.Add(ZenvimexGoAuthenticationProvider);
                    }

                    if (Mvx.TryResolve<IElteraTBOXAuthenticationProvider>(out var ElteraTboxAuthenticationProvider))
                    {
                        this.internalProviders.Add(ElteraTboxAuthenticationProvider);
                    }
                }

                return this.internalProviders;
            }
        }
    }
}
