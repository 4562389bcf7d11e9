// Part of the stand-in headend (see Program.cs): canvases, category tree, assets, live channels,
// EPG and promos.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Headend
{
    public class ContentApi
    {
        private const string FreeToAirOnlyFilter = "9999999";
        private static readonly string[] ImageNames = { "image", "portraitImage", "landscapeImage", "widescreenImage" };
        private static readonly string[] MenuItemAttributes = { "text", "data", "sortable", "displayModes", "showAll", "type", "hidden", "assetGroup", "cnumber" };

        private readonly HeadendData _data;
        private readonly UserStore _store;

        public ContentApi(HeadendData data, UserStore store)
        {
            _data = data;
            _store = store;
        }

        /// <summary>
        /// An asset or a channel by id, as a canvas carries it: flat, a channel with the programme
        /// on now.
        /// </summary>
        public XElement Item(string id)
        {
            var asset = _data.Asset(id);
            if (asset != null)
            {
                return HeadendData.Flat(asset);
            }

            var channel = _data.Channel(id);
            return channel == null ? null : _data.ChannelAsset(channel, _data.OnNow(channel, DateTime.UtcNow));
        }

        /// <summary>
        /// A canvas of data/canvas with every &lt;assetItem ref&gt; replaced by its item (with the
        /// reference's other attributes over the item's; one without ref, a "see all" tile, goes out
        /// as written); items that keep refuses are left out.
        /// </summary>
        private XElement Canvas(XElement page, Func<XElement, bool> keep)
        {
            var content = new XElement("content");
            foreach (var group in page.Element("content").Elements("contentGroup"))
            {
                content.Add(new XElement("contentGroup", group.Attributes(),
                    group.Elements("assetItem").Select(x => x.Attribute("ref") == null ? new XElement(x) : Overridden(Item(x.Attr("ref")), x)).Where(x => x != null && keep(x))));
            }

            return new XElement(page.Name, page.Attributes(), content);
        }

        private static XElement Overridden(XElement item, XElement reference)
        {
            foreach (var attribute in reference.Attributes().Where(a => a.Name.LocalName != "ref"))
            {
                item?.SetAttributeValue(attribute.Name, attribute.Value);
            }

            return item;
        }

        /// <summary>
        /// GET bundleAPI/getHomeBundle.php?version&amp;plt&amp;format=xml2&amp;apiVersion=2&amp;appID
        /// [&amp;entitlementToken]: the home canvas. With mode=KIDS and filter=CODE:CODE, the kids
        /// canvas keeping only the channels of those codes.
        /// </summary>
        public async Task<IResult> HomeBundle(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            if (fields.Get("appID") == "")
            {
                return Wire.Error(context.Request, "page", "AS4000", "appID is required.");
            }

            if (string.Equals(fields.Get("mode"), "KIDS", StringComparison.OrdinalIgnoreCase))
            {
                var codes = fields.Get("filter").Split(':', StringSplitOptions.RemoveEmptyEntries);
                return Wire.Xml(context.Request, Canvas(_data.Kids,
                    x => x.Attr("contentType") != "LINEAR" || codes.Contains(x.Attr("channelCode"), StringComparer.OrdinalIgnoreCase)));
            }

            return Wire.Xml(context.Request, Canvas(_data.Home, x => true));
        }

        /// <summary>
        /// GET api/categoryTree.class.api.php/GOgetLiveChannels/{site}?format=xml2&amp;appID
        /// [&amp;filter][&amp;postCode][&amp;regionCode]: &lt;liveChannels regionCode&gt; with the
        /// genre groups and the channels of the filter's genre (9999999: free-to-air only). The
        /// region is the one given, else the one of the postcode's first digit; a postcode of no
        /// region (outside the service area) gets no channels, nor does a free-to-air request that
        /// names no postcode or region (the channels on air are those of a place).
        /// </summary>
        public async Task<IResult> LiveChannels(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var filter = fields.Get("filter");
            var region = fields.Get("regionCode");
            var outside = false;
            if (region == "")
            {
                var postCode = fields.Get("postCode");
                var match = _data.ChannelData.Elements("region").FirstOrDefault(x => postCode != "" && x.Attr("postcodePrefixes").Split(',').Contains(postCode.Substring(0, 1)));
                outside = postCode != "" ? match == null : filter == FreeToAirOnlyFilter;
                region = match == null ? _data.ChannelData.Attr("defaultRegion") : match.Attr("code");
            }

            var channels = _data.Channels.Where(x => !outside && (filter == "" || (filter == FreeToAirOnlyFilter ? x.Attr("fta") == "true" : x.Attr("genre") == filter)));
            return Wire.Xml(context.Request, new XElement("liveChannels",
                new XAttribute("regionCode", region),
                _data.ChannelData.Elements("genreGroup").Select(x => new XElement(x)),
                channels.OrderBy(x => Wire.ToInt(x.Attr("order"), 0)).Select(x => new XElement("liveChannel",
                    new XAttribute("id", x.Attr("id")),
                    new XAttribute("title", x.Attr("name")),
                    new XAttribute("channelCode", x.Attr("code")),
                    new XAttribute("channelId", x.Attr("channelId")),
                    new XAttribute("default", x.Attr("default")),
                    new XAttribute("order", x.Attr("order")),
                    new XAttribute("free", x.Attr("free")),
                    new XAttribute("isFTA", x.Attr("fta")),
                    new XAttribute("LCN", x.Attr("lcn")),
                    new XAttribute("slotNumber", x.Attr("slot")),
                    new XAttribute("image", x.Attr("smallImage"))))));
        }

        /// <summary>
        /// GET bundleAPI/getEPGDatabase.php?filter_channels=CODE,CODE&amp;epgHours=N&amp;appID: a
        /// zip holding epg.json, the programmes of those channels from three hours ago to N hours
        /// ahead, as EPGItem objects.
        /// </summary>
        public async Task<IResult> EpgDatabase(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var hours = Math.Clamp(Wire.ToInt(fields.Get("epgHours"), 36), 1, 168);
            var codes = fields.Get("filter_channels").Split(',', StringSplitOptions.RemoveEmptyEntries);
            var channels = codes.Length == 0 ? _data.Channels : codes.Select(x => _data.Channel(x)).Where(x => x != null).Distinct().ToList();
            var now = DateTime.UtcNow;
            var items = new JsonArray();
            foreach (var channel in channels)
            {
                foreach (var programme in _data.Schedule(channel, now.AddHours(-3), now.AddHours(hours)))
                {
                    items.Add(HeadendData.EpgItem(programme));
                }
            }

            return Wire.Zip(context.Request, new[] { new KeyValuePair<string, string>("epg.json", items.ToJsonString()) });
        }

        /// <summary>
        /// GET api/asset.class.api.php/GOgetAssetData/{site}/{assetId}?format=xml2&amp;appID, or
        /// .../{site}/0?showId=.. or ?programId=..: &lt;asset status="success"&gt; holding the
        /// asset; a show holds its seasons and a season its episodes, as &lt;childAsset&gt;. A
        /// programme id may also be an event id of the guide.
        /// </summary>
        public async Task<IResult> AssetData(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var id = (string)context.Request.RouteValues["assetId"];
            XElement asset = null;
            if (id != "0")
            {
                // A live channel's id gives the channel with the programme on now.
                asset = _data.Asset(id) ?? Item(id);
            }
            else if (fields.Get("showId") != "")
            {
                id = fields.Get("showId");
                asset = _data.Asset(id);
                asset = asset != null && asset.Attr("contentType") == "TV_SHOW" ? asset : null;
            }
            else if (fields.Get("programId") != "")
            {
                id = fields.Get("programId");
                asset = _data.AssetByProgramId(id);
                if (asset == null && id.Length > 3)
                {
                    var programme = _data.FindEvent(id.Substring(0, 3), id.Substring(3));
                    asset = programme == null ? null : _data.ChannelAsset(programme.Channel, programme);
                }
            }

            if (asset == null)
            {
                return Wire.Error(context.Request, "asset", "AS4040", "Unknown asset '" + id + "'.");
            }

            return Wire.Xml(context.Request, new XElement("asset", new XAttribute("status", "success"), HeadendData.Detail(asset)));
        }

        /// <summary>
        /// GET api/epg.class.api.php/GOgetEventByID/{site}/{channelId}/{rest of the event id}:
        /// &lt;event status="success"&gt; holding the showing as a LINEAR asset.
        /// </summary>
        public IResult EventById(HttpContext context)
        {
            var channelId = (string)context.Request.RouteValues["channelId"];
            var eventId = (string)context.Request.RouteValues["eventId"];
            var programme = _data.FindEvent(channelId, eventId);
            if (programme == null)
            {
                return Wire.Error(context.Request, "event", "AS4040", "Unknown event '" + channelId + eventId + "'.");
            }

            return Wire.Xml(context.Request, new XElement("event", new XAttribute("status", "success"), _data.ChannelAsset(programme.Channel, programme)));
        }

        /// <summary>
        /// GET api/categoryTree.class.api.php/GOgetAssets/{site}/{node}?apiVersion=2&amp;format=xml2
        /// &amp;showall&amp;filters&amp;sort&amp;plt&amp;appID: a canvas whose menu holds the node's
        /// filters (a filter group with its options). With no filter, or "all" without showall=true, one carousel per filter (but an A-Z one); else
        /// one grid of the filter's assets (for an A-Z filter, grouping="letter", a text row per initial letter). sort=latest orders by date added, pop by popularity,
        /// anything else by title.
        /// </summary>
        public async Task<IResult> CategoryTree(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var nodeId = (string)context.Request.RouteValues["rootNode"];
            var node = _data.CategoryTree.Elements("node").FirstOrDefault(x => string.Equals(x.Attr("id"), nodeId, StringComparison.OrdinalIgnoreCase));
            if (node == null)
            {
                return Wire.Error(context.Request, "categoryTree", "AS4040", "Unknown category '" + nodeId + "'.");
            }

            var filter = fields.Get("filters");
            var items = node.Elements("menuItem").ToList();
            var selected = node.Descendants("menuItem").FirstOrDefault(x => x.Attr("data") == filter);
            if (filter != "" && selected == null)
            {
                return Wire.Error(context.Request, "categoryTree", "AS4040", "Unknown filter '" + filter + "' of '" + nodeId + "'.");
            }

            var sort = fields.Get("sort");
            var groups = new List<XElement>();
            if ((selected == null || selected.Attr("data") == "all") && fields.Get("showall") != "true")
            {
                foreach (var item in items.Where(x => x.Attr("data") != "all" && x.Attr("grouping") != "letter"))
                {
                    var assets = Sorted(AssetsOf(node, item), sort);
                    if (assets.Count > 0)
                    {
                        groups.Add(Group(node, item, "imageCarousel", assets, 12));
                    }
                }
            }
            else
            {
                var item = selected ?? items.First();
                if (item.Attr("grouping") == "letter")
                {
                    // An A-Z filter: one text row per initial letter ("#" for any other), titled by it.
                    foreach (var letter in Sorted(AssetsOf(node, item), "").GroupBy(x => char.IsLetter(x.Attr("title")[0]) ? char.ToUpperInvariant(x.Attr("title")[0]).ToString() : "#"))
                    {
                        var row = Group(node, item, "textListWithGrouping", letter.ToList(), 0);
                        row.SetAttributeValue("name", letter.Key);
                        row.SetAttributeValue("rowId", row.Attr("rowId") + "-" + letter.Key);
                        groups.Add(row);
                    }
                }
                else
                {
                    groups.Add(Group(node, item, "imageGrid", Sorted(AssetsOf(node, item), sort), 0));
                }
            }

            return Wire.Xml(context.Request, new XElement("categoryTree",
                new XAttribute("id", node.Attr("id")),
                new XAttribute("title", node.Attr("title")),
                new XElement("menu", items.Select(MenuItem)),
                new XElement("content", groups)));
        }

        /// <summary>A filter as the menu serves it, with the options of a filter group.</summary>
        private static XElement MenuItem(XElement item)
        {
            return new XElement("menuItem", item.Attributes().Where(a => MenuItemAttributes.Contains(a.Name.LocalName)), item.Elements("menuItem").Select(MenuItem));
        }

        /// <summary>
        /// The assets of a node narrowed by a filter; contentTypes and genres (comma lists) of the
        /// filter win over those of the node.
        /// </summary>
        private IEnumerable<XElement> AssetsOf(XElement node, XElement filter)
        {
            Func<string, string[]> pick = name => (filter.Attribute(name) ?? node.Attribute(name))?.Value.Split(',');
            var types = pick("contentTypes");
            var genres = pick("genres");
            return _data.Assets.Where(x => (types == null || types.Contains(x.Attr("contentType"))) && (genres == null || genres.Contains(x.Attr("genre"))));
        }

        public static List<XElement> Sorted(IEnumerable<XElement> assets, string sort)
        {
            switch (sort)
            {
                case "latest":
                    return assets.OrderByDescending(x => x.Attr("dateAdded")).ToList();
                case "pop":
                    return assets.OrderByDescending(x => Wire.ToInt(x.Attr("popularity"), 0)).ToList();
                default:
                    return assets.OrderBy(x => x.Attr("title"), StringComparer.OrdinalIgnoreCase).ToList();
            }
        }

        private static XElement Group(XElement node, XElement filter, string renderMode, List<XElement> assets, int limit)
        {
            return new XElement("contentGroup",
                new XAttribute("rowId", node.Attr("id") + "-" + filter.Attr("data")),
                new XAttribute("name", filter.Attr("text")),
                new XAttribute("data", filter.Attr("data")),
                new XAttribute("renderMode", renderMode),
                new XAttribute("rowAspect", node.Attr("rowAspect")),
                new XAttribute("source", "embed://"),
                new XAttribute("totalCount", assets.Count),
                new XAttribute("limit", limit > 0 ? limit : assets.Count),
                (limit > 0 ? assets.Take(limit) : assets).Select(HeadendData.Flat));
        }

        /// <summary>
        /// GET/POST api/bundle.class.api.php/getPromoCarousel/{carousel}?..[&amp;syncToken], form
        /// deviceId and loginToken (empty when signed out): &lt;promoCarousel&gt; of
        /// &lt;promoItem&gt; with the promoted asset, a preview &lt;playback&gt; and, for a show,
        /// &lt;show id onWatchlist&gt; for the signed-in user.
        /// </summary>
        public async Task<IResult> PromoCarousel(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var id = (string)context.Request.RouteValues["carousel"];
            var carousel = _data.Promos.Elements("carousel").FirstOrDefault(x => x.Attr("id") == id);
            if (carousel == null)
            {
                return Wire.Error(context.Request, "promoCarousel", "AS4040", "Unknown promo carousel '" + id + "'.");
            }

            var token = fields.LoginToken();
            var user = _store.UserForToken(token);
            if (token != "" && user == null)
            {
                return Wire.TokenError(context.Request, "promoCarousel");
            }

            var watchlist = user == null ? new List<CatalogItem>() : _store.Catalog(user, UserStore.WatchlistCatalog + "/" + _data.VodSiteId);
            var result = new XElement("promoCarousel", new XAttribute("id", id));
            foreach (var promo in carousel.Elements("promoItem"))
            {
                var asset = _data.Asset(promo.Attr("ref"));
                var item = new XElement("promoItem", promo.Attributes().Where(x => x.Name.LocalName != "ref"),
                    new XAttribute("assetId", asset.Attr("id")),
                    new XAttribute("title", asset.Attr("title")),
                    new XAttribute("duration", asset.Attr("duration") == "" ? "0" : asset.Attr("duration")),
                    new XAttribute("rating", asset.Attr("rating")),
                    ImageNames.Select(x => asset.Attribute(x)),
                    HeadendData.Flat(asset),
                    PlaybackApi.Playback(_data, asset, null, null, "", false, fields.Get("plt").EndsWith("_phone") || fields.Get("plt").EndsWith("_tablet")));
                var show = _data.Show(asset);
                if (show != null)
                {
                    var showId = show.Attr("id");
                    item.Add(new XElement("show",
                        new XAttribute("id", showId),
                        new XAttribute("onWatchlist", watchlist.Any(x => x.ShowId == showId || x.AssetId == showId) ? "true" : "false")));
                }

                result.Add(item);
            }

            return Wire.Xml(context.Request, result);
        }
    }
}
