/*
 * Maps a flag to view opacity: true dims the view to 0.4 alpha, and false keeps it fully opaque at
 * 1.0.
 */
using System;

using MvvmCross.Platform.Converters;
using System.Globalization;

namespace Zenvimex.Play.Droid
{
    public class EntitlementToAlphaValueConverter : MvxValueConverter<bool, float>
    {
        protected override float Convert(bool value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value)
            {
                return 0.4f;
            }

            return 1.0f;
        }
    }
}
