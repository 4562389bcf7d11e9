/*
 * Caches asset lists per catalog type and drops entries whose type a catalog-change message
 * targets. Contains treats an empty list the same as a missing one.
 */
using System.Collections.Generic;
using System.Linq;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class UserCatalogDataSourceCache : PhxObjectDataSourceCache<PhxCatalogType, List<AssetBase>>, IUserCatalogDataSourceCache
    {
        private readonly MvvmCross.Plugins.Messenger.MvxSubscriptionToken _userCatalogChangeToken;

        public UserCatalogDataSourceCache()
        {
            // Subscribes at construction; the token field holds the subscription for the cache's
            // lifetime, and messages are handled on a thread-pool thread.
            _userCatalogChangeToken = MvvmCross.Platform.Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>().SubscribeOnThreadPoolThread<PhxCatalogChangeMessage>(HandleCatalogChange);
        }

        private void HandleCatalogChange(PhxCatalogChangeMessage message)
        {
            // Keys are copied first, so entries are removed while iterating a separate list.
            var keys = _cache.Keys.Select(arg => arg).ToList();
            List<AssetBase> target = null;

            foreach(var key in keys)
            {
                if(message.ContainsTargetCatalogType(key))
                {
                    _cache.TryRemove(key, out target);
                }
            }

        }

        public override bool Contains(PhxCatalogType key)
        {
            var result = Fetch(key);
            return result != null && result.Count > 0;
        }
    }
}
