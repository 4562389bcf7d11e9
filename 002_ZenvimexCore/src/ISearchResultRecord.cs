/*
 * Pairs one search term with the list of assets found for it.
 */
using System.Collections.Generic;

namespace Zenvimex.Core
{
	public interface ISearchResultRecord
	{
		ISearchTerm SearchTerm { get; }
		IList<AssetBase> AssetsFound { get; }
	}
}
