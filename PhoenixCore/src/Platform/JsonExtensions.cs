using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// Null-safe navigation of JSON documents by dotted paths, such as
    /// <c>settings.GetNodeAtPath("player.stillWatchingTimeout").ValueOrDefault(10)</c>.
    /// </summary>
    public static partial class JsonExtensions
    {
        /// <summary>
        /// The node at a dotted path of property names below this node, such as "a.b.c"; a
        /// segment may index an array, as in "items[2]". Null when any step is missing.
        /// </summary>
        public static JToken GetNodeAtPath(this JToken token, string path)
        {
            if (token == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(path))
            {
                return token;
            }

            var current = token;
            foreach (var segment in path.Split('.'))
            {
                current = Step(current, segment);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        /// <summary>
        /// The nodes a path ending in "[]" lists: "device[]" gives the items of the "device"
        /// array below this node and "[]" the items of this node itself. A single object where a
        /// list was expected counts as a list of one; a missing node gives an empty list.
        /// </summary>
        public static IEnumerable<JToken> GetNodes(this JToken token, string path)
        {
            var listPath = path ?? string.Empty;
            if (listPath.EndsWith("[]", StringComparison.Ordinal))
            {
                listPath = listPath.Substring(0, listPath.Length - 2);
            }

            var node = token.GetNodeAtPath(listPath);
            if (node == null || node.Type == JTokenType.Null)
            {
                return Enumerable.Empty<JToken>();
            }
            if (node is JArray)
            {
                return node.Children().ToList();
            }
            return new List<JToken> { node };
        }

        /// <summary>
        /// The node's value as text; <paramref name="defaultValue"/> when the node is missing or
        /// null.
        /// </summary>
        public static string ValueOrDefault(this JToken token, string defaultValue)
        {
            return token.ValueOrDefault<string>(defaultValue);
        }

        /// <summary>
        /// The node's value as the type of <paramref name="defaultValue"/>; the default when the
        /// node is missing, null, or does not fit the type.
        /// </summary>
        public static T ValueOrDefault<T>(this JToken token, T defaultValue)
        {
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
            {
                return defaultValue;
            }

            if (token is JValue)
            {
                var value = ((JValue)token).Value;
                if (value is T)
                {
                    return (T)value;
                }
                if (typeof(T) == typeof(string) && token.Type != JTokenType.Date)
                {
                    return (T)(object)System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                if (value is string)
                {
                    return ValueConversion.Convert((string)value, defaultValue);
                }
            }

            try
            {
                return token.ToObject<T>();
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        private static JToken Step(JToken current, string segment)
        {
            var name = segment;
            int? index = null;
            var open = segment.IndexOf('[');
            if (open >= 0 && segment.EndsWith("]", StringComparison.Ordinal))
            {
                name = segment.Substring(0, open);
                var indexText = segment.Substring(open + 1, segment.Length - open - 2);
                int parsed;
                if (int.TryParse(indexText, out parsed))
                {
                    index = parsed;
                }
            }

            if (name.Length > 0)
            {
                var obj = current as JObject;
                current = obj != null ? obj[name] : null;
            }

            if (current != null && index.HasValue)
            {
                var array = current as JArray;
                current = array != null && index.Value >= 0 && index.Value < array.Count ? array[index.Value] : null;
            }

            return current;
        }
    }
}
