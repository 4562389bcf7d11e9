using Android.Views;

namespace Zenvimex.Go.Core.Droid
{
    /*
     This interface exists to abstract a way to get at the navigation activity named "NavigationActivity"
    */
    public interface INavigationActivity
    {
        /// <summary>
        /// Shows or hides the logo in the navigation activity's action bar.
        /// </summary>
        void SetActionBarLogo(bool visible);
        void SetActionBarTitle(string text);
        /// <summary>
        /// When clear is true, the existing right item is removed before this view is set.
        /// </summary>
        void SetRightItem(View view, bool clear = false);
    }
}
