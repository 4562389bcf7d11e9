/*
 * Hosts the home catalogue fragment: it runs the base view creation, then inflates
 * catalog_list_view with MvvmCross binding so that its controls bind to HomeCatalogViewModel.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Zenvimex.Core.Carousels;

namespace Zenvimex.Go.Core.Droid
{
    public class HomeView : PhxFragment<HomeCatalogViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var baseView = base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.catalog_list_view, null);

            return view;
        }
    }
}
