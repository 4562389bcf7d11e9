using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// A screen that hosts search. Search starts once the app is set up (<see cref="OnDelayedStart"/>:
    /// the placeholder, the result tabs, the recent searches). Then: entering search shows the
    /// recent searches (Ready); typing shows the suggestions for the text (Active); picking a
    /// term saves it to the recent searches and loads its results (LOADING_RESULTS), filed by
    /// category in tabs (CompleteResults, or NoResults for an empty tab); exiting search clears it.
    /// </summary>
    public partial class BaseSearchViewModel : PhxToolbarViewModel, ISearchViewModel
    {
        protected IFlowFactory _flowFactory;
        protected IAppCopySetter _copySetter;
        protected string _searchText;
        protected Dictionary<SearchResultCategory, ISearchResultRecord> _currentSearchResults;
        protected SearchResultSelection _selectedResultTab;

        IZenvimexContentDiscoveryAPIService _searchService;
        IRecentSearchSettings<ISearchTerm> _recentSearches;
        IMvxValueConverter<IList<ISearchTerm>, List<Selection<ISearchTerm>>> _termsConverter;
        CancellationTokenSource _searchCancellation;

        bool _isEnteringSearch;
        SearchState _searchState;
        SearchPage _searchPage;
        IFormattedText _searchPlaceholderText;
        IList<Selection<ISearchTerm>> _searchTerms = new List<Selection<ISearchTerm>>();
        List<SearchResultSelection> _resultTabs = new List<SearchResultSelection>();
        IFormattedText _message;
        MvxCommand<bool> _enteringSearch;
        MvxCommand<Selection<ISearchTerm>> _performSearchCommand;
        MvxCommand _finaliseSearchExitCommand;
        MvxCommand<SearchResultSelection> _selectResultTabCommand;
        MvxCommand _clearRecentSearchesCommand;
        MvxCommand<AssetBase> _selectResultCommand;

        public bool IsEnteringSearch
        {
            get { return _isEnteringSearch; }
            set { SetProperty(ref _isEnteringSearch, value); }
        }

        public SearchState SearchState
        {
            get { return _searchState; }
            set { SetProperty(ref _searchState, value); }
        }

        public SearchPage SearchPage
        {
            get { return _searchPage; }
            set { SetProperty(ref _searchPage, value); }
        }

        /// <summary>What the user typed; every change shows the matching terms.</summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText == value)
                {
                    return;
                }
                _searchText = value;
                RaisePropertyChanged(() => SearchText);
                OnSearchTextChanged();
            }
        }

        public IFormattedText SearchPlaceholderText
        {
            get { return _searchPlaceholderText; }
            set { SetProperty(ref _searchPlaceholderText, value); }
        }

        /// <summary>The recent searches or the suggestions, as options to pick.</summary>
        public IList<Selection<ISearchTerm>> SearchTerms
        {
            get { return _searchTerms; }
            set { SetProperty(ref _searchTerms, value); }
        }

        /// <summary>The result categories; the selected one filters <see cref="CurrentSearchResults"/>.</summary>
        public List<SearchResultSelection> ResultTabs
        {
            get { return _resultTabs; }
            private set { SetProperty(ref _resultTabs, value); }
        }

        /// <summary>A message for the search page, such as a failed search.</summary>
        public IFormattedText Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        /// <summary>The results of the selected tab; empty before any search.</summary>
        public virtual IList<AssetBase> CurrentSearchResults
        {
            get
            {
                ISearchResultRecord record;
                if (_currentSearchResults == null || _selectedResultTab == null
                    || !_currentSearchResults.TryGetValue(_selectedResultTab.Identifier, out record))
                {
                    return new List<AssetBase>();
                }
                return record.AssetsFound;
            }
        }

        public MvxCommand<bool> EnteringSearch
        {
            get { return _enteringSearch ?? (_enteringSearch = new MvxCommand<bool>(EnteringSearchExecute)); }
        }

        public MvxCommand<Selection<ISearchTerm>> PerformSearchCommand
        {
            get { return _performSearchCommand ?? (_performSearchCommand = new MvxCommand<Selection<ISearchTerm>>(selection => RunSearch(selection))); }
        }

        public MvxCommand FinaliseSearchExitCommand
        {
            get { return _finaliseSearchExitCommand ?? (_finaliseSearchExitCommand = new MvxCommand(FinaliseSearchExit)); }
        }

        public MvxCommand<SearchResultSelection> SelectResultTabCommand
        {
            get { return _selectResultTabCommand ?? (_selectResultTabCommand = new MvxCommand<SearchResultSelection>(tab => SelectResultTab(tab))); }
        }

        /// <summary>Opens a result's synopsis, as a tile opens its asset's.</summary>
        public MvxCommand<AssetBase> SelectResultCommand
        {
            get
            {
                return _selectResultCommand ?? (_selectResultCommand = new MvxCommand<AssetBase>(asset =>
                    NavigationService.NavigateToAsync(Mvx.Resolve<ITileNavigationFactory>().WithAsset(asset).ToString())));
            }
        }

        public MvxCommand ClearRecentSearchesCommand
        {
            get
            {
                return _clearRecentSearchesCommand ?? (_clearRecentSearchesCommand = new MvxCommand(() =>
                {
                    _recentSearches?.ClearRecentSearches();
                    if (SearchState == SearchState.Ready)
                    {
                        ShowTerms(new List<ISearchTerm>());
                    }
                }));
            }
        }

        /// <summary>
        /// Starts search once the app's setup (its copy, content discovery) is there: the
        /// placeholder, the result tabs (all, live, TV, movies; all selected) and the recent
        /// searches.
        /// </summary>
        protected void OnDelayedStart()
        {
            _flowFactory = _flowFactory ?? Mvx.Resolve<IFlowFactory>();
            _copySetter = _copySetter ?? Mvx.Resolve<IAppCopySetter>();
            Mvx.TryResolve(out _searchService);
            Mvx.TryResolve(out _recentSearches);
            Mvx.TryResolve(out _termsConverter);

            SearchPlaceholderText = _copySetter.GetCopy(ZenvimexAppCopy.COPY_SEARCH_PLACEHOLDER);
            ResultTabs = new[] { SearchResultCategory.ALL, SearchResultCategory.LIVE_TV, SearchResultCategory.ON_DEMAND_TV, SearchResultCategory.ON_DEMAND_MOVIES }
                .Select(category => new SearchResultSelection
                {
                    Identifier = category,
                    Title = _copySetter.GetCopy(ZenvimexAppCopy.COPY_SEARCH_TAB_SEARCHRESULTCATEGORY(category.ToString())),
                    Selected = category == SearchResultCategory.ALL
                })
                .ToList();
            _selectedResultTab = ResultTabs[0];
            RunStateTransition(SearchState.Ready);
        }

        /// <summary>
        /// No text shows the recent searches (Ready); text shows the suggestions for it (Active).
        /// </summary>
        protected virtual void OnSearchTextChanged()
        {
            RunStateTransition(string.IsNullOrEmpty(_searchText) ? SearchState.Ready : SearchState.Active);
        }

        /// <summary>
        /// Moves search to <paramref name="state"/>: the page that state shows, and for Ready and
        /// Active the terms to pick from.
        /// </summary>
        protected void RunStateTransition(SearchState state)
        {
            SearchState = state;
            SearchPage = state == SearchState.LOADING_RESULTS || state == SearchState.RESULTS || state == SearchState.NO_RESULTS
                ? SearchPage.RESULTS
                : SearchPage.SUGGESTIONS;

            if (state == SearchState.Ready)
            {
                ShowTerms(_recentSearches?.GetRecentSearches() ?? new List<ISearchTerm>());
            }
            else if (state == SearchState.Active)
            {
                LoadSuggestions(_searchText);
            }
        }

        /// <summary>
        /// The results are in: CompleteResults when the selected tab holds any, else NoResults.
        /// </summary>
        protected virtual Task TransitionResultsState()
        {
            RunStateTransition(CurrentSearchResults.Count == 0 ? SearchState.NoResults : SearchState.CompleteResults);
            RaisePropertyChanged(() => CurrentSearchResults);
            return Task.CompletedTask;
        }

        void EnteringSearchExecute(bool entering)
        {
            IsEnteringSearch = entering;
            if (entering && SearchState == SearchState.INITIALISING)
            {
                RunStateTransition(SearchState.Ready);
            }
        }

        void ShowTerms(IList<ISearchTerm> terms)
        {
            SearchTerms = _termsConverter != null
                ? _termsConverter.Convert(terms, typeof(List<Selection<ISearchTerm>>), null, null)
                : terms.Select(x => new Selection<ISearchTerm> { Identifier = x, Title = new PhxFormattedText(x.Term) }).ToList();
        }

        async void LoadSuggestions(string text)
        {
            var token = NewSearch();
            if (_searchService == null)
            {
                return;
            }

            try
            {
                var result = await _searchService.FetchAutosuggestTerms(text) as ZenvimexAutoSuggestResult;
                if (!token.IsCancellationRequested && SearchState == SearchState.Active)
                {
                    ShowTerms(result?.AutoSuggestTerms ?? new List<ISearchTerm>());
                }
            }
            catch (System.Exception ex)
            {
                MvxTrace.Error("Suggestions for {0} failed: {1}", text, ex);
            }
        }

        /// <summary>
        /// Searches for the picked term (or, with none, the typed text); a suggestion is reported to content discovery. The term
        /// becomes the newest recent search.
        /// </summary>
        protected async Task RunSearch(Selection<ISearchTerm> selection)
        {
            // No term picked (typed and sent with the keyboard's search key): the typed text.
            var term = selection?.Identifier ?? (string.IsNullOrWhiteSpace(_searchText) ? null : new SearchTerm(_searchText, _searchText, 0, null, null, 0));
            if (term == null || string.IsNullOrWhiteSpace(term.Term))
            {
                return;
            }

            var token = NewSearch();
            var searchTerm = term as SearchTerm ?? new SearchTerm(term.Term, term.Term, 0, null, null, 0);
            _recentSearches?.AddRecentSearch(new SearchTerm(searchTerm.Term, searchTerm.Term, 0, null, null, 0));
            if (!string.IsNullOrEmpty(searchTerm.QueryTerm) && searchTerm.QueryTerm != searchTerm.Term)
            {
                _searchService?.PostAutoSuggestEvent(searchTerm.ProgramId, searchTerm.Index, searchTerm.QueryTerm, searchTerm.Term, searchTerm.Field);
            }

            _searchText = searchTerm.Term;
            RaisePropertyChanged(() => SearchText);
            IsEnteringSearch = false;
            Message = null;
            RunStateTransition(SearchState.LOADING_RESULTS);

            try
            {
                var results = _searchService == null ? null : await _searchService.FetchSearchResults(searchTerm);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                _currentSearchResults = results;
            }
            catch (System.Exception ex)
            {
                MvxTrace.Error("Search for {0} failed: {1}", searchTerm.Term, ex);
                _currentSearchResults = null;
                Message = _copySetter?.GetCopy(ZenvimexAppCopy.ERROR_SEARCH_FAILED);
            }

            await TransitionResultsState();
        }

        async Task SelectResultTab(SearchResultSelection tab)
        {
            if (tab == null)
            {
                return;
            }

            foreach (var other in ResultTabs)
            {
                other.Selected = other == tab;
            }
            _selectedResultTab = tab;
            if (_currentSearchResults != null)
            {
                await TransitionResultsState();
            }
        }

        void FinaliseSearchExit()
        {
            NewSearch();
            _currentSearchResults = null;
            _searchText = string.Empty;
            RaisePropertyChanged(() => SearchText);
            Message = null;
            IsEnteringSearch = false;
            SearchTerms = new List<Selection<ISearchTerm>>();
            RaisePropertyChanged(() => CurrentSearchResults);
            RunStateTransition(SearchState.INITIALISING);
        }

        /// <summary>Cancels the suggestions or search still running; the token is the new one's.</summary>
        CancellationToken NewSearch()
        {
            var cancellation = new CancellationTokenSource();
            Interlocked.Exchange(ref _searchCancellation, cancellation)?.Cancel();
            return cancellation.Token;
        }
    }
}
