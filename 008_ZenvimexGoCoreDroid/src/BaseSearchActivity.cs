using MvvmCross.Core.ViewModels;
using Phoenix.Core;
using Zenvimex.Core;
using SearchView = Android.Widget.SearchView;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// An activity whose toolbar offers search. InitialiseSearch makes the search field that the
    /// toolbar's search item shows, for the screen's search view model (the view model itself, or
    /// the one it holds): typing enters search and sets its text (which shows the suggestions), and
    /// the keyboard's search key searches for what was typed.
    /// </summary>
    public abstract class BaseSearchActivity<T> : BaseActivity<T> where T : class, IMvxViewModel, IPhxToolbarViewModel
    {
        private SearchView _searchView;

        protected override SearchView SearchView => _searchView;

        protected ISearchViewModel SearchViewModel => ViewModel as ISearchViewModel ?? (ViewModel as ISearchableViewModel)?.SearchViewModel;

        protected void InitialiseSearch()
        {
            var search = SearchViewModel;
            if (search == null)
            {
                return;
            }

            _searchView = new SearchView(this) { QueryHint = search.SearchPlaceholderText?.ToString() };
            _searchView.QueryTextChange += (sender, e) =>
            {
                if (!search.IsEnteringSearch)
                {
                    search.EnteringSearch.Execute(true);
                }

                search.SearchText = e.NewText;
            };
            _searchView.QueryTextSubmit += (sender, e) =>
            {
                var term = new SearchTerm(e.Query, e.Query, 0, null, null, 0);
                search.PerformSearchCommand.Execute(new Selection<ISearchTerm> { Identifier = term, Title = new PhxFormattedText(e.Query) });
            };
        }
    }
}
