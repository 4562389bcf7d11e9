/*
 * Media route dialog factory that returns this assembly's chooser and controller dialog fragment
 * subclasses instead of the base types, so route dialogs opened through this factory use those
 * classes.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Widget;

namespace Zenvimex.Go.Core.Droid
{
    #region CastMediaRouteDialogFactory
    [Activity(Label = "CastMediaRouteDialogFactory", ResizeableActivity=false)]
    public class CastMediaRouteDialogFactory : MediaRouteDialogFactory
    {
        public override MediaRouteChooserDialogFragment OnCreateChooserDialogFragment()
        {
            return new CastMediaRouteChooserDialogFragment();
        }

        public override MediaRouteControllerDialogFragment OnCreateControllerDialogFragment()
        {
            return new CustomMediaRouteControllerDialogFragment();
        }
    }
    #endregion
}
