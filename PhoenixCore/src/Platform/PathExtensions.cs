using System;
using System.Collections.Generic;
using System.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// Building and taking apart URLs and slash-separated paths.
    /// </summary>
    public static partial class PathExtensions
    {
        /// <summary>
        /// Joins path parts with exactly one '/' between them: "a/".UrlCombine("/b/", "c")
        /// gives "a/b/c". A trailing '/' on the last part is kept; null parts count as empty.
        /// </summary>
        public static string UrlCombine(this string basePath, params string[] parts)
        {
            var result = basePath ?? string.Empty;
            if (parts == null)
            {
                return result;
            }

            foreach (var part in parts)
            {
                result = result.TrimEnd('/') + "/" + (part ?? string.Empty).TrimStart('/');
            }
            return result;
        }

        /// <summary>
        /// Adds one query parameter, escaped, to a URL: "collection?".WithQueryParameter("a", "b c")
        /// gives "collection?a=b%20c". A null value is sent empty.
        /// </summary>
        public static string WithQueryParameter(this string url, string key, string value)
        {
            var result = url ?? string.Empty;
            var separator = result.IndexOf('?') < 0 ? "?" : (result.EndsWith("?", StringComparison.Ordinal) || result.EndsWith("&", StringComparison.Ordinal) ? string.Empty : "&");
            return result + separator + Uri.EscapeDataString(key ?? string.Empty) + "=" + Uri.EscapeDataString(value ?? string.Empty);
        }

        /// <summary>
        /// The query parameters of a URL or path, unescaped: "a?x=1&amp;y=%20" gives
        /// { x: "1", y: " " }. A key without '=' has an empty value; a repeated key keeps its last
        /// value. Empty when there is no query.
        /// </summary>
        public static Dictionary<string, string> ParseQueryParameters(this string url)
        {
            var result = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(url))
            {
                return result;
            }

            var start = url.IndexOf('?');
            if (start < 0)
            {
                return result;
            }

            var query = url.Substring(start + 1);
            var fragment = query.IndexOf('#');
            if (fragment >= 0)
            {
                query = query.Substring(0, fragment);
            }

            foreach (var pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var equals = pair.IndexOf('=');
                var key = Unescape(equals < 0 ? pair : pair.Substring(0, equals));
                var value = equals < 0 ? string.Empty : Unescape(pair.Substring(equals + 1));
                if (key.Length > 0)
                {
                    result[key] = value;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a query string from parameters, escaped, skipping null values:
        /// { a: "1", b: "x y" } gives "a=1&amp;b=x%20y".
        /// </summary>
        internal static string ToQueryString(this IEnumerable<KeyValuePair<string, string>> parameters)
        {
            if (parameters == null)
            {
                return string.Empty;
            }
            return string.Join("&", parameters
                .Where(x => !string.IsNullOrEmpty(x.Key) && x.Value != null)
                .Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)));
        }

        private static string Unescape(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        /// <summary>
        /// Adds each parameter, escaped, to a URL in the dictionary's order.
        /// </summary>
        public static string AddParametersToUrl(this string url, IDictionary<string, string> parameters)
        {
            var result = url ?? string.Empty;
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    result = result.WithQueryParameter(parameter.Key, parameter.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// The path segment that follows the segment named <paramref name="name"/>:
        /// "/shows/12/episode/34".ValueForNamedPathParameter("episode") gives "34". Null when the
        /// name is not in the path or ends it.
        /// </summary>
        public static string ValueForNamedPathParameter(this string path, string name)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(name))
            {
                return null;
            }

            var segments = path.Split(new[] { '/', '?', '&' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < segments.Length - 1; i++)
            {
                if (string.Equals(segments[i], name, StringComparison.OrdinalIgnoreCase))
                {
                    return segments[i + 1];
                }
            }
            return null;
        }
    }
}
