/*
 * Maps toolbar menu items to layouts and view ids. The search and settings items each get their
 * own layout.
 */
using Phoenix.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class MenuToolbarTemplateSelector : PhxTemplateSelector<MenuItem>
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            if (fromViewType == 1)
            {
                return Resource.Layout.search_menu_toolbar_item;
            }
            else if (fromViewType == 2)
            {
                return Resource.Layout.settings_menu_toolbar_item;
            }
            else
            {
                return Resource.Layout.menu_item_toolbar;
            }
        }

        protected override int SelectItemViewType(MenuItem forItemObject)
        {
            // The view type is chosen from the AccessibilityId string, while the view id below is
            // chosen from MenuItemId. The two must agree for search and settings to get both their
            // layout and their id.
            if (forItemObject.AccessibilityId == "SEARCHMenuItem")
            {
                return 1;
            }

            if (forItemObject.AccessibilityId == "SETTINGSMenuItem")
            {
                return 2;
            }

            return 0;
        }

        protected override int SelectItemId(MenuItem forItemObject)
        {
            if (forItemObject.MenuItemId == MenuItemIdentifier.SearchMenuItem) return Resource.Id.menuToolbar1;

            if (forItemObject.MenuItemId == MenuItemIdentifier.SettingsMenuItem) return Resource.Id.menuToolbar2;

            // Items other than search and settings get -1 as their id.
            return -1;
        }
    }
}
