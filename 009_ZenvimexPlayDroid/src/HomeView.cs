/*
 * Home screen variant of the shared catalog view, bound to the home catalog view model, which
 * supplies the first menu item's id and the catalog fragment layout.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;

using Zenvimex.Core.Carousels;

namespace Zenvimex.Play.Droid
{
    public class HomeView : CatalogView<HomeCatalogViewModel>
    {
        protected override int MenuItemId => Resource.Id.menu1;

        protected override int FragmentId => Resource.Layout.fragment_catalog;
    }
}
