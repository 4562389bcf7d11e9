/*
 * A privacy settings fragment, placed in PlayTVSettingsView's side-menu container with fade
 * transitions. It inflates its layout with bindings and lets focus leave its vertical grid through
 * the front edge but not through the end.
 */
using Phoenix.Platform.Droid;
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Core;
using MvvmCross.Droid.Views.Attributes;
using Zenvimex.Go.Core;

namespace Zenvimex.Play.Droid
{
    [MvxFragmentPresentation(fragmentContentId: Resource.Id.fragment_setting_side_menu, enterAnimation: Resource.Animation.fade_in, exitAnimation: Resource.Animation.fade_out, popEnterAnimation: Resource.Animation.fade_in, popExitAnimation: Resource.Animation.fade_out, fragmentHostViewType: typeof(PlayTVSettingsView))]
    public class PrivacyView : PhxFragment<PrivacyViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.view_settings_privacy, container, false);

            var phoenixVerticalCarouselGridView = view.FindViewById<VerticalCarouselGridView>(Resource.Id.meta_list);

            var layoutManager = phoenixVerticalCarouselGridView.GetLayoutManager() as GridLayoutManager;
            // Front exit is allowed and end exit is not, so focus stays in the list at its last
            // item.
            layoutManager.SetFocusOutAllowed(true, false);
            return view;
        }
    }
}
