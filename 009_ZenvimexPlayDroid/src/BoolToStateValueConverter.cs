/*
 * Binding converter that shows true as the text "ON" and false as "OFF".
 */
using System;
using System.Globalization;

using MvvmCross.Platform.Converters;

namespace Zenvimex.Play.Droid
{
    public class BoolToStateValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return value ? "ON" : "OFF";
        }
    }
}
