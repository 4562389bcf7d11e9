/*
 * Formats a bool for display as "ON" when true and "OFF" when false, in one direction only.
 */
using System;
using Cirrious.CrossCore.Converters;
using System.Globalization;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// Converts bool to on/off accessibility value
    /// </summary>
    public class BoolToStateValueConverter: MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value)
                return "ON";

            return "OFF";
        }
    }
}
