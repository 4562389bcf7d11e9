/*
 * Relative layout whose focus search can be overridden. The normal Android result is computed
 * first and offered to an optional listener, which may return a replacement. Otherwise the layout
 * and the default result go to the globally registered navigation controller, used as a focus
 * finder. BaseFocusSearchListener adapts the integer-direction Leanback callback to the typed
 * signature.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Widget;
using Android.Support.V17.Leanback.Widget;
using Android.Views;
using Android.Util;

using Phoenix.Platform.Droid;

using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace Zenvimex.Play.Droid
{
    public abstract class BaseFocusSearchListener : Java.Lang.Object, BrowseFrameLayout.IOnFocusSearchListener
    {
        public abstract View OnFocusSearch(View focused, FocusSearchDirection direction, View defaultFocus);
        /// <summary>
        /// On this path the int direction is cast to the enum and defaultFocus is null.
        /// </summary>
        public View OnFocusSearch(View focused, int direction) => OnFocusSearch(focused, (FocusSearchDirection)direction, null);
    }

    [Register("Zenvimex.Play.Droid.FocusFinderRelativeLayout")]
    public class FocusFinderRelativeLayout : RelativeLayout
    {
        public BaseFocusSearchListener FocusSearchListener { get; set; }
        public FocusFinderRelativeLayout(System.IntPtr ptr, global::Android.Runtime.JniHandleOwnership handle) : base(ptr, handle)
        {
        }

        public FocusFinderRelativeLayout(Context context) : this(context, null) { }
        public FocusFinderRelativeLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public FocusFinderRelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) {
        }

        public override View FocusSearch(FocusSearchDirection direction)
        {
            return base.FocusSearch(direction);
        }

        public override View FocusSearch(View focused, FocusSearchDirection direction)
        {
            var defaultView = base.FocusSearch(focused, direction);

            if (FocusSearchListener != null)
            {
                // A null return does not end the search; it falls through to the navigation
                // controller.
                var replacementView = FocusSearchListener.OnFocusSearch(focused, direction, defaultView);
                if (replacementView != null)
                {
                    return replacementView;
                }
            }

            return (Mvx.Resolve<IGlobalNavigationController>() as IPhxFocusFinder).FocusSearch(this, direction, defaultView);
        }
    }
}
