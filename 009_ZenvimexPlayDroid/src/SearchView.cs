/*
 * Two binding converters turn a search state into Android visibility strings. One shows its target
 * only for NoResults, the other only for Error, and every other state gives "gone".
 */
using System;
using Phoenix.Platform.Droid;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;

using MvvmCross.Binding.BindingContext;
using Zenvimex.Core;
using Android.App;
using Android.Content.PM;
using Android.Support.V17.Leanback.Widget;

using Android.Runtime;
using MvvmCross.Platform.Converters;
using System.Globalization;
using MvvmCross.Droid.Views.Attributes;

namespace Zenvimex.Play.Droid
{

    /// <summary>
    /// Visible only when the state is NoResults.
    /// </summary>
    public class SearchStateToLoadingValueConverter : MvxValueConverter<SearchState, string>
    {
        protected override string Convert(SearchState value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == SearchState.NoResults ? "visible" : "gone";
        }
    }

    /// <summary>
    /// Visible only when the state is Error.
    /// </summary>
    public class SearchStateToMessageValueConverter : MvxValueConverter<SearchState, string>
    {
        protected override string Convert(SearchState value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == SearchState.Error ? "visible" : "gone";
        }
    }
}
