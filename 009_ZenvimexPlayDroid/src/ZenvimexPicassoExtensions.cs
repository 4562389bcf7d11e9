/*
 * Picasso helpers: a user-agent string built from app and platform properties, a Picasso instance
 * for a context, and an extension that picks the bitmap format for a tile size.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;

using Square.Picasso;
using MvvmCross.Platform;

using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public static class ZenvimexPicassoExtensions
    {
        private static Picasso _instance;
        private static object _lockObject = new object();

        /// <summary>
        /// Custom user agent to pass to picasso to make server requests
        /// </summary>
        private static string UserAgent()
        {
            var platformProperties = Mvx.Resolve<IPlatformProperties>();
            var appProperties = Mvx.Resolve<IApplicationProperties>();

            var productName = appProperties.ProductName.Replace(" ", "");
            // Slash-separated: the product name without spaces, the version, the form factor name
            // passed through ToTitleCase, the upper-cased OS name and the OS version. For example,
            // product "Play Box" makes the string start with "PlayBox/".
            return $"{productName}/{appProperties.Version}/{platformProperties.DeviceFormFactor.ToString().ToTitleCase(' ')}/{platformProperties.OS.ToString().ToUpper()}/{platformProperties.OSVersion}";
        }

        public static Picasso PicassoWithAgent(Context context)
        {
            return Picasso.With(context);
        }

        /// <summary>
        /// Extra-large tiles use 32-bit ARGB with alpha; every other size uses 16-bit RGB 565,
        /// which has no alpha and takes half the memory per pixel.
        /// </summary>
        public static Bitmap.Config ToPicassoBitmapConfig(this TileSizeType sizeType)
        {
            if (sizeType == TileSizeType.XLarge)
            {
                return Bitmap.Config.Argb8888;
            }
            else
            {
                return Bitmap.Config.Rgb565;
            }
        }
    }
}
