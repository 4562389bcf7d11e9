/*
 * The two search pages; SUGGESTIONS is the default value.
 */
namespace Zenvimex.Core
{
	public enum SearchPage
	{
		SUGGESTIONS,
		RESULTS
	}
}
