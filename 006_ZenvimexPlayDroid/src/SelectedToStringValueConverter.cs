/*
 * Turns a boolean into the text "Yes" when true and "No" when false.
 */
using System;
using System.Globalization;
using Cirrious.CrossCore.Converters;

namespace Zenvimex.Play.Droid
{
	public class SelectedToStringValueConverter : MvxValueConverter<bool, string>
    {
		protected override string Convert(bool value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
			if (!value) {
				return "No";
			}
			return "Yes";
		}
	}
}
