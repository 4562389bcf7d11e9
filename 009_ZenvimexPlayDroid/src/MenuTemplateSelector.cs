/*
 * Maps side menu items to layouts and view ids. Separator items use their own layout, and each
 * other item uses the standard menu item layout.
 */
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class MenuTemplateSelector : PhxTemplateSelector<MenuItem>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            if (fromViewType == 1)
            {
                return Resource.Layout.menu_separator_item;
            }
            else
            {
                return Resource.Layout.menu_item;
            }
        }

        protected override int SelectItemViewType(MenuItem forItemObject)
        {
            // View type 1 marks a separator. GetItemLayoutId turns that type back into the
            // separator layout.
            if (forItemObject.MenuItemId == MenuItemIdentifier.SeparatorMenuItem)
            {
                return 1;
            }

            return 0;
        }

        protected override int SelectItemId(MenuItem forItemObject)
        {
            // These fixed ids are the ones MainView uses in its focus and dwell rules. Any other
            // item gets -1.
            if (forItemObject.MenuItemId == MenuItemIdentifier.HomeMenuItem) return Resource.Id.menu1;

            if (forItemObject.MenuItemId == MenuItemIdentifier.GuideMenuItem) return Resource.Id.menu2;

            if (forItemObject.MenuItemId == MenuItemIdentifier.LibraryMenuItem) return Resource.Id.menu3;

            if (forItemObject.MenuItemId == MenuItemIdentifier.SeparatorMenuItem) return Resource.Id.menu4;

            return -1;
        }
    }
}
