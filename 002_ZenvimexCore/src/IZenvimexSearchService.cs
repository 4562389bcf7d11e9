/*
 * Adds to the search service a lookup that returns, for one result id, its complete data keyed by
 * result category.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using PCLStorage;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public interface IZenvimexSearchService : ISearchService
	{
		Task<Dictionary<SearchResultCategory, ISearchResultRecord>> GetCompleteSearchDataFromIdAsync(string resultId);
	}
}
