/*
 * Shows the system settings screen as a fragment in the settings content frame of
 * PlayTVSettingsView. MvvmCross presents it with fade animations and keeps it off the back stack.
 * OnCreateView inflates the layout with bindings to SystemSettingsViewModel and does no further
 * wiring.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;

using Phoenix.Platform.Droid;

using Zenvimex.Core;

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
    public class SystemSettingsView : PhxFragment<SystemSettingsViewModel>
    {

	    public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // The inflated view is not attached to the container here; the fragment manager
            // attaches it.
            var v = this.BindingInflate(Resource.Layout.SystemSettingsView, container, false);

            return v;
        }
    }
}
