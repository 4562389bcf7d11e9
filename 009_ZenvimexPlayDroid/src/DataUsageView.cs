/*
 * A settings fragment for data usage, placed in PlayTVSettingsView's side-menu container with fade
 * transitions. It inflates its layout with MvvmCross bindings and lets focus leave both of its
 * vertical grids, the main list and the EPG history list, through both the front and the end.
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
    public class DataUsageView : PhxFragment<DataUsageViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded. The returned view comes from BindingInflate, so the
            // layout's bindings attach to this fragment's view model.
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.view_settings_data_usage, container, false);

            var phoenixVerticalCarouselGridView = view.FindViewById<VerticalCarouselGridView>(Resource.Id.meta_list);

            // The grid must use a GridLayoutManager. Otherwise the cast gives null and the next
            // call throws.
            var layoutManager = phoenixVerticalCarouselGridView.GetLayoutManager() as GridLayoutManager;
            layoutManager.SetFocusOutAllowed(true, true);

            var phoenixVerticalCarouselGridEpgHistoryView = view.FindViewById<VerticalCarouselGridView>(Resource.Id.meta_list_epg_history);

            var layoutManagerepgHistory = phoenixVerticalCarouselGridEpgHistoryView.GetLayoutManager() as GridLayoutManager;
            layoutManagerepgHistory.SetFocusOutAllowed(true, true);

            return view;
        }
    }
}
