/*
 * Shows an image and, once SetPocket has paired it with a second image view, renders a darkened
 * crop of the same bitmap into that view, fading from transparent at the top to opaque at the
 * bottom. Setting a Bitmap, or a Drawable that is a BitmapDrawable, refreshes the pocket. The
 * pocket rectangle is given in a 1920x1080 reference frame and scaled to the bitmap's real size.
 * SetPocket stores values only and does not redraw, so it must come before an image is set.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Zenvimex.Play.Droid
{
	[Register("Zenvimex.Play.Droid.PocketImageView")]
	public class PocketImageView : ImageView
	{
		/// <summary>
		/// Reference frame in which the pocket position and size are expressed; bitmaps of any size
		/// are mapped onto it.
		/// </summary>
		const float SCREEN_WIDTH = 1920;
		const float SCREEN_HEIGHT = 1080;

		private ImageView _pocket;
		private float _pocketWidth;
		private float _pocketHeight;
		private float _pocketX;
		private float _pocketY;

		public PocketImageView(IntPtr ptr, Android.Runtime.JniHandleOwnership handle)
			: base(ptr, handle)
		{
		}

		public PocketImageView(Context context)
			: base(context)
		{
			Initialize(context);
		}

		public PocketImageView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Initialize(context);
		}

		public PocketImageView(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		private void Initialize(Context context)
		{
		}

		public override void SetImageBitmap(Bitmap bm)
		{
			base.SetImageBitmap(bm);
			UpdatePocketBitmap(bm);
		}

		public override void SetImageDrawable(Drawable drawable)
		{
			base.SetImageDrawable(drawable);
			// Other drawable types leave the pocket showing whatever it held before.
			if (drawable is BitmapDrawable)
			{
				UpdatePocketBitmap((drawable as BitmapDrawable).Bitmap);
			}
		}

		/// <summary>
		/// Position and size are in reference-frame pixels; the size is also the pixel size of the
		/// bitmap made for the pocket.
		/// </summary>
		public void SetPocket(ImageView pocket, float pocketWidth, float pocketHeight, float pocketX, float pocketY)
		{
			_pocket = pocket;
			_pocketWidth = pocketWidth;
			_pocketHeight = pocketHeight;
			_pocketX = pocketX;
			_pocketY = pocketY;
		}

		private void UpdatePocketBitmap(Bitmap bm)
		{
			// Without a paired pocket view, setting an image does nothing extra.
			if (_pocket == null) { return; }

			if (bm != null)
			{
				Bitmap pocketBitmap = Bitmap.CreateBitmap((int)_pocketWidth, (int)_pocketHeight, Bitmap.Config.Argb8888);

				var canvas = new Canvas(pocketBitmap);

				var pocketPaint = new Paint();
				pocketPaint.Dither = true;
				// The multiply color scales each RGB channel by 36/255 and adds nothing, dimming
				// the crop to about 14% brightness.
				pocketPaint.SetColorFilter(new LightingColorFilter(new Color(36, 36, 36, 255), 0));

				float bitmapScaleWidth = ((float)bm.Width) / SCREEN_WIDTH;
				float bitmapScaleHeight = ((float)bm.Height) / SCREEN_HEIGHT;

				// Example: a 960x540 bitmap gives scale 0.5; pocket X 100, Y 800, W 400, H 200
				// yields left 50, top 400, and 200 and 100 held in right and bottom.
				var pocketRectSource = new Rect((int)(_pocketX * bitmapScaleWidth), (int)(_pocketY * bitmapScaleHeight), (int)(_pocketWidth * bitmapScaleWidth), (int)(_pocketHeight * bitmapScaleHeight));
				// Right and bottom were filled with width and height, so adding left and top turns
				// them into edges: 250 and 500 in the example.
				pocketRectSource.Right = pocketRectSource.Right + pocketRectSource.Left;
				pocketRectSource.Bottom = pocketRectSource.Top + pocketRectSource.Bottom;
				var pocketRectDestination = new Rect(0, 0, (int)_pocketWidth, (int)_pocketHeight);
				canvas.DrawBitmap (bm, pocketRectSource, pocketRectDestination, pocketPaint);

				var alphaGradientPaint = new Paint();
				// DstIn keeps the drawn crop but multiplies its alpha by the gradient's alpha,
				// fading it without painting any color.
				alphaGradientPaint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.DstIn));

				var alphaGradient = new LinearGradient (0f, 0f, 0f, _pocketHeight, new Color(0, 0, 0, 0), new Color(0, 0, 0, 255), Shader.TileMode.Clamp);
				alphaGradientPaint.SetShader (alphaGradient);
				alphaGradientPaint.Dither = true;

				// draw gradient on top of image
				canvas.DrawRect(0, 0, (int)_pocketWidth, (int)_pocketHeight, alphaGradientPaint);

				_pocket.SetImageBitmap(pocketBitmap);
			}
			else
			{
				// Clearing the main image clears the pocket too.
				_pocket.SetImageBitmap(null);
			}
		}
	}
}
