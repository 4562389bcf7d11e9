/*
 * Returns "gone" only for the PRIVACY_ALLOW_REC_OUTSIDE_PACKAGE key; any other string, including
 * null, gives "visible".
 */
using Zenvimex.Core;
using MvvmCross.Platform.Converters;
using System;
using System.Globalization;

namespace Zenvimex.Play.Droid
{
    public class HideViewForKeyValueConverter : MvxValueConverter<string, string>
    {
		protected override string Convert(string value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (value == ZenvimexAppCopy.PRIVACY_ALLOW_REC_OUTSIDE_PACKAGE)
			{
				return "gone";
			}

			return "visible";
		}
    }
}
