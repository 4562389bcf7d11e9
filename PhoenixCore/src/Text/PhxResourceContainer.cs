/*
 * Stores named colour, dimension and style resources in three dictionaries behind one shared lock,
 * and renders them as JSON or as a sorted text outline. Every add and get call goes through the
 * generic Add and Get helpers, so null keys and locking are handled in one place. A later add
 * under the same key replaces the earlier entry. Both dump methods hold the lock for their whole
 * run, so they see all three maps at one moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Phoenix.Core.Theme;

namespace Phoenix.Core
{
    /// <summary>
    /// The in-memory theme. It is filled once at start-up (palette, then dimens, then styles) and
    /// read by views afterwards; every call takes a lock, so filling and reading from different
    /// threads is safe. ToJson and ToOutline describe the whole theme for inspection.
    /// </summary>
    public partial class PhxResourceContainer : IPhxResourceContainer
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, IPhxColorResource> _colors = new Dictionary<string, IPhxColorResource>();
        private readonly Dictionary<string, IPhxDimenResource> _dimens = new Dictionary<string, IPhxDimenResource>();
        private readonly Dictionary<string, PhxViewStyle> _styles = new Dictionary<string, PhxViewStyle>();

        public void AddColor(string key, IPhxColorResource color)
        {
            Add(_colors, key, color);
        }

        public IPhxColorResource GetColor(string key)
        {
            return Get(_colors, key);
        }

        public void AddDimen(string key, IPhxDimenResource dimen)
        {
            Add(_dimens, key, dimen);
        }

        public IPhxDimenResource GetDimen(string key)
        {
            return Get(_dimens, key);
        }

        public void AddStyle(string key, PhxViewStyle style)
        {
            Add(_styles, key, style);
        }

        public PhxViewStyle GetStyle(string key)
        {
            return Get(_styles, key);
        }

        /// <summary>
        /// The theme as JSON: "colors" and "dimens" map keys to values ("#AARRGGBB" and numbers),
        /// "styles" maps keys to the style's type and its set properties.
        /// </summary>
        public string ToJson()
        {
            // NullValueHandling leaves out null style properties, and ReferenceLoopHandling skips
            // properties that point back to an object already being written. The two converters
            // write enum names instead of numbers, and "#AARRGGBB" strings instead of Color's
            // channel properties.
            var settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Converters = { new StringEnumConverter(), new ColorJsonConverter() }
            };

            lock (_lock)
            {
                // The anonymous object fixes the top-level names. Each style is wrapped together
                // with its runtime type name, because its properties alone do not say which style
                // class it is.
                var theme = new
                {
                    colors = _colors.ToDictionary(x => x.Key, x => x.Value?.Value.ToString()),
                    dimens = _dimens.ToDictionary(x => x.Key, x => x.Value?.Value),
                    styles = _styles.ToDictionary(x => x.Key, x => new { type = x.Value?.GetType().Name, properties = x.Value })
                };
                // Serializing inside the lock also keeps the maps from changing while the style
                // objects' properties are being read.
                return JsonConvert.SerializeObject(theme, settings);
            }
        }

        /// <summary>
        /// One line per entry, grouped and sorted by key: "key = value" for colours and dimens,
        /// "key: StyleType (Property, Property, ...)" naming the properties a style sets.
        /// </summary>
        public string ToOutline()
        {
            var builder = new StringBuilder();
            lock (_lock)
            {
                builder.AppendLine($"colors ({_colors.Count})");
                // Ordinal ordering gives the same order under every culture, with upper-case keys
                // sorted before lower-case ones.
                foreach (var entry in _colors.OrderBy(x => x.Key, StringComparer.Ordinal))
                {
                    builder.AppendLine($"  {entry.Key} = {entry.Value?.Value.ToString() ?? "null"}");
                }

                builder.AppendLine($"dimens ({_dimens.Count})");
                foreach (var entry in _dimens.OrderBy(x => x.Key, StringComparer.Ordinal))
                {
                    // Invariant culture makes numbers print the same on every device locale, with
                    // '.' as the decimal separator.
                    builder.AppendLine($"  {entry.Key} = {(entry.Value == null ? "null" : entry.Value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture))}");
                }

                builder.AppendLine($"styles ({_styles.Count})");
                foreach (var entry in _styles.OrderBy(x => x.Key, StringComparer.Ordinal))
                {
                    builder.AppendLine($"  {entry.Key}: {DescribeStyle(entry.Value)}");
                }
            }
            return builder.ToString();
        }

        private void Add<T>(Dictionary<string, T> entries, string key, T value)
        {
            // A null key throws before the lock is taken. A duplicate key overwrites the earlier
            // entry through the indexer.
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            lock (_lock)
            {
                entries[key] = value;
            }
        }

        private T Get<T>(Dictionary<string, T> entries, string key) where T : class
        {
            // A null key counts as a miss rather than an error, just like an unknown key.
            if (key == null)
            {
                return null;
            }

            lock (_lock)
            {
                return entries.TryGetValue(key, out T value) ? value : null;
            }
        }

        private static string DescribeStyle(PhxViewStyle style)
        {
            if (style == null)
            {
                return "null";
            }

            // Only public, readable, non-indexed instance properties are inspected, since GetValue
            // on an indexer would need index arguments.
            var setProperties = style.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Where(p => IsSet(p.GetValue(style)))
                .Select(p => p.Name)
                .OrderBy(name => name, StringComparer.Ordinal);

            return $"{style.GetType().Name} ({string.Join(", ", setProperties)})";
        }

        private static bool IsSet(object value)
        {
            if (value == null)
            {
                return false;
            }

            var type = value.GetType();
            // A reference value counts as set whenever it is non-null. A value type counts only
            // when it differs from its default, so a 0 size, a false flag or the first enum member
            // is left out: a property holding PhxFontStyle.Normal is not listed, but one holding
            // Bold is.
            return !type.IsValueType || !value.Equals(Activator.CreateInstance(type));
        }

        /// <summary>
        /// Writes a Color as "#AARRGGBB".
        /// </summary>
        private class ColorJsonConverter : JsonConverter<Color>
        {
            public override void WriteJson(JsonWriter writer, Color value, JsonSerializer serializer)
            {
                // Reuses Color.ToString, which always gives the nine-character "#AARRGGBB" form.
                writer.WriteValue(value.ToString());
            }

            public override Color ReadJson(JsonReader reader, Type objectType, Color existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                // Reading goes through FromHex, so the same text without alpha or without '#' is
                // accepted too.
                return Color.FromHex((string)reader.Value);
            }
        }
    }
}
