/*
 * A settings fragment for managing devices, placed in PlayTVSettingsView's side-menu container
 * with fade transitions. It inflates its layout with bindings and sets up its single vertical grid
 * so that focus can leave through the front edge but not through the end.
 */
using Phoenix.Platform.Droid;
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Core;
using MvvmCross.Droid.Views.Attributes;

using Android.Runtime;

namespace Zenvimex.Play.Droid
{
    [MvxFragmentPresentation(fragmentContentId: Resource.Id.fragment_setting_side_menu, enterAnimation: Resource.Animation.fade_in, exitAnimation: Resource.Animation.fade_out, popEnterAnimation: Resource.Animation.fade_in, popExitAnimation: Resource.Animation.fade_out, fragmentHostViewType: typeof(PlayTVSettingsView))]
    public class ManageDevicesView : PhxFragment<ManageDevicesViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.view_settings_devices, container, false);

            var verticalCarouselGridView = view.FindViewById<VerticalCarouselGridView>(Resource.Id.meta_list);

            var layoutManager = verticalCarouselGridView.GetLayoutManager() as GridLayoutManager;
            // Front exit is allowed and end exit is not, so moving past the last item keeps focus
            // inside the list.
            layoutManager.SetFocusOutAllowed(true, false);
            return view;
        }
    }
}
