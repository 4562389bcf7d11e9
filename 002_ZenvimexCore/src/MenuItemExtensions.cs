using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using MvvmCross.Platform;

using Phoenix.Core;

using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Filters setup-bundle menu items by the signed-in state and the entitlements of the current
    /// authentication session.
    /// </summary>
    public static class MenuItemExtensions
    {
        /// <summary>
        /// Keeps the items whose auth visibility matches the session: ALL always, AUTHENTICATED
        /// only when signed in, UNAUTHENTICATED only when signed out.
        /// </summary>
        public static IEnumerable<MenuItem> FilterByAuth(this IEnumerable<MenuItem> items)
        {
            var authenticated = AuthSession()?.IsAuthenticated == true;
            return items.Where(x => x.AuthVisibility == AuthVisibility.ALL
                                    || (x.AuthVisibility == AuthVisibility.AUTHENTICATED && authenticated)
                                    || (x.AuthVisibility == AuthVisibility.UNAUTHENTICATED && !authenticated));
        }

        /// <summary>
        /// Keeps the items that need no entitlement, and those the session holds one of.
        /// </summary>
        public static IEnumerable<MenuItem> FilterByEntitlements(this IEnumerable<MenuItem> items)
        {
            var entitlements = AuthSession()?.Entitlements;
            return items.Where(x => x.Entitlements == null || x.Entitlements.Count == 0
                                    || (entitlements != null && x.Entitlements.Any(e => entitlements.Contains(e))));
        }

        public static async Task<ObservableCollection<MenuItem>> FilterByAuthAsync(this Task<ObservableCollection<MenuItem>> items)
        {
            return new ObservableCollection<MenuItem>((await items).FilterByAuth());
        }

        public static async Task<ObservableCollection<MenuItem>> FilterByEntitlementsAsync(this Task<ObservableCollection<MenuItem>> items)
        {
            return new ObservableCollection<MenuItem>((await items).FilterByEntitlements());
        }

        private static IZenvimexAuthenticationSession AuthSession()
        {
            IZenvimexAuthenticationSession session;
            return Mvx.TryResolve(out session) ? session : null;
        }
    }
}
