/*
 * Search screen view model. The text, placeholder, entering flag, phase (SearchState) and page
 * (suggestions or results) can all be set. MvvmCross commands toggle entry mode, run a search on a
 * selected term and finish exiting search.
 */
using System.Collections.Generic;

using MvvmCross.Core.ViewModels;

using Phoenix.Core;

namespace Zenvimex.Core
{
	public interface ISearchViewModel : IPhxViewModel
	{
		bool IsEnteringSearch { get; set; }

		SearchState SearchState { get; set; }

		SearchPage SearchPage { get; set; }

		string SearchText { get; set; }

		IFormattedText SearchPlaceholderText { get; set; }

		IList<Selection<ISearchTerm>> SearchTerms { get; set; }

		MvxCommand<bool> EnteringSearch { get; }

		MvxCommand<Selection<ISearchTerm>> PerformSearchCommand { get; }

		MvxCommand FinaliseSearchExitCommand { get; }
	}
}
