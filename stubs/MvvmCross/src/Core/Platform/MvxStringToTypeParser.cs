// Stand-in for MvvmCross 5 (MvvmCross.Core.Platform): MvxStringToTypeParser, which reads the string
// values of bundles back into typed values.
using System;
using System.ComponentModel;
using System.Globalization;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Core.Platform
{
    /// <summary>
    /// A static class in this stub; in MvvmCross 5 MvxStringToTypeParser is an instance class
    /// registered as IMvxStringToTypeParser, and callers can add parsers for further types to it.
    /// </summary>
    public static class MvxStringToTypeParser
    {
        /// <summary>
        /// Parses <paramref name="input"/> as <paramref name="targetType"/> (strings, enums by name or
        /// number, primitives and other types with a type converter, all in the invariant culture).
        /// A null input gives the type's default.
        /// </summary>
        public static bool TryParse(string input, Type targetType, out object result)
        {
            if (targetType == null)
            {
                throw new ArgumentNullException(nameof(targetType));
            }

            if (targetType == typeof(string) || targetType == typeof(object))
            {
                result = input;
                return true;
            }

            var underlying = Nullable.GetUnderlyingType(targetType);
            if (input == null || (underlying != null && input.Length == 0))
            {
                result = DefaultOf(targetType);
                return true;
            }

            var type = underlying ?? targetType;
            try
            {
                if (type.IsEnum)
                {
                    result = Enum.Parse(type, input, true);
                    return true;
                }

                if (type == typeof(bool))
                {
                    result = bool.Parse(input);
                    return true;
                }

                if (type == typeof(Guid))
                {
                    result = Guid.Parse(input);
                    return true;
                }

                if (type == typeof(TimeSpan))
                {
                    result = TimeSpan.Parse(input, CultureInfo.InvariantCulture);
                    return true;
                }

                if (type == typeof(DateTime))
                {
                    result = DateTime.Parse(input, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    return true;
                }

                if (type == typeof(Uri))
                {
                    result = new Uri(input, UriKind.RelativeOrAbsolute);
                    return true;
                }

                if (typeof(IConvertible).IsAssignableFrom(type))
                {
                    result = Convert.ChangeType(input, type, CultureInfo.InvariantCulture);
                    return true;
                }

                var converter = TypeDescriptor.GetConverter(type);
                if (converter != null && converter.CanConvertFrom(typeof(string)))
                {
                    result = converter.ConvertFromInvariantString(input);
                    return true;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is OverflowException || ex is NotSupportedException || ex is InvalidCastException)
            {
                // Falls through to the failure below.
            }

            result = DefaultOf(targetType);
            return false;
        }

        public static object DefaultOf(Type type)
        {
            return MvxParameterDefaults.DefaultOf(type);
        }
    }
}
