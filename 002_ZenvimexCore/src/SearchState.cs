namespace Zenvimex.Core
{
	/// <summary>
	/// Search screen phases; INITIALISING is the default value.
	/// </summary>
	public enum SearchState
	{
		INITIALISING,
		RECENT_SEARCHES,
		SUGGESTIONS,
		EXIT_SEARCH_TERMS,
		LOADING_RESULTS,
		RESULTS,
		NO_RESULTS
	}
}
