/*
 * Turns a double progress value into a visibility keyword. Positive progress gives "visible";
 * zero, negative or NaN gives "gone".
 */
using System;

using Cirrious.CrossCore.Converters;

namespace Zenvimex.Play.Droid
{
	public class DoubleStartoverProgressValueConverter : MvxValueConverter<double, string>
	{
		#region implemented abstract members of MvxValueConverter

		protected override string Convert (double value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			return value > 0 ? "visible" : "gone";
		}

		#endregion
	}
}
