/*
 * Search screen view model. It fills its toolbar in the background with the entitled Accessibility
 * and Settings items of the main-search menu. It reports search results for the selected result
 * tab and shows the tab bar only when results are complete.
 */
using System;
using System.Linq;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.Core;
using System.Threading.Tasks;
using System.Collections.Generic;


namespace Zenvimex.Go.Core
{
    public class SearchViewModel : BaseSearchViewModel
    {
        public SearchViewModel()
        {
            // The fetch runs off the constructing thread, so the toolbar fills in once the menu
            // arrives, after OnDelayedStart has already run.
            Task.Run(async () =>
            {
                var menu = await Mvx.Resolve<IZenvimexAPIService>().FetchMenuItems(MenuLocation.MainSearch);
                this.ToolBarMenuItems = menu.FilterByEntitlements().Where(arg=> arg.MenuItemId == MenuItemIdentifier.Accessibility || arg.MenuItemId == MenuItemIdentifier.Settings).ToList();
            });

            OnDelayedStart();
        }

        bool _showTabBar;
        public bool ShowTabBar
        {
            get { return _showTabBar; }
            set
            {
                _showTabBar = value;
                RaisePropertyChanged(() => ShowTabBar);
            }
        }

        /// <summary>
        /// Returns an empty list before any search. Otherwise it returns the assets for the
        /// selected tab, where an empty tab counts as NoResults.
        /// </summary>
        public override IList<AssetBase> CurrentSearchResults
        {
            get
            {
                if (_currentSearchResults == null)
                {
                    return new List<AssetBase>();
                }

                var resultState = _currentSearchResults[_selectedResultTab.Identifier].AssetsFound.Count == 0 ? SearchState.NoResults : SearchState.CompleteResults;

                // The message is set when the state moves into NoResults while this getter is read.
                if (resultState != SearchState && resultState == SearchState.NoResults)
                {
                    Message = _copySetter.GetCopy(ZenvimexAppCopy.ERROR_SEARCH_FAILED);
                }

                return _currentSearchResults[_selectedResultTab.Identifier].AssetsFound;
            }
        }
        protected override async System.Threading.Tasks.Task TransitionResultsState()
        {
            await base.TransitionResultsState();
            // The tab bar is shown only in the CompleteResults state, after the base type has
            // moved the state.
            ShowTabBar = this.SearchState == SearchState.CompleteResults;
        }
    }
}
