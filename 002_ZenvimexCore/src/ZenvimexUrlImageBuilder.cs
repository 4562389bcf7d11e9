using System;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Builds the URL of an image at a requested size. Headend images are asked for at that width
    /// (and height, when given) through "w" and "h" query parameters; relative paths are resolved
    /// against the headend, or against the content discovery image host for discovery images.
    /// Local images (shipped with the app) are returned unchanged.
    /// </summary>
    public partial class ZenvimexUrlImageBuilder : ISizeImageLoader
    {
        public const string LOCAL_PREFIX = "local://";

        public string GetUrl(ImageInfo image, int width)
        {
            return GetUrl(image, width, 0);
        }

        public string GetUrl(ImageInfo image, int width, int height)
        {
            if (image == null || string.IsNullOrEmpty(image.ImageUrl))
            {
                return "";
            }

            var url = image.ImageUrl;
            var provider = image.ImageSource != null ? image.ImageSource.Provider() : ZenvimexImageSource.SWITCH_SOURCE;

            if (provider == ZenvimexImageSourceType.LOCAL_FILE || url.StartsWith(LOCAL_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                return url;
            }

            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                IEndPoint endPoint = provider == ZenvimexImageSource.DISCO_SOURCE
                    ? Mvx.Resolve<IContentDiscoveryImageEndpoint>() as IEndPoint
                    : Mvx.Resolve<IEndPoint>();
                if (endPoint != null)
                {
                    url = endPoint.SecureServerBase(url.TrimStart('/'));
                }
            }

            if (width > 0)
            {
                url = AppendQueryParameter(url, "w", width.ToString());
            }
            if (height > 0)
            {
                url = AppendQueryParameter(url, "h", height.ToString());
            }
            return url;
        }

        static string AppendQueryParameter(string url, string key, string value)
        {
            var separator = url.Contains("?") ? "&" : "?";
            return url + separator + Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value);
        }
    }
}
