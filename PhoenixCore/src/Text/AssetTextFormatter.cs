using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Phoenix.Core
{
    /// <summary>
    /// Formats an asset from a template whose {Name} or {Name:format} placeholders are the
    /// asset's public properties, e.g. "{Title} S{SeasonNumber} E{EpisodeNumber}". A placeholder
    /// whose property is missing, null, empty or 0 drops out together with the literal text
    /// joined to it (so "S{SeasonNumber}" vanishes for a movie), and runs of spaces left behind
    /// are collapsed.
    /// </summary>
    public partial class AssetTextFormatter : ITextFormatter
    {
        public const string REGISTER_ID = "ASSET_TEXT_FORMATTER";

        /// <summary>
        /// Show title, season and episode and the episode's title, as the player's title bar
        /// shows it: "Show S2 E5 Episode".
        /// </summary>
        public const string EPISODE_FORMAT = "{Title} S{SeasonNumber} E{EpisodeNumber} {EpisodeTitle}";

        private static readonly Regex Placeholder = new Regex(@"\{(?<name>[A-Za-z_][A-Za-z0-9_]*)(:(?<format>[^}]*))?\}", RegexOptions.Compiled);

        public IFormattedText Format(string format, object value)
        {
            if (value == null || string.IsNullOrEmpty(format))
            {
                return new PhxFormattedText(string.Empty);
            }

            var words = format.Split(' ');
            var builder = new StringBuilder();
            foreach (var word in words)
            {
                var hasEmptyPlaceholder = false;
                var text = Placeholder.Replace(word, match =>
                {
                    var propertyValue = ReadProperty(value, match.Groups["name"].Value, match.Groups["format"].Success ? match.Groups["format"].Value : null);
                    if (string.IsNullOrEmpty(propertyValue))
                    {
                        hasEmptyPlaceholder = true;
                    }
                    return propertyValue;
                });

                if (hasEmptyPlaceholder || text.Length == 0)
                {
                    continue;
                }

                if (builder.Length > 0)
                {
                    builder.Append(' ');
                }
                builder.Append(text);
            }

            return new PhxFormattedText(builder.ToString());
        }

        private static string ReadProperty(object value, string name, string format)
        {
            var property = value.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || property.GetIndexParameters().Length > 0)
            {
                return null;
            }

            var propertyValue = property.GetValue(value);
            switch (propertyValue)
            {
                case null:
                    return null;
                case IFormattedText formattedText:
                    return formattedText.StringValue;
                case IFormattable formattable:
                    if (IsZero(propertyValue))
                    {
                        return null;
                    }
                    return formattable.ToString(format, CultureInfo.CurrentCulture);
                default:
                    return propertyValue.ToString();
            }
        }

        private static bool IsZero(object value)
        {
            var type = value.GetType();
            return (type.IsPrimitive || type == typeof(decimal)) && Convert.ToDecimal(value, CultureInfo.InvariantCulture) == 0m;
        }
    }
}
