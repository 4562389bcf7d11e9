/*
 * Title-cases the string form of formatted text using the en-AU culture. The text is lowercased
 * first, because ToTitleCase leaves all-capital words unchanged. For example, "THE NIGHT SHIFT"
 * becomes "The Night Shift". Null, or text whose string form is empty, gives null, and the binding
 * culture is ignored.
 */
using System;
using System.Globalization;
using Cirrious.CrossCore.Converters;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
	public class TitleCaseFormattedStringValueConverter : MvxValueConverter<IFormattedText, string>
	{
		#region implemented abstract members of MvxValueConverter

		protected override string Convert (IFormattedText value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			if (value != null)
			{
				var stringValue = value.ToString();
				if (!string.IsNullOrEmpty(stringValue))
				{
					TextInfo ti = new CultureInfo("en-AU", false).TextInfo;

					if (ti != null)
					{
						return ti.ToTitleCase(stringValue.ToLower());
					}
				}
			}

			return null;
		}

		#endregion
	}
}
