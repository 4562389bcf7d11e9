using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// The copy of one setup bundle. Convert fills it from the bundle's copy file and returns it:
    /// <list type="bullet">
    /// <item>XML: &lt;strings&gt; holding &lt;stringSet setId="..."&gt; sets of
    /// &lt;stringData id="..."&gt;text&lt;/stringData&gt; (text usually in CDATA, trimmed); the
    /// set "error" (or "errors") holds error texts, every other set screen copy.</item>
    /// <item>JSON: the service's object, whose "copy" is an object of id to text or an array of
    /// {"id", "text"} items, and whose "error" (or "errors") array holds {"id", "text"} error
    /// items ("message" or "value" may stand for "text"; items without text are skipped).</item>
    /// </list>
    /// A manager that others already hold is refreshed in place with UpdateProperties. Reads and
    /// updates may come from any thread.
    /// </summary>
    public partial class AppCopyManager : IAppCopyManager, IUpdateProperties<IAppCopyManager>
    {
        private static readonly string[] ErrorSetNames = { "error", "errors" };
        private static readonly string[] TextPropertyNames = { "text", "message", "value" };

        private readonly object _lock = new object();
        private Dictionary<string, string> _copy = new Dictionary<string, string>();
        private Dictionary<string, string> _errors = new Dictionary<string, string>();

        public IFormattedText GetCopy(string id)
        {
            lock (_lock)
            {
                return Lookup(id, _copy, _errors);
            }
        }

        public IFormattedText GetErrorCopy(string id)
        {
            lock (_lock)
            {
                return Lookup(id, _errors, _copy);
            }
        }

        public AppCopyManager Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var copy = new Dictionary<string, string>();
            var errors = new Dictionary<string, string>();

            foreach (var stringData in value.DescendantsAndSelf().Where(x => x.Name.LocalName == "stringData"))
            {
                var id = (string)stringData.Attribute("id");
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }

                var set = stringData.Ancestors().FirstOrDefault(x => x.Name.LocalName == "stringSet");
                var target = IsErrorSet((string)set?.Attribute("setId")) ? errors : copy;
                target[id] = stringData.Value.Trim();
            }

            SetEntries(copy, errors);
            return this;
        }

        public AppCopyManager Convert(JToken value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is JObject node))
            {
                throw new FormatException("The copy must be a JSON object.");
            }

            var copy = new Dictionary<string, string>();
            var errors = new Dictionary<string, string>();

            foreach (var property in node.Properties())
            {
                if (property.Name == "copy")
                {
                    ReadJsonEntries(property.Value, copy);
                }
                else if (IsErrorSet(property.Name))
                {
                    ReadJsonEntries(property.Value, errors);
                }
            }

            SetEntries(copy, errors);
            return this;
        }

        /// <summary>
        /// Takes over the other manager's copy, replacing this one's.
        /// </summary>
        public void UpdateProperties(IAppCopyManager obj)
        {
            if (!(obj is AppCopyManager other) || ReferenceEquals(other, this))
            {
                return;
            }

            Dictionary<string, string> copy;
            Dictionary<string, string> errors;
            lock (other._lock)
            {
                copy = new Dictionary<string, string>(other._copy);
                errors = new Dictionary<string, string>(other._errors);
            }
            SetEntries(copy, errors);
        }

        private void SetEntries(Dictionary<string, string> copy, Dictionary<string, string> errors)
        {
            lock (_lock)
            {
                _copy = copy;
                _errors = errors;
            }
        }

        private static IFormattedText Lookup(string id, Dictionary<string, string> first, Dictionary<string, string> second)
        {
            if (id != null && (first.TryGetValue(id, out string text) || second.TryGetValue(id, out text)))
            {
                return new PhxFormattedText(id, text);
            }
            return PhxFormattedText.ForMissingId(id);
        }

        private static bool IsErrorSet(string name)
        {
            return name != null && ErrorSetNames.Contains(name, StringComparer.OrdinalIgnoreCase);
        }

        private static void ReadJsonEntries(JToken entries, Dictionary<string, string> target)
        {
            if (entries is JObject byId)
            {
                foreach (var property in byId.Properties())
                {
                    if (property.Value.Type == JTokenType.String)
                    {
                        target[property.Name] = ((string)property.Value).Trim();
                    }
                }
            }
            else if (entries is JArray items)
            {
                foreach (var item in items.OfType<JObject>())
                {
                    var id = item["id"]?.Type == JTokenType.String ? (string)item["id"] : null;
                    var text = TextPropertyNames
                        .Select(name => item[name])
                        .FirstOrDefault(token => token != null && token.Type == JTokenType.String);
                    if (!string.IsNullOrEmpty(id) && text != null)
                    {
                        target[id] = ((string)text).Trim();
                    }
                }
            }
        }
    }
}
