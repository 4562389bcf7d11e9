/*
 * Shows the offline dialog with a loading indicator driven by the view model. After
 * binding-inflating offline_view, it hides the indicator and listens to LoadingState, fading it in
 * while Loading and out when Unloaded. Both back hooks return true.
 */
using Android.OS;
using Android.Views;
using Zenvimex.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using MvvmCross.Binding.Droid.BindingContext;
using System.Linq.Expressions;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Go.Core.Droid
{
    public class OfflineView : DialogSelectionView<OfflineViewModel, IPromptOption>
    {
        #region Fields

        View _loadingView;
        MvxPropertyChangedListener _loadingListener;

        #endregion

        #region Lifecycle

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.offline_view, null);

            // loading
            _loadingView = view.FindViewById(Resource.Id.LoadingIndicator);
            _loadingView.FadeOut();
            // The listener is kept in a field, so it stays referenced for as long as the view and
            // not only during OnCreateView.
            _loadingListener = new MvxPropertyChangedListener(ViewModel);
            _loadingListener.Listen(() => ViewModel.LoadingState, () =>
            {
                // States other than Loading and Unloaded leave the indicator as it was.
                if (ViewModel.LoadingState == LoadingState.Unloaded)
                {
                    _loadingView.FadeOut();
                }
                else if (ViewModel.LoadingState == LoadingState.Loading)
                {
                    _loadingView.FadeIn();
                }
            });

            return view;
        }

        /// <summary>
        /// Returns true on every call, whatever the loading state.
        /// </summary>
        public override bool OnBackPressed()
        {
            return true;
        }

        public override bool IsBackDisabled()
        {
            return true;
        }
        #endregion

        #region Misc methods

        /// <summary>
        /// Applies the same two-state logic as the listener to the current state, and ignores any
        /// other state.
        /// </summary>
        void UpdateLoadingState()
        {
            if (ViewModel.LoadingState == LoadingState.Unloaded)
            {
                _loadingView.FadeOut();
            }
            else if (ViewModel.LoadingState == LoadingState.Loading)
            {
                _loadingView.FadeIn();
            }
        }


        #endregion
    }
}
