/*
 * Binding converter that returns the same ImageInfo, setting its SuggestedWidth from the binding
 * parameter when that parameter is a double.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Phoenix.Client.Platform.Droid.TV
{
    public class ImageInfoSuggestedWidthValueConverter : MvxValueConverter<ImageInfo, ImageInfo>
    {
        protected override ImageInfo Convert(ImageInfo value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value != null && parameter is double)
            {
                // This changes the bound object in place, and the cast truncates, so 320.7 becomes
                // 320.
                value.SuggestedWidth = (int)System.Convert.ToDouble(parameter);
            }

            return value;
        }
    }
}
