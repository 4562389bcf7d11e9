using System;
using System.Globalization;
using System.Linq;
using Android.Text;
using MvvmCross.Platform.Converters;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// Turns formatted text (or any value) into what a text view shows: a string, or, when a
    /// character sequence is asked for, a SpannableString carrying the text (whose spans style the
    /// fragments of rich text). Rich text shows its fragments' texts one after another; plain text
    /// its string value; other values their ToString; null nothing (an empty string).
    /// </summary>
    public class AndroidFormattedStringConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = PlainText(value);
            if (targetType != null && targetType != typeof(object) && targetType.IsAssignableFrom(typeof(SpannableString)))
            {
                return new SpannableString(text);
            }

            return text;
        }

        /// <summary>
        /// The text a value shows (see the class).
        /// </summary>
        public static string PlainText(object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case IFormattedText formatted when formatted.IsRichText:
                    return string.Concat(formatted.ContentValue.Fragments.Select(fragment => fragment.Text));
                case IFormattedText formatted:
                    return formatted.StringValue ?? string.Empty;
                default:
                    return value.ToString();
            }
        }
    }
}
