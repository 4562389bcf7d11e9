// Stand-in for the support library's drawer toggle (Android.Support.V7.App.ActionBarDrawerToggle):
// the drawer listener that ties a drawer layout to an activity's action bar (whose icon it would
// turn; nothing is drawn here).
using Android.App;
using Android.Support.V4.Widget;
using Android.Views;

namespace Android.Support.V7.App
{
    public partial class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        public virtual void OnDrawerOpened(View drawerView)
        {
        }

        public virtual void OnDrawerClosed(View drawerView)
        {
        }
    }
}
