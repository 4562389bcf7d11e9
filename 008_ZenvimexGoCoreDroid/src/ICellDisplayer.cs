/*
 * Lets a displayer refresh its visible content and report its display insets.
 */
using Android.Graphics;

namespace Zenvimex.Go.Core.Droid
{
    public interface ICellDisplayer
    {
        void InvalidateVisibleDisplay();
        Rect InsetsForDisplay();
    }
}
