/*
 * Title-cases a string with the en-AU culture, lowercasing it first so that all-capital words are
 * recapitalised. For example, "BREAKING NEWS" becomes "Breaking News". Null or empty input gives
 * null, not an empty string, and the binding culture is ignored.
 */
using System;
using System.Globalization;
using Cirrious.CrossCore.Converters;

namespace Zenvimex.Play.Droid
{
	public class TitleCaseValueConverter : MvxValueConverter<string, string>
	{
		#region implemented abstract members of MvxValueConverter

		protected override string Convert (string value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			if (!string.IsNullOrEmpty(value))
			{
				TextInfo ti = new CultureInfo("en-AU", false).TextInfo;

				if (ti != null)
				{
					return ti.ToTitleCase(value.ToLower());
				}
			}

			return null;
		}

		#endregion



	}
}
