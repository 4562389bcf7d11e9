/*
 * Relative layout that forwards InvalidateVisibleDisplay to each direct child that implements
 * ICellDisplayer, and reports an empty Rect as its display insets.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    public class CatalogHolderRelativeLayout : RelativeLayout, ICellDisplayer
    {
        public CatalogHolderRelativeLayout(IntPtr ptr, JniHandleOwnership handle)
            : base(ptr, handle)
        {
        }

        public CatalogHolderRelativeLayout(Context context) : this(context, null)
        {
        }

        public CatalogHolderRelativeLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public CatalogHolderRelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        public void InvalidateVisibleDisplay()
        {
            try
            {
                for (int i = 0; i < this.ChildCount; i++)
                {
                    // Only direct children are visited, so deeper displayers are reached only if a
                    // child forwards in turn. An exception from any child ends the loop and is
                    // swallowed.
                    if (this.GetChildAt(i) is ICellDisplayer d) d.InvalidateVisibleDisplay();
                }
            }
            catch (Exception e)
            {
                // ignored
            }
        }

         public Rect InsetsForDisplay()
        {
            // A new Rect has all four edges at zero, so no insets are reported.
            return new Rect();
        }
    }
}
