/*
 * Catalog grid view for the kids catalog view model, giving the CatalogView base its menu item id
 * and its layout resource.
 */
using Zenvimex.Core.Carousels;

namespace Zenvimex.Play.Droid
{
    public class KidsView : CatalogView<KidsCatalogViewModel>
    {
        protected override int MenuItemId => Resource.Id.HamKids;

        protected override int FragmentId => Resource.Layout.fragment_gridview_catalog_kids;
    }
}
