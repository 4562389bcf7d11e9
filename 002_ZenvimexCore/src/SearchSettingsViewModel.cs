/*
 * Registers its copy keys at construction, loads them in Initialize, then chooses the message from
 * whether the stored recent-search list is empty. ShowState is the only place that recomputes
 * HasRecentSearches and Message. It runs after initialization and after every clear, so the page
 * always shows the store's current state rather than a cached flag.
 */
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The search settings page: clears the recent searches kept on the device. Its message says
    /// what clearing does while there are recent searches, and that there are none after.
    /// </summary>
    public partial class SearchSettingsViewModel : PhxViewModel
    {
        readonly IAppCopySetter _copySetter;
        readonly IRecentSearchSettings<ISearchTerm> _recentSearches;
        IFormattedText _title;
        IFormattedText _message;
        IFormattedText _clearButtonTitle;
        bool _hasRecentSearches;
        PhxThrottleCommand _clearRecentSearchesCommand;

        public SearchSettingsViewModel(IAppCopySetter copySetter, IRecentSearchSettings<ISearchTerm> recentSearches)
        {
            _copySetter = copySetter;
            _recentSearches = recentSearches;

            // Keys are registered before Initialize calls RefreshCopyAsync, so the refresh can
            // fetch them; GetCopy is called only after that refresh.
            _copySetter.RegisterCopy(ZenvimexAppCopy.SEARCH_CLEAR_RECENT_TITLE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.SEARCH_CLEAR_RECENT_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.SEARCH_NO_RECENT_MESSAGE);
            _copySetter.RegisterCopy(ZenvimexAppCopy.SEARCH_CLEAR_RECENT_SEARCHES_BUTTON);
        }

        public IFormattedText Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public IFormattedText Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public IFormattedText ClearButtonTitle
        {
            get { return _clearButtonTitle; }
            set { SetProperty(ref _clearButtonTitle, value); }
        }

        public bool HasRecentSearches
        {
            get { return _hasRecentSearches; }
            set { SetProperty(ref _hasRecentSearches, value); }
        }

        public IMvxCommand ClearRecentSearchesCommand
        {
            // Created lazily on first access and then reused, so bindings always see the same
            // command instance.
            get { return _clearRecentSearchesCommand ?? (_clearRecentSearchesCommand = new PhxThrottleCommand(ClearRecentSearches)); }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            await _copySetter.RefreshCopyAsync();
            Title = _copySetter.GetCopy(ZenvimexAppCopy.SEARCH_CLEAR_RECENT_TITLE);
            ClearButtonTitle = _copySetter.GetCopy(ZenvimexAppCopy.SEARCH_CLEAR_RECENT_SEARCHES_BUTTON);
            ShowState();
        }

        void ClearRecentSearches()
        {
            // Clears the store first and then reads it back in ShowState, so the message switches
            // to the no-recent text only when the store really is empty.
            _recentSearches.ClearRecentSearches();
            ShowState();
        }

        void ShowState()
        {
            // HasRecentSearches is set first because the message choice on the next line reads the
            // property, not the list.
            HasRecentSearches = _recentSearches.GetRecentSearches().Count > 0;
            Message = _copySetter.GetCopy(HasRecentSearches ? ZenvimexAppCopy.SEARCH_CLEAR_RECENT_MESSAGE : ZenvimexAppCopy.SEARCH_NO_RECENT_MESSAGE);
        }
    }
}
