using System;
using Android.Util;
using Android.Views;
using Android.Content;
using Android.Widget;

namespace Zenvimex.Go.Core.Droid
{
	/// <summary>
	/// Takes every touch aimed at its children, so no child inside it ever receives touch events.
	/// </summary>
	public class InterceptingLinearLayout : LinearLayout
	{
		/// <summary>
		/// Handle constructor used by the runtime when the Java peer is created from the Java side.
		/// </summary>
		public InterceptingLinearLayout(IntPtr ptr, Android.Runtime.JniHandleOwnership handle)
			: base(ptr, handle)
		{
		}

		public InterceptingLinearLayout(Context context) : this(context, null)
		{
		}

		public InterceptingLinearLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0)
		{
		}

		/// <summary>
		/// defStyle is accepted but not passed to the base constructor.
		/// </summary>
		public InterceptingLinearLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
		{
		}

        /// <summary>
        /// Returning true for the whole gesture means the layout's own OnTouchEvent handles
        /// everything that starts inside it.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // returning true here intercepts the event preventing the underlying view from receiving it
            // Only the topmost view can intercept the event
            // This is useful when you have a layout that must be non-clickable
            // but you have (a) child element(s) you want touchable
            return true;
        }
    }
}
