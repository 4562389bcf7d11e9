using System.Collections.Generic;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    /// <summary>
    /// Shared store of user catalog rows (continue watching ...) by catalog type, so a row can be
    /// shown at once from an earlier fetch.
    /// </summary>
    public partial interface IUserCatalogDataSourceCache
    {
        /// <summary>
        /// Stores the assets under the catalog type and returns the type.
        /// </summary>
        PhxCatalogType Cache(List<AssetBase> assets, PhxCatalogType catalogType);

        void Clear(PhxCatalogType catalogType);

        bool Contains(PhxCatalogType catalogType);

        /// <summary>
        /// The stored assets, or null when there are none.
        /// </summary>
        List<AssetBase> Fetch(PhxCatalogType catalogType);
    }
}
