/*
 * Helpers around Picasso: a builder for a "product/version/form factor/OS/OS version" agent
 * string, an accessor for the Picasso instance, and mappings from image format or tile size to a
 * bitmap config.
 */
using System;
using Phoenix.Core;
using Square.Picasso;
using Square.OkHttp;
using Zenvimex.Core;
using Cirrious.CrossCore;

namespace Zenvimex.Play.Droid
{
	public static class PicassoExtensions
	{
		private static object _lockObject = new object ();
		private static Picasso _instance;

		private static string UserAgent() 
		{
			IPlatformProperties platformProperties = Mvx.Resolve<IPlatformProperties> ();
			IApplicationProperties applicationProperties = Mvx.Resolve<IApplicationProperties> ();
			string productName = applicationProperties.ProductName.Replace (" ", "");

			// For example, product "My App" gives "MyApp". The form factor is title-cased and the
			// OS name is upper-cased before joining with "/".
			return string.Format ("{0}/{1}/{2}/{3}/{4}", productName, applicationProperties.Version, platformProperties.DeviceFormFactor.ToString ().ToTitleCase (' '), platformProperties.OS.ToString ().ToUpper (), platformProperties.OSVersion);
		}

		public static Picasso PicassoWithAgent(Android.Content.Context context)
		{
			return Picasso.With (context);
		}

		public static Android.Graphics.Bitmap.Config ToPicassoBitmapConfig(this ImageFormat format)
		{
			// PNG8 and JPEG get RGB_565, which uses 2 bytes per pixel and drops alpha. Every other
			// format keeps ARGB_8888 at 4 bytes per pixel.
			if (format == ImageFormat.PNG8 || format == ImageFormat.JPEG) {
				return Android.Graphics.Bitmap.Config.Rgb565;
			}

			return Android.Graphics.Bitmap.Config.Argb8888;
		}

		public static Android.Graphics.Bitmap.Config ToPicassoBitmapConfig(this TileSizeType sizeType)
		{
			// Only the MasterTopLeft tile gets the full ARGB_8888 config; all other tile sizes use
			// RGB_565.
			if (sizeType == TileSizeType.MasterTopLeft) {
				return Android.Graphics.Bitmap.Config.Argb8888;
			}

			return Android.Graphics.Bitmap.Config.Rgb565;
		}
	}
}
