/*
 * Builds the playback settings fragment from an MvvmCross-bound layout and lets focus leave both
 * of its vertical carousel grids at either end, so remote-control navigation can move between the
 * optional-settings list and the button row instead of stopping at a grid's edge.
 */
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class PlaybackSettingsView : PhxFragment<PlaybackSettingsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The layout manager is reached through an as-cast, so a manager that is not a
            // GridLayoutManager gives null and the next line throws.
            View view = this.BindingInflate(Resource.Layout.MobileXTVPlaybackSettingsView, container, false);
            (view.FindViewById<VerticalCarouselGridView>(Resource.Id.PlaybackDialogOptionals).GetLayoutManager() as GridLayoutManager).SetFocusOutAllowed(true, true);
            (view.FindViewById<VerticalCarouselGridView>(Resource.Id.PlaybackDialogButtons).GetLayoutManager() as GridLayoutManager).SetFocusOutAllowed(true, true);
            return view;
        }
    }
}
