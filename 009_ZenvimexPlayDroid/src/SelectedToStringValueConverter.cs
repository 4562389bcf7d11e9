/*
 * Turns a selection flag into display text: false gives "No" and true gives "Yes".
 */
using MvvmCross.Platform.Converters;
using System;
using System.Globalization;

namespace Zenvimex.Play.Droid
{
    public class SelectedToStringValueConverter : MvxValueConverter<bool, string>
    {
		protected override string Convert(bool value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!value)
			{
				return "No";
			}

			return "Yes";
		}
    }
}
