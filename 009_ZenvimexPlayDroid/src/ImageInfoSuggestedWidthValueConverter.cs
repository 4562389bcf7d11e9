/*
 * Binding converter that sets an image's suggested width from the binding parameter, truncating
 * it, so 120.7 becomes 120. Only a boxed double counts; any other parameter leaves the ImageInfo
 * unchanged.
 */
using System;
using System.Globalization;

using Phoenix.Core;

using MvvmCross.Platform.Converters;

namespace Zenvimex.Play.Droid
{
    public class ImageInfoSuggestedWidthValueConverter : MvxValueConverter<ImageInfo, ImageInfo>
    {

        protected override ImageInfo Convert(ImageInfo value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value != null && parameter is double)
            {
                value.SuggestedWidth = (int)System.Convert.ToDouble(parameter);
            }

            return value;
        }
    }
}
