/*
 * Caches asset lists by string key; Contains counts a key as present only when its list is
 * non-null and holds at least one item.
 */
using Phoenix.Core.Carousels;
using System.Collections.Generic;

namespace Zenvimex.Core.Carousels
{
    public class AssetListDataSourceCache : PhxObjectDataSourceCache<string, List<AssetBase>>, IAssetListDataSourceCache
    {
        public AssetListDataSourceCache()
        {
        }

        public override bool Contains(string key)
        {
            var result = Fetch(key);
            return result != null && result.Count > 0;
        }
    }
}
