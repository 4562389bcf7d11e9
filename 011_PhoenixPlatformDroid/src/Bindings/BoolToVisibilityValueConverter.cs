using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Platform.Converters;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// True shows a view, false takes it out of the layout (gone); a true parameter turns the rule
    /// round (true hides).
    /// </summary>
    public class BoolToVisibilityValueConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            var inverted = parameter is bool flag ? flag : parameter is string text && bool.TryParse(text, out flag) && flag;
            return value != inverted ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
