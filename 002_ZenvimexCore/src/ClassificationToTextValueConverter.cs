/*
 * Turns a classification category into a bracketed rating label for binding, such as "(MA15+)" for
 * MA15_PLUS and "(R)" for R18_PLUS, and gives an empty string for any unlisted value.
 */
using System;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class ClassificationToTextValueConverter : MvxValueConverter<ClassificationCategory, string>
	{
		protected override string Convert(ClassificationCategory value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
		{
			var result = string.Empty;
			switch (value)
			{
				case ClassificationCategory.G:
					result = "(G)";
					break;
				case ClassificationCategory.PG:
					result = "(PG)";
					break;
				case ClassificationCategory.AV:
					result = "(AV)";
					break;
				case ClassificationCategory.M:
					result = "(M)";
					break;
				case ClassificationCategory.MA15_PLUS:
					result = "(MA15+)";
					break;
				case ClassificationCategory.R18_PLUS:
					result = "(R)";
					break;
				case ClassificationCategory.NONE:
					// Convert.ToBoolean turns a null parameter into false, so an unset parameter
					// shows "(NC)" and only a parameter that converts to true hides it.
					if (!System.Convert.ToBoolean(parameter))
						result = "(NC)";
					break;
				default:
					break;
			}
			return result;
		}
	}
}
