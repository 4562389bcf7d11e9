/*
 * Picks the watch button caption from a double progress value. Any positive value reads "Resume";
 * zero, negative or NaN reads "Watch Now".
 */
using System;

using Cirrious.CrossCore.Converters;

namespace Zenvimex.Play.Droid
{
	public class DoubleProgressWatchButtonTitleValueConverter : MvxValueConverter<double, string>
	{
		#region implemented abstract members of MvxValueConverter

		protected override string Convert (double value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			return value > 0 ? string.Format(@"Resume") : @"Watch Now";
		}

		#endregion
	}
}
