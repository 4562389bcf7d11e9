/*
 * Supplies a user catalog row, such as continue watching, for one PhxCatalogType. It is backed by
 * the shared IUserCatalogDataSourceCache and the continue watching service. Synchronous and Fetch
 * depend on the cache alone, and Dynamic is always true. FetchAsync prefers cached items and falls
 * back to the service. It then passes the group through ModifyAsync before OnFetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class UserCatalogDataSource : LinearDataSource
    {
        private readonly IUserCatalogDataSourceCache _userCatalogDataSourceCache;
        private readonly IContinueWatchingService _continueWatchingService;
        private readonly Uri _sourceUri;
        private readonly PhxCatalogType _catalogType;

        public override bool Synchronous
        {
            get
            {
                return _userCatalogDataSourceCache.Contains(_catalogType);
            }
        }

        public override bool Dynamic
        {
            get
            {
                return true;
            }
        }

        public Uri SourceUri
        {
            get
            {
                return _sourceUri;
            }
        }

        public UserCatalogDataSource(CanvasContentGroup defaultContentGroup, Uri sourceUri, PhxCatalogType catalogType) : base(defaultContentGroup)
        {
            _userCatalogDataSourceCache = Mvx.Resolve<IUserCatalogDataSourceCache>();
            _continueWatchingService = Mvx.Resolve<IContinueWatchingService>();
            _sourceUri = sourceUri;
            _catalogType = catalogType;
        }

        public override CanvasContentGroup Fetch()
        {
            if (_userCatalogDataSourceCache.Contains(_catalogType))
            {
                var dataSource = _baseData.ShallowClone();
                var catalogData = _userCatalogDataSourceCache.Fetch(_catalogType);
                dataSource.AssetItems = catalogData;

                OnFetch(dataSource);
                return dataSource;
            }

            // Returns null when nothing is cached for this catalog type, which is also when
            // Synchronous reports false.
            return null;
        }

        public override async Task<CanvasContentGroup> FetchAsync()
        {
            var contentGroup = _baseData.ShallowClone();

            var cachedCatalogData = _userCatalogDataSourceCache.Fetch(_catalogType);

            // True when the data came from the service, not the cache.
            var fetchedFromService = false;
            // A null or empty cache entry makes the service fetch the catalog, capped at the
            // default group's Limit.
            if (cachedCatalogData == null || cachedCatalogData.Count == 0)
            {
                fetchedFromService = true;
                cachedCatalogData = await _continueWatchingService.FetchCatalogData(_catalogType, _sourceUri, _baseData.Limit);
            }

            // Only ContinueWatching and Archived results are written back to the cache. Other
            // types call the service again on every fetch, and data read from the cache is never
            // re-cached.
            if ((_catalogType == PhxCatalogType.ContinueWatching || _catalogType == PhxCatalogType.Archived) && cachedCatalogData != null && cachedCatalogData.Count > 0 && fetchedFromService)
            {
                _userCatalogDataSourceCache.Cache(cachedCatalogData, _catalogType);
            }

            if (cachedCatalogData == null || cachedCatalogData.Count == 0)
            {
                // When the service also returns nothing, the row shows a copy of the default
                // group's embedded assets. Because it is a new list, changes to the clone's list
                // leave _baseData's list unchanged.
                contentGroup.AssetItems = new List<AssetBase>(_baseData.AssetItems);
            }
            else
            {
                contentGroup.AssetItems = cachedCatalogData;
            }

            // The group returned by ModifyAsync, not contentGroup itself, is the one passed to
            // OnFetch and returned.
            var modifiedContentGroup = await ModifyAsync(contentGroup);

            OnFetch(modifiedContentGroup);
            return modifiedContentGroup;
        }
    }
}
