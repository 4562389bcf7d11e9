using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
    //Native ImageView it TV is of variable aspect ratio
    [Register("Zenvimex.Play.Droid.PocketImageView")]
    public class PocketImageView : ImageView
    {
        /// <summary>
        /// Pocket coordinates are given in 1920x1080 screen space and scaled to the bitmap's real
        /// size.
        /// </summary>
        const float SCREEN_WIDTH = 1920f;
        const float SCREEN_HEIGHT = 1080f;

        ImageView _pocket;
        float _pocketWidth;
        float _pocketHeight;
        float _pocketX;
        float _pocketY;

        public PocketImageView(IntPtr ptr, JniHandleOwnership handle) : base(ptr, handle) { }

        public PocketImageView(Context context) : base(context) { Initialize(context); }

        public PocketImageView(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(context); }

        public PocketImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Initialize(context); }

        void Initialize(Context context)
        {
            //Native initialise if required
        }

        public override void SetImageBitmap(Bitmap bm)
        {
            base.SetImageBitmap(bm);
            UpdatePocketBitmap(bm);
        }

        /// <summary>
        /// Only bitmap drawables update the pocket; any other drawable type leaves the previous
        /// pocket image in place.
        /// </summary>
        public override void SetImageDrawable(Drawable drawable)
        {
            base.SetImageDrawable(drawable);
            if (drawable is BitmapDrawable)
            {
                UpdatePocketBitmap((drawable as BitmapDrawable).Bitmap);
            }
        }

        /// <summary>
        /// Width, height, x and y are in 1920x1080 screen units. The pocket refreshes only on the
        /// next image set.
        /// </summary>
        public void SetPocket(ImageView pocket, float pocketWidth, float pocketHeight, float pocketX, float pocketY)
        {
            _pocket = pocket;
            _pocketWidth = pocketWidth;
            _pocketHeight = pocketHeight;
            _pocketX = pocketX;
            _pocketY = pocketY;
        }

        void UpdatePocketBitmap(Bitmap bm)
        {
            // No pocket, nothing to do
            if (_pocket == null)
            {
                return;
            }

            //Update the pocket with the appropriate portion of bitmap
            if (bm != null)
            {
                // A fresh ARGB bitmap is created for each image, sized to the pocket in pixels.
                var pocket = Bitmap.CreateBitmap((int)_pocketWidth, (int)_pocketHeight, Bitmap.Config.Argb8888);

                //New canvas to draw into
                var canvas = new Android.Graphics.Canvas(pocket);

                //Mask the bitmap to the required colours
                var paint = new Paint();
                paint.Dither = true;
                // The lighting filter multiplies each channel by 36/255, darkening the artwork to
                // about 14% brightness.
                paint.SetColorFilter(new LightingColorFilter(new Color(36, 36, 36), 0));

                // For example, a 960x540 bitmap gives a ratio of 0.5, so a pocket at x=200 with
                // width 400 reads source pixels 100 to 300.
                var xRatio = bm.Width / SCREEN_WIDTH;
                var yRatio = bm.Height / SCREEN_HEIGHT;

                //Copy the portion of the bitmap spancified into the requested aspect ratio pocket
                var sourceRect = new Rect(
                    (int)(_pocketX * xRatio),
                    (int)(_pocketY * yRatio),
                    (int)(_pocketWidth * xRatio),
                    (int)(_pocketHeight * yRatio)
                );

                // Android rect (left, top, right, bottom)
                sourceRect.Right = sourceRect.Right + sourceRect.Left;
                // The Rect was built with width and height in the right and bottom slots, so they
                // are converted to edges here.
                sourceRect.Bottom = sourceRect.Top + sourceRect.Bottom;

                var destRect = new Rect(0, 0, (int)_pocketWidth, (int)_pocketHeight);
                canvas.DrawBitmap(bm, sourceRect, destRect, paint);

                //Create a mask for a bottom gradient
                var bottomGradient = new Paint();
                // DstIn keeps the destination scaled by the gradient alpha, fading from
                // transparent at the top to opaque at the bottom.
                bottomGradient.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.DstIn));
                var bottomShader = new LinearGradient(
                    0,
                    0,
                    0,
                    _pocketHeight,
                    new Color(0, 0, 0, 0),
                    new Color(0, 0, 0, 255),
                    Shader.TileMode.Clamp);
                bottomGradient.SetShader(bottomShader);
                bottomGradient.Dither = true;

                //Draw the gradient over the top of everything, just partially hiding the resulting alpha blend works fast
                canvas.DrawRect(0f, 0f, (int)_pocketWidth, (int)_pocketHeight, bottomGradient);

                // Each call hands a newly allocated bitmap to the pocket view.
                _pocket.SetImageBitmap(pocket);
            }
            else
            {
                //Bitmap is null, clear the pocket and get rid of any image
                _pocket.SetImageBitmap(null);
            }
        }
    }
}
