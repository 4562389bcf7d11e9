/*
 * Chooser dialog fragment returned by CastMediaRouteDialogFactory; it adds nothing to its base
 * class.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Widget;

namespace Zenvimex.Go.Core.Droid
{
    #region CastMediaRouteChooserDialogFragment
    public class CastMediaRouteChooserDialogFragment : MediaRouteChooserDialogFragment
    {
    }
    #endregion
}
