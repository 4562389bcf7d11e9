// Part of the stand-in headend (see Program.cs): the content-discovery service (search,
// auto-suggest, recommendations) that ZenvimexContentDiscoveryAPIService calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Headend
{
    /// <summary>
    /// Answers at the server's root (the app's IEndPoint when no discovery endpoint is registered)
    /// and under sd/zenvimex/ (the searchEndpoint of the setup bundle), with JSON:
    /// {"queryId", "hitCount", "hits": [asset]} or, for a search
    /// without a category, {"queryId", "groups": [{"name", "hitCount", "hits"}]}, as
    /// ZenvimexContentDiscoveryAssetExtensions.ToAssetList reads them; auto-suggest answers
    /// {"queryId", "terms": [{"value", "score", "field", "hits": [{"id"}]}]}. A hit carries the
    /// attributes of the asset, less the properties the app adds itself (contentProvider,
    /// isFreeAsset, hitCount, resultsCount).
    /// </summary>
    public class DiscoveryApi
    {
        private static readonly string[] AddedByApp = { "contentProvider", "isFreeAsset", "hitCount", "resultsCount", "freeAssetState" };

        private readonly HeadendData _data;

        public DiscoveryApi(HeadendData data)
        {
            _data = data;
        }

        private static JsonObject Hit(XElement asset)
        {
            var hit = SetupApi.AttributesToJson(asset);
            foreach (var name in AddedByApp)
            {
                hit.Remove(name);
            }

            return hit;
        }

        private static JsonObject Hits(IEnumerable<XElement> assets)
        {
            var hits = new JsonArray(assets.Select(x => (JsonNode)Hit(x)).ToArray());
            return new JsonObject { ["queryId"] = Guid.NewGuid().ToString("N"), ["hitCount"] = hits.Count, ["hits"] = hits };
        }

        private static string Term(Dictionary<string, string> fields)
        {
            return new[] { "term", "q", "query", "searchTerm", "startsWith" }.Select(x => fields.Get(x).Trim()).FirstOrDefault(x => x != "") ?? "";
        }

        private static bool Contains(string text, string term)
        {
            return text.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// 0 when the title starts with the term, 1 when it holds it, 2 when the episode title,
        /// cast or genre does, -1 otherwise.
        /// </summary>
        private static int Rank(XElement asset, string term)
        {
            var title = asset.Attr("title");
            if (title.StartsWith(term, StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }

            if (Contains(title, term))
            {
                return 1;
            }

            return Contains(asset.Attr("episodeTitle"), term) || Contains(asset.Attr("cast"), term) || Contains(asset.Attr("genre"), term) ? 2 : -1;
        }

        private static List<XElement> Matching(IEnumerable<XElement> assets, string term, int limit)
        {
            return assets.Select(x => Tuple.Create(x, Rank(x, term))).Where(x => x.Item2 >= 0)
                .OrderBy(x => x.Item2).ThenBy(x => x.Item1.Attr("title")).ThenBy(x => x.Item1.Attr("startsAt")).Select(x => x.Item1).Take(limit).ToList();
        }

        private IEnumerable<XElement> OfType(string type)
        {
            return _data.Assets.Where(x => x.Attr("contentType") == type);
        }

        /// <summary>
        /// GET search?term=..[&amp;category=ALL|LIVE_TV|ON_DEMAND|ON_DEMAND_TV|
        /// ON_DEMAND_MOVIES][&amp;limit=20] (q, query, searchTerm are read as term too): movies,
        /// shows (also when an episode matches) and showings of the next 24 hours whose title,
        /// episode title, cast or genre hold the term, titles starting with it first.
        /// </summary>
        public async Task<IResult> Search(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var term = Term(fields);
            if (term == "")
            {
                return Wire.JsonError(context.Request, "AS4000", "A search term is required.", 400);
            }

            var limit = Wire.ToInt(fields.Get("limit"), 20);
            var movies = Matching(OfType("MOVIE"), term, limit);
            var shows = Matching(OfType("TV_SHOW"), term, limit)
                .Union(Matching(OfType("TV_EPISODE"), term, limit).Select(x => _data.Show(x))).Distinct().Take(limit).ToList();
            var now = DateTime.UtcNow;
            var live = Matching(_data.Channels.SelectMany(c => _data.Schedule(c, now, now.AddHours(24)).Select(p => _data.ChannelAsset(c, p))), term, limit);
            var groups = new Dictionary<string, List<XElement>>
            {
                ["LIVE_TV"] = live,
                ["ON_DEMAND_MOVIES"] = movies,
                ["ON_DEMAND_TV"] = shows,
                ["ON_DEMAND"] = movies.Concat(shows).ToList(),
                ["ALL"] = live.Concat(movies).Concat(shows).ToList()
            };

            var category = fields.Get("category").ToUpperInvariant();
            if (category != "")
            {
                return groups.ContainsKey(category)
                    ? Wire.Json(context.Request, Hits(groups[category]))
                    : Wire.JsonError(context.Request, "AS4000", "Unknown category '" + category + "'.", 400);
            }

            var result = new JsonObject { ["queryId"] = Guid.NewGuid().ToString("N"), ["groups"] = new JsonArray() };
            foreach (var name in new[] { "LIVE_TV", "ON_DEMAND_MOVIES", "ON_DEMAND_TV" })
            {
                var group = Hits(groups[name]);
                group.Remove("queryId");
                group["name"] = name;
                result["groups"].AsArray().Add(group);
            }

            return Wire.Json(context.Request, result);
        }

        /// <summary>
        /// GET autosuggest?term=..[&amp;rid][&amp;limit=10]: titles (field "title"), channels
        /// ("channel"), cast names ("cast") and genres ("genre") holding the term, those starting
        /// with it first; each with the id of an asset it leads to.
        /// </summary>
        public async Task<IResult> AutoSuggest(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var term = Term(fields);
            if (term == "")
            {
                return Wire.JsonError(context.Request, "AS4000", "A search term is required.", 400);
            }

            var candidates = new List<Tuple<string, string, string>>();
            foreach (var asset in _data.Assets.Where(x => x.Attr("contentType") == "MOVIE" || x.Attr("contentType") == "TV_SHOW"))
            {
                candidates.Add(Tuple.Create(asset.Attr("title"), "title", asset.Attr("id")));
                candidates.Add(Tuple.Create(asset.Attr("genre"), "genre", asset.Attr("id")));
                candidates.AddRange(asset.Attr("cast").Split(", ", StringSplitOptions.RemoveEmptyEntries).Select(x => Tuple.Create(x, "cast", asset.Attr("id"))));
            }

            candidates.AddRange(_data.Channels.Select(x => Tuple.Create(x.Attr("title"), "channel", x.Attr("id"))));
            var terms = candidates.Where(x => Contains(x.Item1, term))
                .GroupBy(x => x.Item1 + "|" + x.Item2).Select(x => x.First())
                .Select(x => new { Value = x.Item1, Field = x.Item2, Id = x.Item3, Score = x.Item1.StartsWith(term, StringComparison.OrdinalIgnoreCase) ? 1.0 : 0.5 })
                .OrderByDescending(x => x.Score).ThenBy(x => x.Value)
                .Take(Wire.ToInt(fields.Get("limit"), 10));
            return Wire.Json(context.Request, new JsonObject
            {
                ["queryId"] = Guid.NewGuid().ToString("N"),
                ["terms"] = new JsonArray(terms.Select(x => (JsonNode)new JsonObject
                {
                    ["value"] = x.Value,
                    ["score"] = x.Score,
                    ["field"] = x.Field,
                    ["hits"] = new JsonArray(new JsonObject { ["id"] = x.Id })
                }).ToArray())
            });
        }

        /// <summary>
        /// GET rec/{ymal|otherepisodes|otherseasons}?programId=..[&amp;blocked][&amp;limit=10]:
        /// movies and shows sharing the genre (most popular first); the other episodes of the
        /// show; the seasons of the show. AS4040 for an unknown programme.
        /// </summary>
        public async Task<IResult> ForProgramme(HttpContext context, string kind)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var asset = _data.AssetByProgramId(fields.Get("programId"));
            if (asset == null)
            {
                return Wire.JsonError(context.Request, "AS4040", "Unknown programme '" + fields.Get("programId") + "'.", 404);
            }

            var show = _data.Show(asset);
            var limit = Wire.ToInt(fields.Get("limit"), 10);
            IEnumerable<XElement> result;
            switch (kind)
            {
                case "otherepisodes":
                    result = show == null ? new XElement[0] : _data.Episodes(show).Where(x => x != asset);
                    break;
                case "otherseasons":
                    result = show == null ? new XElement[0] : show.Elements("assetItem");
                    break;
                default:
                    var owner = show ?? asset;
                    result = ContentApi.Sorted(_data.Assets.Where(x => (x.Attr("contentType") == "MOVIE" || x.Attr("contentType") == "TV_SHOW")
                        && x != owner && x.Attr("genre") == owner.Attr("genre")), "pop");
                    break;
            }

            return Wire.Json(context.Request, Hits(result.Take(limit).Select(HeadendData.Flat)));
        }

        /// <summary>
        /// GET rec/{rid}[?limit=10], the rows of disco://{rid} sources and the popular searches:
        /// popular, latest, movies, tvshows, kids, or a genre.
        /// </summary>
        public async Task<IResult> Browse(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var rid = ((string)context.Request.RouteValues["rid"] ?? "").ToLowerInvariant();
            var titles = _data.Assets.Where(x => x.Attr("contentType") == "MOVIE" || x.Attr("contentType") == "TV_SHOW");
            IEnumerable<XElement> result;
            switch (rid)
            {
                case "popular":
                    result = ContentApi.Sorted(titles, "pop");
                    break;
                case "latest":
                    result = ContentApi.Sorted(titles, "latest");
                    break;
                case "movies":
                    result = ContentApi.Sorted(OfType("MOVIE"), "pop");
                    break;
                case "tvshows":
                    result = ContentApi.Sorted(OfType("TV_SHOW"), "pop");
                    break;
                case "kids":
                    result = ContentApi.Sorted(titles.Where(x => x.Attr("isKids") == "true"), "pop");
                    break;
                default:
                    result = ContentApi.Sorted(titles.Where(x => string.Equals(x.Attr("genre"), rid, StringComparison.OrdinalIgnoreCase)), "pop");
                    break;
            }

            return Wire.Json(context.Request, Hits(result.Take(Wire.ToInt(fields.Get("limit"), 10)).Select(HeadendData.Flat)));
        }

        /// <summary>
        /// GET event?eventId=..: the showing as a LINEAR asset, with its images.
        /// </summary>
        public async Task<IResult> Event(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var eventId = fields.Get("eventId");
            var programme = eventId.Length > 3 ? _data.FindEvent(eventId.Substring(0, 3), eventId.Substring(3)) : null;
            if (programme == null)
            {
                return Wire.JsonError(context.Request, "AS4040", "Unknown event '" + eventId + "'.", 404);
            }

            return Wire.Json(context.Request, Hits(new[] { _data.ChannelAsset(programme.Channel, programme) }));
        }

        /// <summary>
        /// POST events (JSON): the app's viewing and search events, logged.
        /// </summary>
        public async Task<IResult> Events(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            Console.WriteLine("  discovery event " + string.Join(" ", fields.Where(x => x.Value != "").Select(x => x.Key + "=" + x.Value)));
            return Wire.Json(context.Request, new JsonObject { ["status"] = "ok" });
        }
    }
}
