// Stand-in for MvvmCross 5 (MvvmCross.Core.Platform): the object <-> string dictionary conversions
// behind MvxBundle and the Init(...) parameter passing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Core.Platform
{
    public static class MvxSimplePropertyDictionaryExtensionMethods
    {
        /// <summary>
        /// The public readable properties of <paramref name="input"/> as invariant strings; a string
        /// dictionary is copied as it is.
        /// </summary>
        public static IDictionary<string, string> ToSimplePropertyDictionary(this object input)
        {
            var result = new Dictionary<string, string>();
            if (input == null)
            {
                return result;
            }

            // A string dictionary is copied into a new dictionary here, unlike MvvmCross, which
            // returns an IDictionary<string, string> input itself.
            if (input is IEnumerable<KeyValuePair<string, string>> pairs)
            {
                foreach (var pair in pairs)
                {
                    result[pair.Key] = pair.Value;
                }

                return result;
            }

            if (input is IDictionary dictionary)
            {
                foreach (DictionaryEntry entry in dictionary)
                {
                    result[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToInvariantString(entry.Value);
                }

                return result;
            }

            var type = input.GetType();
            if (type.IsPrimitive || type.IsEnum || input is string)
            {
                MvxTrace.Warning("A {0} has no properties to write into a bundle", type.Name);
                return result;
            }

            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                {
                    result[property.Name] = ToInvariantString(property.GetValue(input));
                }
            }

            return result;
        }

        public static T Read<T>(this IDictionary<string, string> data)
            where T : new()
        {
            return (T)data.Read(typeof(T));
        }

        /// <summary>
        /// Constructs a <paramref name="type"/> and sets each public writable property that has a
        /// value in <paramref name="data"/>.
        /// </summary>
        public static object Read(this IDictionary<string, string> data, Type type)
        {
            var result = Activator.CreateInstance(type);
            if (data == null)
            {
                return result;
            }

            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanWrite || property.SetMethod == null || !property.SetMethod.IsPublic || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                if (data.TryGetValueIgnoringCase(property.Name, out var text))
                {
                    property.SetValue(result, ParseOrTrace(text, property.PropertyType, property.Name, type.Name));
                }
            }

            return result;
        }

        /// <summary>
        /// The arguments for <paramref name="parameters"/> read by parameter name; a missing value
        /// gives the parameter's default value, or the type's default.
        /// </summary>
        public static IEnumerable<object> CreateArgumentList(this IDictionary<string, string> data, IEnumerable<ParameterInfo> parameters, string debugText)
        {
            var arguments = new List<object>();
            foreach (var parameter in parameters)
            {
                if (data != null && data.TryGetValueIgnoringCase(parameter.Name, out var text))
                {
                    arguments.Add(ParseOrTrace(text, parameter.ParameterType, parameter.Name, debugText));
                }
                else if (parameter.HasDefaultValue)
                {
                    // An optional parameter gets its declared default here, unlike MvvmCross,
                    // which passes Type.Missing for it.
                    arguments.Add(MvxParameterDefaults.DefaultArgument(parameter));
                }
                else
                {
                    MvxTrace.Trace("No value for parameter {0} of {1}; passing the default", parameter.Name, debugText);
                    arguments.Add(MvxStringToTypeParser.DefaultOf(parameter.ParameterType));
                }
            }

            return arguments;
        }

        internal static bool TryGetValueIgnoringCase(this IDictionary<string, string> data, string key, out string value)
        {
            if (data.TryGetValue(key, out value))
            {
                return true;
            }

            // This case-insensitive fallback is the stub's own; MvvmCross looks values up by the
            // exact property or parameter name.
            foreach (var pair in data.Where(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)))
            {
                value = pair.Value;
                return true;
            }

            value = null;
            return false;
        }

        private static object ParseOrTrace(string text, Type type, string name, string debugText)
        {
            if (!MvxStringToTypeParser.TryParse(text, type, out var value))
            {
                MvxTrace.Warning("Cannot read '{0}' as {1} for {2} of {3}; using the default", text, type.Name, name, debugText);
            }

            return value;
        }

        private static string ToInvariantString(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is DateTime dateTime)
            {
                return dateTime.ToString("o", CultureInfo.InvariantCulture);
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
