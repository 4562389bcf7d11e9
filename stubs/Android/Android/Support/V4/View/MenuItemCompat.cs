// Stand-in for the support library's menu item helpers (Android.Support.V4.View.MenuItemCompat): an
// item's action provider and how it shows in the bar.
using Android.Views;

namespace Android.Support.V4.View
{
    public static partial class MenuItemCompat
    {
        public const int ShowAsActionAlways = (int)ShowAsAction.Always;

        public static IMenuItem SetActionProvider(IMenuItem item, Java.Lang.Object provider)
        {
            ((MenuItemImpl)item).ActionProvider = provider;
            return item;
        }

        public static void SetShowAsAction(IMenuItem item, int actionEnum)
        {
            item.SetShowAsAction((ShowAsAction)actionEnum);
        }
    }
}
