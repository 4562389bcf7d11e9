/*
 * Supplies a content group whose assets come from the shared asset-list cache. The source URI's
 * host picks the lookup, its id query parameter is the cache key, and Finish drops that key's
 * entry.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class CacheDataSource : ContentGroupDataSource
    {
        protected readonly IAssetListDataSourceCache _assetListCache;
        protected readonly Uri _source;
        protected readonly Dictionary<string, string> _parameters;

        public CacheDataSource(CanvasContentGroup contentGroup, Uri source) : base(contentGroup)
        {
            _source = source;
            // Parsed once here; Fetch and Finish both index id, so a URI without it throws
            // KeyNotFoundException there.
            _parameters = _source.AbsoluteUri.ParseQueryParameters();
            _assetListCache = MvvmCross.Platform.Mvx.Resolve<IAssetListDataSourceCache>();
        }

        public override CanvasContentGroup Fetch()
        {
            CanvasContentGroup result = _baseData.ShallowClone();
            // The host match ignores case; any other host leaves the clone's items as they were in
            // the base data.
            switch (_source.Host.ToUpper())
            {
                case "ASSETS":
                    result.AssetItems = _assetListCache.Fetch(_parameters["id"]);
                    break;
            }

            OnFetch(result);

            return result;
        }

        public override void Finish()
        {
            base.Finish();
            _assetListCache.Clear(_parameters["id"]);
        }
    }
}
