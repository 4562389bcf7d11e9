using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Phoenix.Core
{
    /// <summary>
    /// Small text helpers, usable as StringUtilities.X(text) or as text.X().
    /// </summary>
    public static partial class StringUtilities
    {
        /// <summary>
        /// Capitalises each word of the text, words being split on <paramref name="separator"/>.
        /// Words split on a space stay apart ("kids movies" gives "Kids Movies"); words split on
        /// any other separator are joined ("NETWORK_ERROR" with '_' gives "NetworkError"). Null
        /// gives an empty string.
        /// </summary>
        public static string ToTitleCase(this string text, char separator = ' ')
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var words = text
                .Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(ToProper);
            return string.Join(separator == ' ' ? " " : string.Empty, words);
        }

        /// <summary>
        /// Upper-cases the first letter and lower-cases the rest: "HIGH" gives "High".
        /// </summary>
        public static string ToProper(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            return text.Substring(0, 1).ToUpper(CultureInfo.InvariantCulture) + text.Substring(1).ToLower(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text, or <paramref name="defaultValue"/> when it is null or empty.
        /// </summary>
        public static string ValueOrDefault(this string text, string defaultValue)
        {
            return string.IsNullOrEmpty(text) ? defaultValue : text;
        }

        /// <summary>
        /// The text read as <typeparamref name="T"/> (an enum by name, a number, a date ...);
        /// <paramref name="defaultValue"/> when the text is missing or does not fit the type.
        /// </summary>
        public static T ValueOrDefault<T>(this string text, T defaultValue)
        {
            return ValueConversion.Convert(text, defaultValue);
        }

        /// <summary>
        /// The value held within [min, max].
        /// </summary>
        public static double Clamp(this double value, double min, double max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        /// <summary>
        /// The text encoded as UTF-8.
        /// </summary>
        public static byte[] ToBytes(this string text)
        {
            return Encoding.UTF8.GetBytes(text ?? string.Empty);
        }
    }
}
