using System;
using System.Globalization;

namespace Phoenix.Core
{
    /// <summary>
    /// Reads the text of a setting as the type of its default value, for the ValueOrDefault
    /// helpers on XML and JSON nodes.
    /// </summary>
    internal static partial class ValueConversion
    {
        /// <summary>
        /// Converts <paramref name="text"/> to <typeparamref name="T"/>, or gives
        /// <paramref name="defaultValue"/> when the text is missing or does not fit the type.
        /// Strings are returned as they are; numbers and dates are read with the invariant
        /// culture; booleans also accept 1/0 and yes/no.
        /// </summary>
        public static T Convert<T>(string text, T defaultValue)
        {
            if (text == null)
            {
                return defaultValue;
            }

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type == typeof(string))
            {
                return (T)(object)text;
            }

            var trimmed = text.Trim();
            if (trimmed.Length == 0)
            {
                return defaultValue;
            }

            try
            {
                object result;
                if (type == typeof(bool))
                {
                    switch (trimmed.ToLowerInvariant())
                    {
                        case "true":
                        case "1":
                        case "yes":
                            result = true;
                            break;
                        case "false":
                        case "0":
                        case "no":
                            result = false;
                            break;
                        default:
                            return defaultValue;
                    }
                }
                else if (type.IsEnum)
                {
                    result = Enum.Parse(type, trimmed, true);
                }
                else if (type == typeof(DateTime))
                {
                    result = DateTime.Parse(trimmed, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }
                else if (type == typeof(TimeSpan))
                {
                    result = TimeSpan.Parse(trimmed, CultureInfo.InvariantCulture);
                }
                else if (type == typeof(Guid))
                {
                    result = Guid.Parse(trimmed);
                }
                else
                {
                    result = System.Convert.ChangeType(trimmed, type, CultureInfo.InvariantCulture);
                }
                return (T)result;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
