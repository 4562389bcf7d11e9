/*
 * Inflates the privacy fragment with binding and lets focus leave its vertical carousel grid only
 * past the first item. The cast needs a leanback GridLayoutManager.
 */
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Zenvimex.Go.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class PrivacyView : PhxFragment<PrivacyViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.PrivacyView, container, false);
            VerticalCarouselGridView verticalList = view.FindViewById<VerticalCarouselGridView>(Resource.Id.vertical_list);
            (verticalList.GetLayoutManager() as GridLayoutManager).SetFocusOutAllowed(true, false);
            return view;
        }
    }
}
