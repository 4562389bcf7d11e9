// Part of the stand-in headend (see Program.cs): the setup variants that a run may choose
// (data/setup/variants.json, chosen by the HEADEND_SETUP environment variable): a forced upgrade,
// push notifications with an in-app message, a home row of links. With none chosen the setup
// data is served as it is.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace Headend
{
    public static class SetupVariants
    {
        /// <summary>The environment variable naming the variants of a run, comma-separated.</summary>
        public const string Variable = "HEADEND_SETUP";

        /// <summary>The in-app message that the start-up config carries (PushMessage), or null.</summary>
        public static XElement PushMessage { get; private set; }

        /// <summary>
        /// Merges each chosen variant's "configuration" into the configuration (objects member by
        /// member, anything else replaced), takes its "pushMessage" (attributes of PushMessage) and
        /// adds its "homeRows" (contentGroup elements as XML text) to the home canvas. An unknown
        /// variant stops the start.
        /// </summary>
        public static void Apply(HeadendData data, string folder, string chosen)
        {
            var names = (chosen ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (names.Length == 0)
            {
                return;
            }

            var variants = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "setup", "variants.json"))).AsObject();
            foreach (var name in names)
            {
                var variant = variants[name] ?? throw new InvalidDataException(Variable + ": no variant \"" + name + "\" in setup/variants.json; there are " + string.Join(", ", variants.Select(v => v.Key)));
                if (variant["configuration"] is JsonObject configuration)
                {
                    Merge(data.Configuration, configuration);
                }

                if (variant["pushMessage"] is JsonObject message)
                {
                    PushMessage = new XElement("PushMessage", message.Select(m => new XAttribute(m.Key, m.Value.ToString())));
                }

                if (variant["homeRows"] != null)
                {
                    data.Home.Element("content").Add(XElement.Parse("<rows>" + variant["homeRows"].GetValue<string>() + "</rows>").Elements());
                }

                Console.WriteLine("Setup variant " + name);
            }
        }

        private static void Merge(JsonObject target, JsonObject source)
        {
            foreach (var member in source.ToList())
            {
                if (member.Value is JsonObject inner && target[member.Key] is JsonObject existing)
                {
                    Merge(existing, inner);
                }
                else
                {
                    target[member.Key] = member.Value?.DeepClone();
                }
            }
        }
    }
}
