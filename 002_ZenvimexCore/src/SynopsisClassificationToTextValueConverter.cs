/*
 * Maps a classification category to its bare rating label for binding, such as "MA15+" for
 * MA15_PLUS and "R" for R18_PLUS, without brackets.
 */
using System;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class SynopsisClassificationToTextValueConverter : MvxValueConverter<ClassificationCategory, string>
	{
		protected override string Convert(ClassificationCategory value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			var result = string.Empty;
			switch (value)
			{
				case ClassificationCategory.G:
					result = "G";
					break;
				case ClassificationCategory.PG:
					result = "PG";
					break;
				case ClassificationCategory.AV:
					result = "AV";
					break;
				case ClassificationCategory.M:
					result = "M";
					break;
				case ClassificationCategory.MA15_PLUS:
					result = "MA15+";
					break;
				case ClassificationCategory.R18_PLUS:
					result = "R";
					break;
				case ClassificationCategory.NONE:
					// NONE shows "NC" only when the parameter is null or converts to false; any
					// unlisted value gives an empty string.
					if (!System.Convert.ToBoolean(parameter))
						result = "NC";
					break;
				default:
					break;
			}
			return result;
		}
	}
}
