/*
 * Obsolete list of presenting contexts, from HOME to SEARCH_ANYTIME.
 */
namespace Zenvimex.Core
{
    [System.Obsolete]
	public enum PresentingContext
	{
		HOME,
		ANYTIME,
		SYNOPSIS_OTHER_EPISODES,
		SYNOPSIS_OTHER_SEASONS,
		SYNOPSIS_YAML,
		KIDS,
		SEARCH_LIVE,
		SEARCH_ANYTIME
	}
}
