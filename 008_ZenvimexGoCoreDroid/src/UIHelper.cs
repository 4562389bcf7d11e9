/*
 * Static display helpers. They read the full physical display size through reflection and the
 * usable app area, take the difference as the navigation bar's size, and cache its height for
 * NavigationBarHeight to return. They also build system UI flags for immersive fullscreen and load
 * the app's text font from assets on first use. NavigationBarHeight returns 0 until
 * SetNavigationBarHeight has found a bar.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.OS;
using Android.Util;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Java.Lang.Reflect;
using Android.Graphics.Drawables;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
	public class UIHelper
	{
		/// <summary>
		/// Cached navigation bar size in pixels; 0 means it has not been measured yet or no bar was
		/// found.
		/// </summary>
		private static int _navBarHeight = 0;
		protected static Typeface _font;

		public static Point GetRawDisplaySize(Display display)
		{ 
			int realWidth = 0, realHeight = 0;

			// Get real width and height with OS API '16+'
			if((int)Build.VERSION.SdkInt == (int)BuildVersionCodes.JellyBean)
			{
				Java.Lang.Reflect.Method mGetRawH = display.Class.GetMethod ("getRawHeight");
				Java.Lang.Reflect.Method mGetRawW = display.Class.GetMethod ("getRawWidth");

				realHeight = (int)mGetRawH.Invoke(display);
				realWidth = (int)mGetRawW.Invoke(display);
			}
			else // Get real width and height with OS API '17+'
			{
				Point mSize = new Point();
				Java.Lang.Reflect.Method mGetRealSize = display.Class.GetMethod ("getRealSize", mSize.Class);

				// getRealSize fills the passed Point in place.
				mGetRealSize.Invoke (display, mSize);

				realHeight = mSize.Y;
				realWidth = mSize.X;
			}

			return new Point(realWidth, realHeight);
		}

		public static Point GetDisplaySize(Display display)
		{
			Point mSize = new Point();
			display.GetSize(mSize); 
			return mSize;
		}

		public static Point GetNavigationSize(Display display)
		{
			Point rawDisplay = GetRawDisplaySize (display);
			Point screenDisplay = GetDisplaySize (display);

			// For example, a raw 1080x1920 display with a 1080x1794 app area gives (0, 126).
			return new Point(rawDisplay.X - screenDisplay.X, rawDisplay.Y - screenDisplay.Y);
		}

		public static int NavigationBarHeight()
		{
			return _navBarHeight;
		}

		public static void SetNavigationBarHeight(Display display)
		{
			// Measures only while no positive value is cached, so the first bar found is kept and
			// later calls skip the reflection.
			if (_navBarHeight <= 0) {
				var navSize = GetNavigationSize (display);
				_navBarHeight = navSize.Y;
				// A bar at the side shows up only as a width difference, so that width is used
				// when the heights match.
				if(_navBarHeight == 0 && navSize.X > 0)
					_navBarHeight = navSize.X;
			}
		}

		public static int FullscreenNoNavFlags()
		{
			int flags = (int)(SystemUiFlags.HideNavigation |
				SystemUiFlags.Fullscreen);

			// ImmersiveSticky is added only from API level 19; lower levels get plain
			// hidden-navigation fullscreen.
			if ((int)Build.VERSION.SdkInt >= 19) {
				flags |= (int)SystemUiFlags.ImmersiveSticky;
			}

			return flags;
		}

		public static int FullscreenNavFlags()
		{
			int flags = (int)(SystemUiFlags.HideNavigation |
				SystemUiFlags.Fullscreen);

			if ((int)Build.VERSION.SdkInt >= 19) {
				flags |= (int)SystemUiFlags.ImmersiveSticky;
			}

			return flags;
		}

		public static Typeface Font
		{
			get
			{
				// The font is created from the asset file on first read and then reused.
				if (_font == null)
					_font = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "ZenvimexText-Regular.otf");

				return _font;
			}
		}
	}
}
