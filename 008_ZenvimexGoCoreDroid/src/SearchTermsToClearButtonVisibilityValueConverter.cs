/*
 * Gives "visible" for the clear button when the search-term list has at least one entry, and
 * "gone" when the list is empty.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Platform.Converters;
using System.Globalization;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
	public class SearchTermsToClearButtonVisibilityValueConverter: MvxValueConverter<IList<Selection<ISearchTerm>>, string>
	{
		protected override string Convert(IList<Selection<ISearchTerm>> value, Type targetType, object parameter, CultureInfo culture)
		{
			return (value.Count == 0) ? "gone" : "visible";
		}

	}

}
