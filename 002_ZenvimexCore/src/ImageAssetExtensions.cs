using System;
using System.Xml.Linq;

using Phoenix.Core;

using Newtonsoft.Json.Linq;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core
{
    public static class ImageAssetExtensions
    {
        /// <summary>
        /// Missing attributes read as an empty string, so StartsWith never sees null, and an absent
        /// image is typed remote with an empty URL.
        /// </summary>
        public static void ParseAssetImages(this IImageAsset asset, XElement xasset)
        {
            var imageDefault = xasset.Attribute("image").ValueOrDefault("");
            var imageDefaultIsLocal = (imageDefault.StartsWith("local://", StringComparison.CurrentCultureIgnoreCase)) ? (int)ImageSourceType.LOCAL : (int) ImageSourceType.REMOTE;

            var portraitDefault = xasset.Attribute("portraitImage").ValueOrDefault("");
            var portraitDefaultIsLocal = (portraitDefault.StartsWith("local://", StringComparison.CurrentCultureIgnoreCase)) ? (int)ImageSourceType.LOCAL : (int) ImageSourceType.REMOTE;


            var landscapeDefault = xasset.Attribute("landscapeImage").ValueOrDefault("");
            var landscapeDefaultIsLocal = (landscapeDefault.StartsWith("local://", StringComparison.CurrentCultureIgnoreCase)) ? (int)ImageSourceType.LOCAL : (int) ImageSourceType.REMOTE;


            var widescreenDefault = xasset.Attribute("widescreenImage").ValueOrDefault("");
            var widescreenDefaultIsLocal = (widescreenDefault.StartsWith("local://", StringComparison.CurrentCultureIgnoreCase)) ? (int)ImageSourceType.LOCAL : (int) ImageSourceType.REMOTE;

            // Each URL is read from the attribute a second time. It gives the same value that was
            // classified above.
            asset.DefaultImage = new ImageInfo
            {
                ImageSource = new ZenvimexImageSource(imageDefaultIsLocal),
                ImageUrl = xasset.Attribute("image").ValueOrDefault("")
            };

            asset.PortraitImage = new ImageInfo
            {
                ImageSource = new ZenvimexImageSource(portraitDefaultIsLocal),
                ImageUrl = xasset.Attribute("portraitImage").ValueOrDefault("")
            };

            asset.LandscapeImage = new ImageInfo
            {
                ImageSource = new ZenvimexImageSource(landscapeDefaultIsLocal),
                ImageUrl = xasset.Attribute("landscapeImage").ValueOrDefault("")
            };

            asset.WidescreenImage = new ImageInfo
            {
                ImageSource = new ZenvimexImageSource(widescreenDefaultIsLocal),
                ImageUrl = xasset.Attribute("widescreenImage").ValueOrDefault("")
            };

            // Prioritise portrait images for movies etc (4), landscape images for everyone else
            string portraitContextImage = ((asset as IPhxAsset).ContentType == PhxContentItemType.MOVIE) ? xasset.Attribute("portraitImage").ValueOrDefault(xasset.Attribute("image").ValueOrDefault("")) : xasset.Attribute("landscapeImage").ValueOrDefault(xasset.Attribute("image").ValueOrDefault(""));

            // Despite its name, this holds the landscape URL for non-movie content. It is
            // classified separately because it may differ from each slot above.
            var contextImageIsLocal = (portraitContextImage.StartsWith("local://", StringComparison.CurrentCultureIgnoreCase)) ? (int)ImageSourceType.LOCAL : (int) ImageSourceType.REMOTE;

            // Example: a MOVIE with only image="a" gets context image "a". A MOVIE with
            // portraitImage="p" gets "p".
            asset.Image = new ImageInfo
            {
                ImageSource = new ZenvimexImageSource(contextImageIsLocal),
                ImageUrl = portraitContextImage
            };
        }

        /// <summary>
        /// This mirrors the XML overload, reading JSON properties by the same names in the same
        /// order of steps.
        /// </summary>
        public static void ParseAssetImages(this IImageAsset asset, JObject jasset)
        {
            int imageDefault = jasset["image"].ValueOrDefault("").StartsWith("local://", StringComparison.CurrentCultureIgnoreCase) ? (int)ImageSourceType.LOCAL : (int)ImageSourceType.REMOTE;
            int portraitDefault = jasset["portraitImage"].ValueOrDefault("").StartsWith("local://", StringComparison.CurrentCultureIgnoreCase) ? (int)ImageSourceType.LOCAL : (int)ImageSourceType.REMOTE;
            int landscapeDefault = jasset["landscapeImage"].ValueOrDefault("").StartsWith("local://", StringComparison.CurrentCultureIgnoreCase) ? (int)ImageSourceType.LOCAL : (int)ImageSourceType.REMOTE;
            int widescreenDefault = jasset["widescreenImage"].ValueOrDefault("").StartsWith("local://", StringComparison.CurrentCultureIgnoreCase) ? (int)ImageSourceType.LOCAL : (int)ImageSourceType.REMOTE;

            asset.DefaultImage = new ImageInfo()
            {
                ImageSource = new ZenvimexImageSource(imageDefault),
                ImageUrl = jasset["image"].ValueOrDefault("")
            };

            asset.PortraitImage = new ImageInfo()
            {
                ImageSource = new ZenvimexImageSource(portraitDefault),
                ImageUrl = jasset["portraitImage"].ValueOrDefault("")
            };

            asset.LandscapeImage = new ImageInfo()
            {
                ImageSource = new ZenvimexImageSource(landscapeDefault),
                ImageUrl = jasset["landscapeImage"].ValueOrDefault("")
            };

            asset.WidescreenImage = new ImageInfo()
            {
                ImageSource = new ZenvimexImageSource(widescreenDefault),
                ImageUrl = jasset["widescreenImage"].ValueOrDefault("")
            };

            // Prioritise portrait images for movies etc (4), landscape images for everyone else
            string defaultImage = ((asset as IPhxAsset).ContentType == PhxContentItemType.MOVIE) ? jasset["portraitImage"].ValueOrDefault(jasset["image"].ValueOrDefault("")) : jasset["landscapeImage"].ValueOrDefault(jasset["image"].ValueOrDefault(""));

            // The context URL is classified on its own, just as in the XML overload.
            var defaultImageIsLocal = (defaultImage.StartsWith("local://", StringComparison.CurrentCultureIgnoreCase)) ? (int)ImageSourceType.LOCAL : (int)ImageSourceType.REMOTE;

            // For non-movies this is the landscape URL, falling back to the plain image value.
            asset.Image = new ImageInfo()
            {
                ImageSource = new ZenvimexImageSource(defaultImageIsLocal),
                ImageUrl = defaultImage
            };
        }
    }
}
