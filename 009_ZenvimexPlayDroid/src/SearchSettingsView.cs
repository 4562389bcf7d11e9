/*
 * Shows the search settings screen inside the settings frame and keeps remote-control focus on
 * something usable. The view model's HasRecentSearches is bound into a property whose setter
 * re-runs the focus decision, and focus arriving on the search layout runs it too. With recent
 * searches, focus goes to the clear button; without them, it goes back to the settings button.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using Zenvimex.Core;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;

using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [MvxFragmentPresentation(
        fragmentContentId: Resource.Id.settings_content_frame
        , addToBackStack: false
        , enterAnimation: Resource.Animation.fade_in
        , exitAnimation: Resource.Animation.fade_out
        , popEnterAnimation: Resource.Animation.fade_in
        , popExitAnimation: Resource.Animation.fade_out
        , fragmentHostViewType: typeof(PlayTVSettingsView)
    )]
    public class SearchSettingsView : PhxFragment<SearchSettingsViewModel>
    {
        private bool _hasRecentSearches;
        private View _searchSettingsView;
        private View _clearButton;

        /// <summary>
        /// Every change, true or false, re-evaluates focus as if the root had not just gained it.
        /// </summary>
        public bool HasRecentSearches
        {
            get { return _hasRecentSearches; }
            set 
            { 

                _hasRecentSearches = value; 
                DetermineFocusElement(false);
            }

        }

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var v = this.BindingInflate(Resource.Layout.SearchSettingsView, container, false);
            // The layout and clear button are found before the binding is applied, so both fields
            // are set by the time the setter first runs.
            _searchSettingsView = v.FindViewById(Resource.Id.search_layout);
            _searchSettingsView.FocusChange += SearchSettingsView_FocusChange;

            _clearButton = v.FindViewById(Resource.Id.clear_button);

            var set = this.CreateBindingSet<SearchSettingsView, SearchSettingsViewModel>();

            set.Bind(this).For(x => x.HasRecentSearches).To(vm => vm.HasRecentSearches);

            set.Apply();

            return v;
        }

        public override void OnDestroy()
        {
			_searchSettingsView.FocusChange -= SearchSettingsView_FocusChange;
			base.OnDestroy();
        }

        void SearchSettingsView_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            DetermineFocusElement(e.HasFocus);
        }

        /// <summary>
        /// rootFocus is true when the search layout itself has just gained focus, and then the
        /// clear button or the settings button is chosen. Otherwise focus moves only when there are
        /// no recent searches, so losing focus while searches exist changes nothing.
        /// </summary>
        void DetermineFocusElement(bool rootFocus)
        {
            if (rootFocus)
            {
                if (_hasRecentSearches)
                {
                    _clearButton.RequestFocus();
                }
                else
                {
                    ((IGlobalNavigationController)Mvx.Resolve<IGlobalNavigationController>()).FocusOn(Resource.Id.settings_button);
                }
            }
            else if (!_hasRecentSearches)
            {
                ((IGlobalNavigationController)Mvx.Resolve<IGlobalNavigationController>()).FocusOn(Resource.Id.settings_button);
            }
        }
    }
}
