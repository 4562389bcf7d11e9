// Part of the stand-in headend (see Program.cs): the catalogue, channels, guide and setup read
// from data/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace Headend
{
    /// <summary>
    /// One showing of a programme of a channel's daily schedule.
    /// </summary>
    public class Programme
    {
        public XElement Channel { get; set; }
        public XElement Template { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }

        /// <summary>
        /// The channel's three-character channelId followed by the start (UTC) as yyyyMMddHHmm,
        /// so that GOgetEventByID/{site}/{channelId}/{rest} finds it again.
        /// </summary>
        public string EventId
        {
            get { return Channel.Attr("channelId") + Start.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture); }
        }
    }

    /// <summary>
    /// The data of the headend, loaded once at start: assets.xml (movies, shows with their seasons
    /// and episodes), ads.json, channels.xml, epg.xml (a day of programmes per channel, repeated
    /// every day), the canvases, promos.xml, users.json and the setup files.
    /// </summary>
    public class HeadendData
    {
        private readonly Dictionary<string, XElement> _assets = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, List<XElement>> _programmes = new Dictionary<string, List<XElement>>(StringComparer.OrdinalIgnoreCase);

        public string VodSiteId { get; private set; }
        public string LiveSiteId { get; private set; }
        public string CacheVersion { get; private set; }
        public List<string> ServiceIds { get; private set; }
        public XElement Setup { get; private set; }

        /// <summary>An app's own menu items by its appID (setup/menu.{appID}.xml).</summary>
        public Dictionary<string, List<XElement>> AppMenus { get; } = new Dictionary<string, List<XElement>>();
        public JsonObject Configuration { get; private set; }
        public XElement Copy { get; private set; }
        public XElement Faq { get; private set; }
        public string Terms { get; private set; }
        public XElement Home { get; private set; }
        public XElement Kids { get; private set; }
        public XElement CategoryTree { get; private set; }
        public XElement Promos { get; private set; }
        public XElement ChannelData { get; private set; }
        public List<XElement> Channels { get; private set; }

        /// <summary>
        /// Every asset, shows before their seasons and seasons before their episodes.
        /// </summary>
        public List<XElement> Assets { get; private set; }

        public JsonArray Users { get; private set; }

        /// <summary>
        /// The ad breaks stitched into the streams of the assets that have them, by asset id
        /// (ads.json): each {start, duration} in seconds, the start on the stream's timeline (the
        /// ads before it included).
        /// </summary>
        public JsonObject AdBreaks { get; private set; }

        /// <summary>The entitlement tiers by username (tiers.json).</summary>
        public JsonObject EntitlementTiers { get; private set; }

        public static HeadendData Load(string folder)
        {
            var data = new HeadendData();
            Func<string, XElement> xml = name => XDocument.Load(Path.Combine(folder, name)).Root;

            data.Configuration = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "setup", "configuration.json"))).AsObject();
            data.EntitlementTiers = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "tiers.json"))).AsObject();
            data.VodSiteId = data.Configuration["sites"]["vod"].GetValue<string>();
            data.LiveSiteId = data.Configuration["sites"]["live"].GetValue<string>();
            data.CacheVersion = data.Configuration["cacheVersion"].GetValue<string>();
            data.ServiceIds = data.Configuration["serviceIds"].AsArray().Select(x => x.GetValue<string>()).ToList();
            data.Setup = xml(Path.Combine("setup", "bundleData.xml"));
            foreach (var file in Directory.GetFiles(Path.Combine(folder, "setup"), "menu.*.xml"))
            {
                data.AppMenus[Path.GetFileNameWithoutExtension(file).Substring("menu.".Length)] = XDocument.Load(file).Root.Elements("menuItem").ToList();
            }

            data.Copy = xml(Path.Combine("setup", "copy.xml"));
            data.Faq = xml(Path.Combine("setup", "faq.xml"));
            data.Terms = File.ReadAllText(Path.Combine(folder, "setup", "terms.xml"));
            data.Home = xml(Path.Combine("canvas", "home.xml"));
            data.Kids = xml(Path.Combine("canvas", "kids.xml"));
            data.CategoryTree = xml(Path.Combine("canvas", "categoryTree.xml"));
            data.Promos = xml("promos.xml");
            data.Users = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "users.json")))["users"].AsArray();
            data.AdBreaks = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "ads.json"))).AsObject();

            data.ChannelData = xml("channels.xml");
            data.Channels = data.ChannelData.Elements("channel").ToList();
            foreach (var channel in data.Channels)
            {
                Default(channel, "smallImage", "{base}/images/channel-" + channel.Attr("code") + ".png");
                Default(channel, "largeImage", "{base}/images/channel-" + channel.Attr("code") + "-large.png");
            }

            foreach (var channel in xml("epg.xml").Elements("channel"))
            {
                data._programmes[channel.Attr("code")] = channel.Elements("programme").ToList();
            }

            data.Assets = new List<XElement>();
            foreach (var asset in xml("assets.xml").Elements("assetItem"))
            {
                data.FillAsset(asset, null);
            }

            data.Check();
            return data;
        }

        /// <summary>
        /// Refuses data whose references lead nowhere: canvas and promo items, programmes' assets,
        /// the users' catalog entries, the assets with ad breaks and the channels without a schedule.
        /// </summary>
        private void Check()
        {
            var refs = Home.Descendants("assetItem").Concat(Kids.Descendants("assetItem")).Concat(Promos.Descendants("promoItem")).Where(x => x.Attribute("ref") != null).Select(x => x.Attr("ref"))
                .Concat(_programmes.Values.SelectMany(x => x).Where(x => x.Attribute("assetId") != null).Select(x => x.Attr("assetId")))
                .Concat(Users.SelectMany(x => x["watchlist"].AsArray().Concat(x["continueWatching"].AsArray())).Select(x => (string)x["assetId"]))
                .Concat(AdBreaks.Select(x => x.Key));
            var missing = refs.Where(x => Asset(x) == null && Channel(x) == null)
                .Concat(Channels.Where(x => !_programmes.ContainsKey(x.Attr("code"))).Select(x => "schedule of " + x.Attr("code")))
                .Distinct().ToList();
            if (missing.Count > 0)
            {
                throw new InvalidDataException("data/ refers to what it does not hold: " + string.Join(", ", missing));
            }
        }

        /// <summary>
        /// Completes an asset from its parents and defaults, so every answer carries the same
        /// attributes: showId (a show's own id) and seasonNumber from the show and season, genre, rating, year, cast,
        /// entitlement and the kids flags from the show, programId and onNumber from the id, the
        /// VOD siteId, catalogEnabled, freeAssetState, isLiveEvent, the end of the on-demand window
        /// (expiresAt), the channel and image URLs served by /images.
        /// </summary>
        private void FillAsset(XElement asset, XElement parent)
        {
            var id = asset.Attr("id");
            if (parent != null)
            {
                Default(asset, "showId", parent.Attr("contentType") == "TV_SHOW" ? parent.Attr("id") : parent.Attr("showId"));
                foreach (var name in new[] { "seasonNumber", "title", "genre", "rating", "year", "cast", "entitlement", "agePreference", "isKids", "channelCode" })
                {
                    if (parent.Attribute(name) != null)
                    {
                        Default(asset, name, parent.Attr(name));
                    }
                }
            }
            else
            {
                // A show, or a movie, is its own show: the app finds and removes it in the
                // watchlist by showId.
                Default(asset, "showId", id);
                // Every on-demand asset belongs to a channel, which its entitlement is checked on.
                Default(asset, "channelCode", asset.Attr("isKids") == "true" ? "ZKD" : asset.Attr("contentType") == "MOVIE" ? "ZMV" : "ZDR");
            }

            Default(asset, "reportingGenre", asset.Attr("genre"));
            Default(asset, "programId", id);
            Default(asset, "onNumber", id);
            Default(asset, "siteId", VodSiteId);
            Default(asset, "catalogEnabled", "true");
            Default(asset, "freeAssetState", "NONE");
            Default(asset, "isLiveEvent", "false");
            Default(asset, "expiresAt", Wire.Iso(DateTime.UtcNow.Date.AddDays(90)));
            foreach (var kind in new[] { "image", "portraitImage", "landscapeImage", "widescreenImage" })
            {
                Default(asset, kind, "{base}/images/" + id + "-" + kind + ".png");
            }

            _assets[id] = asset;
            Assets.Add(asset);
            foreach (var child in asset.Elements("assetItem"))
            {
                FillAsset(child, asset);
            }
        }

        private static void Default(XElement element, string name, string value)
        {
            if (element.Attribute(name) == null && value != null)
            {
                element.SetAttributeValue(name, value);
            }
        }

        /// <summary>
        /// The seconds of ads in the stream of the asset.
        /// </summary>
        public int AdSeconds(string id)
        {
            return AdBreaks[id]?.AsArray().Sum(x => (int)x["duration"]) ?? 0;
        }

        public XElement Asset(string id)
        {
            XElement asset;
            return id != null && _assets.TryGetValue(id, out asset) ? asset : null;
        }

        /// <summary>
        /// The asset with the given programme id; content discovery names assets by it.
        /// </summary>
        public XElement AssetByProgramId(string programId)
        {
            return Assets.FirstOrDefault(x => x.Attr("programId") == programId) ?? Asset(programId);
        }

        /// <summary>
        /// The show an asset belongs to (the asset itself for a show), or null for a movie.
        /// </summary>
        public XElement Show(XElement asset)
        {
            return asset.AncestorsAndSelf("assetItem").FirstOrDefault(x => x.Attr("contentType") == "TV_SHOW");
        }

        public IEnumerable<XElement> Episodes(XElement show)
        {
            return show.Descendants("assetItem").Where(x => x.Attr("contentType") == "TV_EPISODE");
        }

        public XElement NextEpisode(XElement episode)
        {
            var show = Show(episode);
            return show == null ? null : Episodes(show).SkipWhile(x => x != episode).Skip(1).FirstOrDefault();
        }

        /// <summary>
        /// The asset with what it holds, as AssetBase reads a detail answer: a show's seasons and a
        /// season's episodes as &lt;childAsset&gt; elements.
        /// </summary>
        public static XElement Detail(XElement asset, string name = "assetItem")
        {
            return new XElement(name, asset.Attributes(), asset.Elements("assetItem").Select(x => Detail(x, "childAsset")));
        }

        /// <summary>
        /// The asset alone, without its seasons or episodes; what canvases and lists carry.
        /// </summary>
        public static XElement Flat(XElement asset)
        {
            return new XElement("assetItem", asset.Attributes());
        }

        /// <summary>
        /// A channel by its asset id, code or three-character channelId.
        /// </summary>
        public XElement Channel(string key)
        {
            return Channels.FirstOrDefault(x => x.Attr("id") == key)
                ?? Channels.FirstOrDefault(x => string.Equals(x.Attr("code"), key, StringComparison.OrdinalIgnoreCase))
                ?? Channels.FirstOrDefault(x => x.Attr("channelId") == key);
        }

        /// <summary>
        /// The channel's programmes that overlap the span, from its daily schedule repeated for
        /// every day the span touches.
        /// </summary>
        public IEnumerable<Programme> Schedule(XElement channel, DateTime fromUtc, DateTime toUtc)
        {
            List<XElement> templates;
            if (!_programmes.TryGetValue(channel.Attr("code"), out templates))
            {
                yield break;
            }

            for (var day = fromUtc.Date.AddDays(-1); day <= toUtc.Date; day = day.AddDays(1))
            {
                foreach (var template in templates)
                {
                    var start = DateTime.SpecifyKind(day + TimeSpan.Parse(template.Attr("start"), CultureInfo.InvariantCulture), DateTimeKind.Utc);
                    var end = start.AddMinutes(Wire.ToInt(template.Attr("duration"), 30));
                    if (end > fromUtc && start < toUtc)
                    {
                        yield return new Programme { Channel = channel, Template = template, Start = start, End = end };
                    }
                }
            }
        }

        public Programme OnNow(XElement channel, DateTime nowUtc)
        {
            return Schedule(channel, nowUtc, nowUtc.AddSeconds(1)).FirstOrDefault();
        }

        /// <summary>
        /// The programme of an event id (see <see cref="Programme.EventId"/>), or null.
        /// </summary>
        public Programme FindEvent(string channelId, string startText)
        {
            var channel = Channels.FirstOrDefault(x => x.Attr("channelId") == channelId);
            DateTime start;
            if (channel == null || !DateTime.TryParseExact(startText, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out start))
            {
                return null;
            }

            return Schedule(channel, start, start.AddMinutes(1)).FirstOrDefault(x => x.Start == start);
        }

        /// <summary>
        /// A channel as a LINEAR asset. With a programme it carries that showing: its title,
        /// eventId, start and end; the channel's own title is in channelTitle.
        /// </summary>
        public XElement ChannelAsset(XElement channel, Programme programme)
        {
            var asset = new XElement("assetItem",
                new XAttribute("id", channel.Attr("id")),
                new XAttribute("contentType", "LINEAR"),
                new XAttribute("title", channel.Attr("name")),
                new XAttribute("channelTitle", channel.Attr("name")),
                new XAttribute("channelCode", channel.Attr("code")),
                new XAttribute("channelId", channel.Attr("channelId")),
                new XAttribute("siteId", LiveSiteId),
                new XAttribute("rating", channel.Attr("defaultRating")),
                new XAttribute("entitlement", channel.Attr("code")),
                new XAttribute("catalogEnabled", "true"),
                new XAttribute("freeAssetState", channel.Attr("free") == "true" ? "LOGIN" : "NONE"),
                new XAttribute("isLiveEvent", "false"),
                new XAttribute("image", channel.Attr("smallImage")),
                new XAttribute("portraitImage", channel.Attr("smallImage")),
                new XAttribute("landscapeImage", channel.Attr("largeImage")),
                new XAttribute("widescreenImage", channel.Attr("largeImage")));
            if (programme != null)
            {
                var template = programme.Template;
                var now = DateTime.UtcNow;
                asset.SetAttributeValue("title", template.Attr("title"));
                asset.SetAttributeValue("episodeTitle", template.Attr("episodeTitle"));
                asset.SetAttributeValue("synopsis", template.Attr("synopsis"));
                asset.SetAttributeValue("genre", template.Attr("genre"));
                asset.SetAttributeValue("reportingGenre", template.Attr("genre"));
                asset.SetAttributeValue("rating", template.Attr("rating"));
                asset.SetAttributeValue("eventId", programme.EventId);
                asset.SetAttributeValue("programId", template.Attribute("assetId") == null ? programme.EventId : template.Attr("assetId"));
                asset.SetAttributeValue("startsAt", Wire.Iso(programme.Start));
                asset.SetAttributeValue("endsAt", Wire.Iso(programme.End));
                asset.SetAttributeValue("duration", ((int)(programme.End - programme.Start).TotalSeconds).ToString(CultureInfo.InvariantCulture));
                asset.SetAttributeValue("isLiveEvent", "true");
                asset.SetAttributeValue("isOnNow", (programme.Start <= now && now < programme.End) ? "true" : "false");
            }

            return asset;
        }

        /// <summary>
        /// A programme as an item of the EPG database, named as EPGItem reads it (its JSON
        /// properties); times are whole seconds since 1970 (UTC) as text. programId, the linked
        /// on-demand asset or else the event id, is extra.
        /// </summary>
        public static JsonObject EpgItem(Programme programme)
        {
            var template = programme.Template;
            var channel = programme.Channel;
            return new JsonObject
            {
                ["eventId"] = programme.EventId,
                ["eventTitle"] = template.Attr("title"),
                ["episodeTitle"] = template.Attr("episodeTitle"),
                ["description"] = template.Attr("synopsis"),
                ["genre"] = template.Attr("genre"),
                ["channelAssetId"] = channel.Attr("id"),
                ["channelId"] = channel.Attr("channelId"),
                ["channelCode"] = channel.Attr("code"),
                ["rating"] = template.Attr("rating"),
                ["duration"] = ((int)(programme.End - programme.Start).TotalSeconds).ToString(CultureInfo.InvariantCulture),
                ["startTimeUTC"] = new DateTimeOffset(programme.Start).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture),
                ["endTimeUTC"] = new DateTimeOffset(programme.End).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture),
                ["default"] = false,
                ["programId"] = template.Attribute("assetId") == null ? programme.EventId : template.Attr("assetId")
            };
        }
    }
}
