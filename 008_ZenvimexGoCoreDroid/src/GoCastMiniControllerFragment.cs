/*
 * Cast mini controller fragment with only a parameterless constructor; all behaviour comes from
 * MiniControllerFragment.
 */
using Android.Gms.Cast.Framework.Media.Widget;

namespace Zenvimex.Go.Core.Droid
{
    public class GoCastMiniControllerFragment : MiniControllerFragment
    {
        public GoCastMiniControllerFragment()
        {
        }
    }
}
