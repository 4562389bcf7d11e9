namespace Zenvimex.Core
{
	/// <summary>
	/// Search result filter; ALL is the default.
	/// </summary>
	public enum SearchResultCategory
	{
		ALL,
		LIVE_TV,
		ON_DEMAND,
		ON_DEMAND_TV,
		ON_DEMAND_MOVIES,

		// The name the Go app's search results use.
		AllCategories = ALL
	}
}
