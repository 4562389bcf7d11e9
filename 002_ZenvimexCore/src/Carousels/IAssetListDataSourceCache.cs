using System.Collections.Generic;

namespace Zenvimex.Core.Carousels
{
    /// <summary>
    /// Shared store of asset lists by id, read by rows whose source is "cache://assets?id=...".
    /// </summary>
    public partial interface IAssetListDataSourceCache
    {
        /// <summary>
        /// Stores the assets under the id and returns the id.
        /// </summary>
        string Cache(List<AssetBase> assets, string id);

        void Clear(string id);

        bool Contains(string id);

        /// <summary>
        /// The stored assets, or null when there are none.
        /// </summary>
        List<AssetBase> Fetch(string id);
    }
}
