namespace Zenvimex.Core
{
	/// <summary>
	/// Search screen phases; INITIALISING is the default value. The screens also name some phases
	/// by what they show: Ready (nothing typed, recent searches), Active (typing, suggestions),
	/// CompleteResults and NoResults.
	/// </summary>
	public enum SearchState
	{
		INITIALISING,
		RECENT_SEARCHES,
		SUGGESTIONS,
		EXIT_SEARCH_TERMS,
		LOADING_RESULTS,
		RESULTS,
		NO_RESULTS,
		// A search that failed (the TV's search screen shows the message).
		ERROR,

		Ready = RECENT_SEARCHES,
		Active = SUGGESTIONS,
		CompleteResults = RESULTS,
		NoResults = NO_RESULTS,
		// The TV's names: typing (the field has the focus), the result carousels, a failed search.
		Input = SUGGESTIONS,
		Carousels = RESULTS,
		Error = ERROR
	}
}
