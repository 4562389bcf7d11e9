/*
 * Gives full opacity for any positive progress. Zero, negative or NaN progress gives zero opacity,
 * because each of those fails the "> 0" test.
 */
using System;

using Cirrious.CrossCore.Converters;

namespace Zenvimex.Play.Droid
{
	public class DoubleProgressAlphaValueConverter : MvxValueConverter<double, float>
	{
		#region implemented abstract members of MvxValueConverter

		protected override float Convert (double value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			return value > 0 ? 1f : 0f;
		}

		#endregion
	}
}
