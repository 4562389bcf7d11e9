/*
 * A grey frame with the File_lock image centred on it at 70% opacity. The image's size comes from
 * the lockImageWidth and lockImageHeight dimensions.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Widget;
using Android.Util;
using Android.Runtime;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// Register gives the class this Java name so that layout XML can inflate it.
    /// </summary>
    [Register ("Zenvimex.Play.Droid.LockOverlay")]
    public class LockOverlay : FrameLayout
    {
        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java instance, and it does not run
        /// Initialize.
        /// </summary>
        public LockOverlay (System.IntPtr ptr, JniHandleOwnership handle) : base (ptr, handle)
        {

        }

        public LockOverlay(Context context) : base(context)
        {
            Initialize(context);
        }

        public LockOverlay(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public LockOverlay(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            SetBackgroundColor(new Color(ContextCompat.GetColor(context, Resource.Color.DarkerGrey)));
            ImageView imageView = new ImageView(context)
            {
                Alpha = 0.7F
            };
            imageView.SetImageResource(Resource.Drawable.File_lock);
            FrameLayout.LayoutParams fParams = new FrameLayout.LayoutParams(context.Resources.GetDimensionPixelSize(Resource.Dimension.lockImageWidth), 
                context.Resources.GetDimensionPixelSize(Resource.Dimension.lockImageHeight))
            {
                Gravity = Android.Views.GravityFlags.Center
            };
            this.AddView(imageView, fParams);
        }
    }
}
