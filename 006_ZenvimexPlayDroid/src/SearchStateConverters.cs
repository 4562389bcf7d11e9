/*
 * Converts a search state to an Android visibility string for binding. The loading converter shows
 * its target only while searching, and the message converter shows its target only when there are
 * no results.
 */
using System;
using System.Globalization;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class SearchStateToLoadingValueConverter : MvxValueConverter<SearchState, string>
    {
        protected override string Convert(SearchState value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every state other than Searching yields "gone".
            return value == SearchState.Searching ? "visible" : "gone";
        }
    }

    public class SearchStateToMessageValueConverter : MvxValueConverter<SearchState, string>
    {
        protected override string Convert(SearchState value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == SearchState.NoResults ? "visible" : "gone";
        }
    }
}
