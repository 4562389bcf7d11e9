/*
 * Draws a lock indicator: a FrameLayout filled with the dark overlay colour, with a centred lock
 * icon at 70% opacity whose size comes from dimension resources.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace Zenvimex.Play.Droid
{
    [Register("Zenvimex.Play.Droid.LockOverlay")]
    public class LockOverlay : FrameLayout
    {
        /// <summary>
        /// This JNI-handle constructor skips Initialize; only the three Context constructors add
        /// the background and the icon.
        /// </summary>
        public LockOverlay(IntPtr ptr, JniHandleOwnership handle) : base(ptr, handle) { }

        public LockOverlay(Context context) : base(context) { Initialize(context); }

        public LockOverlay(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(context); }

        public LockOverlay(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Initialize(context); }

        private void Initialize(Context context)
        {
            SetBackgroundColor(new Color(ContextCompat.GetColor(context, Resource.Color.overlayDarkColor)));

            var lockImage = new ImageView(context);
            lockImage.Alpha = 0.7f;
            lockImage.SetImageResource(Resource.Drawable.ic_locked);

            // Width and height come from dimension resources converted to whole pixels, so the
            // icon keeps a fixed size however large the overlay is.
            var layoutParams =
                new LayoutParams(
                    context.Resources.GetDimensionPixelSize(Resource.Dimension.overlayLockImageSizeWidth),
                    context.Resources.GetDimensionPixelSize(Resource.Dimension.overlayLockImageSizeHeight));
            layoutParams.Gravity = GravityFlags.Center;
            AddView(lockImage, layoutParams);
        }
    }
}
