using System.Collections.Generic;

namespace Zenvimex.Core
{
    /// <summary>
    /// The assets one search term found in one category of results.
    /// </summary>
    public partial class SearchResultRecord : ISearchResultRecord
    {
        public SearchResultRecord(ISearchTerm searchTerm, IList<AssetBase> assetsFound)
        {
            SearchTerm = searchTerm;
            AssetsFound = assetsFound ?? new List<AssetBase>();
        }

        public ISearchTerm SearchTerm { get; private set; }

        public IList<AssetBase> AssetsFound { get; private set; }
    }
}
