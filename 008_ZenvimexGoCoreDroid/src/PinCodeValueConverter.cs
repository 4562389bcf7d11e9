/*
 * Renders one PIN slot for binding: the parameter is the slot index, and the slot shows a dot when
 * the entered string is longer than that index, otherwise an underscore. For example, "12" shows a
 * dot at slot 1 and an underscore at slot 2. A parameter that is not an int gives an empty string.
 */
using System;
using Android.Views;
using MvvmCross.Platform.Converters;
using System.Globalization;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
	public class PinCodeValueConverter : MvxValueConverter<string, string>
	{
		protected override string Convert(string value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (parameter is int)
			{
				int currentInt = (int)parameter;

				if (value.Length > currentInt )
				{
					return "•";
				}
				else
				{
					return "_";
				}
			}
			else
				return "";
		}
	}

}
