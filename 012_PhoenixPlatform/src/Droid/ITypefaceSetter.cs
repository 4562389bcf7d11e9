/*
 * Write-only contract for any object whose typeface can be assigned from outside.
 */
using Android.Graphics;

namespace Phoenix.Platform.Droid
{
    public interface ITypefaceSetter
    {
        Typeface Typeface { set; }
    }
}
