using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Zenvimex.Core;

namespace Zenvimex.Play.Core
{
    /// <summary>
    /// What the TV's search screen asks of search: the results of the last search by category
    /// (null before one), how many there are in all, entering search to show the recent searches,
    /// and a failed search as its own state (the screen shows its message).
    /// </summary>
    public partial class PlayTVSearchViewModel
    {
        MvxCommand _showRecentSearchesWhenReadyCommand;

        public IDictionary<SearchResultCategory, ISearchResultRecord> SearchCatalog => _currentSearchResults;

        public int TotalResultsCount => _currentSearchResults?.Values.Sum(record => record.AssetsFound.Count) ?? 0;

        public MvxCommand ShowRecentSearchesWhenReadyCommand
        {
            get { return _showRecentSearchesWhenReadyCommand ?? (_showRecentSearchesWhenReadyCommand = new MvxCommand(() => EnteringSearch.Execute(true))); }
        }

        protected override async Task TransitionResultsState()
        {
            await base.TransitionResultsState();
            if (_currentSearchResults == null && Message != null)
            {
                RunStateTransition(SearchState.Error);
            }

            RaisePropertyChanged(() => SearchCatalog);
            RaisePropertyChanged(() => TotalResultsCount);
        }
    }
}
