/*
 * Inflates the data usage fragment with binding and configures both of its vertical carousel grids
 * so that directional focus may leave them past their first and their last item.
 */
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class DataUsageView : PhxFragment<DataUsageViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.DataUsageView, container, false);
            // The cast requires a leanback GridLayoutManager; with any other layout manager it
            // yields null.
            VerticalCarouselGridView verticalList = view.FindViewById<VerticalCarouselGridView>(Resource.Id.vertical_list);
            (verticalList.GetLayoutManager() as GridLayoutManager).SetFocusOutAllowed(true, true);
            VerticalCarouselGridView verticalList2 = view.FindViewById<VerticalCarouselGridView>(Resource.Id.vertical_list_2);
            (verticalList2.GetLayoutManager() as GridLayoutManager).SetFocusOutAllowed(true, true);
            return view;
        }
    }
}
