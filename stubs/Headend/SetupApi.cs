// Part of the stand-in headend (see Program.cs): setup bundle, configuration, cache version and
// the start-up and client config calls.
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Headend
{
    public class SetupApi
    {
        private readonly HeadendData _data;

        public SetupApi(HeadendData data)
        {
            _data = data;
        }

        /// <summary>
        /// The setup bundle with the channel list added.
        /// </summary>
        private XElement BundleData(string appId)
        {
            var setup = new XElement(_data.Setup);
            setup.Element("menuItems").ReplaceNodes(MenuItems(appId).Select(x => new XElement(x)));
            setup.Add(new XElement("channels", _data.Channels.Select(x => new XElement(x))));
            return setup;
        }

        /// <summary>
        /// The menu items of the setup bundle for an app: those of bundleData.xml, where the app's
        /// own menu (setup/menu.{appID}.xml) names a location, its items in their place.
        /// </summary>
        private List<XElement> MenuItems(string appId)
        {
            var items = _data.Setup.Element("menuItems").Elements("menuItem").ToList();
            if (!_data.AppMenus.TryGetValue(appId, out var own))
            {
                return items;
            }

            var locations = own.Select(x => x.Attr("location")).ToList();
            return items.Where(x => !locations.Contains(x.Attr("location"))).Concat(own).ToList();
        }

        /// <summary>
        /// GET bundleAPI/getSetupBundle.php?version&amp;plt&amp;appID: a zip holding, for every
        /// service id, bundleData.{id}.xml, str/copy.{id}.xml, str/faq.{id}.xml and
        /// str/terms.{id}.xml, the files ZenvimexSetupBundle.Convert(IFile) opens.
        /// </summary>
        public async Task<IResult> SetupBundle(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            if (fields.Get("appID") == "")
            {
                return Wire.Error(context.Request, "setup", "AS4000", "appID is required.");
            }

            var bundle = BundleData(fields.Get("appID")).ToString();
            var files = new List<KeyValuePair<string, string>>();
            foreach (var id in _data.ServiceIds)
            {
                files.Add(new KeyValuePair<string, string>("bundleData." + id + ".xml", bundle));
                files.Add(new KeyValuePair<string, string>("str/copy." + id + ".xml", _data.Copy.ToString()));
                files.Add(new KeyValuePair<string, string>("str/faq." + id + ".xml", _data.Faq.ToString()));
                files.Add(new KeyValuePair<string, string>("str/terms." + id + ".xml", _data.Terms));
            }

            return Wire.Zip(context.Request, files);
        }

        /// <summary>
        /// GET bundleAPI/getConfiguration.php?version&amp;plt&amp;appID: the JSON setup that
        /// ZenvimexSetupBundle.Convert(JObject) reads: configuration.json with the menu, the
        /// channels and one object per service id: copy {id: text}, error [{id, display, message}]
        /// (display "dialog" for the dialog errors), faq [{question, answer}] and terms.
        /// </summary>
        public async Task<IResult> Configuration(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            if (fields.Get("appID") == "")
            {
                return Wire.JsonError(context.Request, "AS4000", "appID is required.", 400);
            }

            var root = _data.Configuration.DeepClone().AsObject();
            var items = MenuItems(fields.Get("appID"));
            var menuItems = new JsonArray();
            foreach (var location in items.Select(x => x.Attr("location")).Distinct())
            {
                menuItems.Add(new JsonArray(items.Where(x => x.Attr("location") == location).Select(x => (JsonNode)AttributesToJson(x)).ToArray()));
            }

            root["settings"]["menu"] = new JsonObject { ["menuItems"] = menuItems };
            root["channels"] = new JsonArray(_data.Channels.Select(x => (JsonNode)AttributesToJson(x)).ToArray());

            var copy = new JsonObject();
            foreach (var text in _data.Copy.Elements("stringSet").Where(x => x.Attr("setId") == "copy").Elements("stringData"))
            {
                copy[text.Attr("id")] = text.Value;
            }

            var errorCopy = _data.Copy.Elements("stringSet").Where(x => x.Attr("setId") == "error").Elements("stringData").ToList();
            var dialogErrors = _data.Setup.Element("dialogerrors").Elements("item").Select(x => x.Attr("errorCode")).ToList();
            foreach (var id in _data.ServiceIds)
            {
                var errors = new JsonArray(errorCopy.Select(x => (JsonNode)new JsonObject
                {
                    ["id"] = x.Attr("id"),
                    ["display"] = dialogErrors.Contains(x.Attr("id")) ? "dialog" : "text",
                    ["message"] = x.Value
                }).ToArray());

                root[id] = new JsonObject
                {
                    ["copy"] = copy.DeepClone(),
                    ["error"] = errors,
                    ["faq"] = new JsonArray(_data.Faq.Elements("entry").Select(x => (JsonNode)new JsonObject
                    {
                        ["question"] = x.Element("question").Value,
                        ["answer"] = x.Element("answer").Value
                    }).ToArray()),
                    ["terms"] = _data.Terms
                };
            }

            return Wire.Json(context.Request, root);
        }

        /// <summary>
        /// Attributes as JSON text properties of the same names.
        /// </summary>
        public static JsonObject AttributesToJson(XElement element)
        {
            var result = new JsonObject();
            foreach (var attribute in element.Attributes())
            {
                result[attribute.Name.LocalName] = attribute.Value;
            }

            return result;
        }

        /// <summary>
        /// GET cacheVersion.php: &lt;cache&gt;&lt;version&gt;N&lt;/version&gt;&lt;/cache&gt;,
        /// N being cacheVersion of configuration.json.
        /// </summary>
        public IResult CacheVersion(HttpContext context)
        {
            return Wire.Xml(context.Request, new XElement("cache", new XElement("version", _data.CacheVersion)));
        }

        /// <summary>
        /// GET api/zenvimexConfig.class.api.php/GOgetConfig/{site}?deviceId&amp;...: the start-up
        /// config, with the in-app message of the chosen setup variant (PushMessage) when it has one.
        /// </summary>
        public async Task<IResult> StartupConfig(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            if (fields.Get("deviceId") == "")
            {
                return Wire.Error(context.Request, "config", "AS4000", "deviceId is required.");
            }

            return Wire.Xml(context.Request, new XElement("config",
                new XAttribute("status", "success"),
                new XAttribute("deviceId", fields.Get("deviceId")),
                new XAttribute("appVersion", fields.Get("appVersion")),
                SetupVariants.PushMessage));
        }

        /// <summary>
        /// GET api/clientConfig.php?deviceId (the clientConfigEndpoint of the setup bundle): the
        /// client's own addresses as the headend sees them.
        /// </summary>
        public async Task<IResult> ClientConfig(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            if (fields.Get("deviceId") == "")
            {
                return Wire.Error(context.Request, "clientConfig", "AS4000", "deviceId is required.");
            }

            var address = context.Connection.RemoteIpAddress;
            var v4 = address == null ? "" : (address.AddressFamily == AddressFamily.InterNetwork ? address.ToString() : (address.IsIPv4MappedToIPv6 ? address.MapToIPv4().ToString() : ""));
            var v6 = address == null || address.AddressFamily != AddressFamily.InterNetworkV6 || address.IsIPv4MappedToIPv6 ? "" : address.ToString();
            return Wire.Xml(context.Request, new XElement("clientConfig",
                new XElement("networkAddressV4", v4),
                new XElement("networkAddressV6", v6)));
        }
    }
}
