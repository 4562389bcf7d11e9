/*
 * A view model that hands out the search view model for its search UI.
 */
using Phoenix.Core;

namespace Zenvimex.Core
{
	public interface ISearchableViewModel : IPhxViewModel
	{
		ISearchViewModel SearchViewModel { get; }
	}
}
