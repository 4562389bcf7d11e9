/*
 * Formats an integer progress for display by adding a percent sign, so 42 becomes "42%". The value
 * is not clamped.
 */
using MvvmCross.Platform.Converters;
using System;
using System.Globalization;

namespace Zenvimex.Play.Droid
{
    public class ProgressToPercentageValueConverter : MvxValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return string.Format("{0}%", value);
        }
    }
}
