/*
 * Strips any run of trailing pipe and space characters from display text. For example, "Drama |
 * Comedy | " becomes "Drama | Comedy". Null and empty input are returned as they are.
 */
using Cirrious.CrossCore.Converters;
using System;

namespace Zenvimex.Play.Droid
{
	public class RemoveTrailingSeparatorValueConverter : MvxValueConverter<string, string>
	{
		#region implemented abstract members of MvxValueConverter

		protected override string Convert (string value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			if (!string.IsNullOrEmpty (value))
				return value.TrimEnd ('|', ' ');
			else
				return value;
		}

		#endregion



	}
}
