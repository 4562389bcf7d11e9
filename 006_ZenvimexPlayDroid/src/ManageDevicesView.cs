/*
 * Inflates the device management fragment with binding and lets focus leave its vertical carousel
 * grid only past the first item.
 */
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class ManageDevicesView : PhxFragment<ManageDevicesViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.ManageDevicesView, container, false);
            // In (true, false), focus may exit through the front but stays in the grid at its end.
            // The cast needs a leanback GridLayoutManager.
            VerticalCarouselGridView verticalList = view.FindViewById<VerticalCarouselGridView>(Resource.Id.vertical_list);
            (verticalList.GetLayoutManager() as GridLayoutManager).SetFocusOutAllowed(true, false);
            return view;
        }
    }
}
