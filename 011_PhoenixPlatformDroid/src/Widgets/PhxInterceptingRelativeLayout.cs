using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A relative layout that sees every touch on it before its children do: when
    /// OnInterceptTouchEvent takes the touch, the layout handles it itself; otherwise the first child
    /// that handles it gets it (the layout last).
    /// </summary>
    public class PhxInterceptingRelativeLayout : RelativeLayout
    {
        public PhxInterceptingRelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected PhxInterceptingRelativeLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (!OnInterceptTouchEvent(e))
            {
                for (var index = ChildCount - 1; index >= 0; index--)
                {
                    var child = GetChildAt(index);
                    if (child.Visibility == ViewStates.Visible && child.DispatchTouchEvent(e))
                    {
                        return true;
                    }
                }
            }

            return base.DispatchTouchEvent(e);
        }
    }
}
