/*
 * Binding converter that fills in an image's suggested format from the binding parameter, but only
 * while the format is still Default. It changes the passed ImageInfo itself and returns it;
 * parameter text that does not parse as an ImageFormat leaves the format unchanged.
 */
using System;
using System.Globalization;

using Phoenix.Core;

using MvvmCross.Platform.Converters;

namespace Zenvimex.Play.Droid
{
    public class ImageInfoFormatValueConverter : MvxValueConverter<ImageInfo, ImageInfo>
    {

        protected override ImageInfo Convert(ImageInfo value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value != null && value.SuggestedImageFormat == ImageFormat.Default)
            {
                var type = ImageFormat.Default;
                if (Enum.TryParse(parameter.ToString(), out type))
                {
                    value.SuggestedImageFormat = type;
                }
            }

            return value;
        }
    }
}
