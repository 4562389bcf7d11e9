// Part of the stand-in headend (see Program.cs): user catalogs (watchlist, continue watching),
// feedback and prompt actions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Headend
{
    public class UserApi
    {
        private readonly HeadendData _data;
        private readonly UserStore _store;
        private readonly ContentApi _content;

        public UserApi(HeadendData data, UserStore store, ContentApi content)
        {
            _data = data;
            _store = store;
            _content = content;
        }

        private static string CatalogKey(HttpRequest request)
        {
            return request.RouteValues["catalog"] + "/" + request.RouteValues["site"];
        }

        /// <summary>
        /// &lt;result status="success"&gt; with a &lt;token catalogName siteId token&gt; per
        /// catalog of the user, as UserCatalog reads them.
        /// </summary>
        private XElement SyncTokens(User user)
        {
            return new XElement("result",
                new XAttribute("status", "success"),
                _store.SyncTokens(user).Select(x => new XElement("token",
                    new XAttribute("catalogName", x.Item1),
                    new XAttribute("siteId", x.Item2),
                    new XAttribute("token", x.Item3))));
        }

        /// <summary>
        /// POST api/userCatalog.class.api.php/getSyncTokens/{site}?format=xml2&amp;appID, JSON body
        /// loginToken and deviceId: the sync token of each catalog, which names the user's catalog
        /// in the get and getCarousel calls.
        /// </summary>
        public async Task<IResult> GetSyncTokens(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var user = _store.UserForToken(fields.LoginToken());
            return user == null ? Wire.TokenError(context.Request, "result") : Wire.Xml(context.Request, SyncTokens(user));
        }

        /// <summary>
        /// The user and catalog of the request's sync token, which must name the catalog of the
        /// path; else the error answer (AS4024).
        /// </summary>
        private IResult CatalogOfSyncToken(HttpRequest request, Dictionary<string, string> fields, out User user, out List<CatalogItem> items)
        {
            var target = _store.SyncTokenTarget(fields.Get("syncToken"));
            user = null;
            items = null;
            if (target == null || !string.Equals(target.Item2, CatalogKey(request), StringComparison.OrdinalIgnoreCase))
            {
                return Wire.Error(request, "result", "AS4024", "The sync token is missing or is not one of this catalog.");
            }

            user = target.Item1;
            items = _store.Catalog(user, target.Item2);
            if (fields.Get("showId") != "")
            {
                items = items.Where(x => x.ShowId == fields.Get("showId")).ToList();
            }

            var limit = Wire.ToInt(fields.Get("limit"), 0);
            if (limit > 0)
            {
                items = items.Take(limit).ToList();
            }

            return null;
        }

        /// <summary>
        /// GET api/userCatalog.class.api.php/get/{site}/{catalog}?syncToken[&amp;limit][&amp;showId]
        /// &amp;format=xml2&amp;appID: &lt;result status="success"&gt; of &lt;item assetId showId
        /// completion currentEpisode lastUpdate&gt;, last updated first.
        /// </summary>
        public async Task<IResult> Get(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            User user;
            List<CatalogItem> items;
            var error = CatalogOfSyncToken(context.Request, fields, out user, out items);
            if (error != null)
            {
                return error;
            }

            return Wire.Xml(context.Request, new XElement("result",
                new XAttribute("status", "success"),
                new XAttribute("catalogName", context.Request.RouteValues["catalog"]),
                new XAttribute("siteId", context.Request.RouteValues["site"]),
                items.Select(x => new XElement("item",
                    new XAttribute("assetId", x.AssetId),
                    new XAttribute("showId", x.ShowId),
                    new XAttribute("completion", x.Completion),
                    new XAttribute("currentEpisode", x.CurrentEpisode ? "true" : "false"),
                    new XAttribute("lastUpdate", Wire.Iso(x.LastUpdate))))));
        }

        /// <summary>
        /// GET api/userCatalog.class.api.php/getCarousel/{site}/{catalog}?platform&amp;syncToken
        /// [&amp;limit]&amp;format=xml2&amp;appID (plus the query of the usercatalog:// source): a
        /// canvas with one content group holding the catalog's assets, each with its completion
        /// (as AssetBase holds it, 0 to 1), currentEpisode and lastUpdate.
        /// </summary>
        public async Task<IResult> GetCarousel(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            User user;
            List<CatalogItem> items;
            var error = CatalogOfSyncToken(context.Request, fields, out user, out items);
            if (error != null)
            {
                return error;
            }

            var catalog = (string)context.Request.RouteValues["catalog"];
            var group = new XElement("contentGroup",
                new XAttribute("rowId", catalog),
                new XAttribute("name", catalog == UserStore.WatchlistCatalog ? "My watchlist" : "Continue watching"),
                new XAttribute("renderMode", catalog == UserStore.WatchlistCatalog ? "imageCarousel" : "resumeCarousel"),
                new XAttribute("source", "embed://"),
                new XAttribute("totalCount", items.Count));
            foreach (var item in items)
            {
                var asset = _content.Item(string.IsNullOrEmpty(item.AssetId) ? item.ShowId : item.AssetId);
                if (asset != null)
                {
                    double percent;
                    double.TryParse(item.Completion, NumberStyles.Float, CultureInfo.InvariantCulture, out percent);
                    asset.SetAttributeValue("completion", (percent / 100).ToString(CultureInfo.InvariantCulture));
                    asset.SetAttributeValue("currentEpisode", item.CurrentEpisode ? "true" : "false");
                    asset.SetAttributeValue("lastUpdate", Wire.Iso(item.LastUpdate));
                    group.Add(asset);
                }
            }

            return Wire.Xml(context.Request, new XElement("userCatalog",
                new XAttribute("status", "success"),
                new XAttribute("catalogName", catalog),
                new XAttribute("siteId", context.Request.RouteValues["site"]),
                new XElement("content", group)));
        }

        /// <summary>
        /// POST api/userCatalog.class.api.php/saveItem/{site}/{catalog} (removeItem likewise), JSON
        /// body assetId and/or showId, completion, loginToken, deviceId: changes the catalog and
        /// answers the new sync tokens. AS4024 without a valid token, AS4040 for an unknown asset
        /// or catalog, AS4000 when neither id is given.
        /// </summary>
        public async Task<IResult> Change(HttpContext context, bool save)
        {
            var request = context.Request;
            var fields = await Wire.ReadFieldsAsync(request);
            var user = _store.UserForToken(fields.LoginToken());
            if (user == null)
            {
                return Wire.TokenError(request, "result");
            }

            var assetId = fields.Get("assetId");
            var showId = fields.Get("showId");
            if (assetId == "" && showId == "")
            {
                return Wire.Error(request, "result", "AS4000", "assetId or showId is required.");
            }

            foreach (var id in new[] { assetId, showId }.Where(x => x != ""))
            {
                if (_data.Asset(id) == null && _data.Channel(id) == null)
                {
                    return Wire.Error(request, "result", "AS4040", "Unknown asset '" + id + "'.");
                }
            }

            var known = save
                ? _store.SaveItem(user, CatalogKey(request), assetId, showId, fields.Get("completion"))
                : _store.RemoveItem(user, CatalogKey(request), assetId, showId) >= 0;
            if (!known)
            {
                return Wire.Error(request, "result", "AS4040", "Unknown catalog '" + CatalogKey(request) + "'.");
            }

            return Wire.Xml(request, SyncTokens(user));
        }

        /// <summary>
        /// POST api/mailer.php?plt&amp;appID&amp;siteID, form deviceID, deviceName, deviceType,
        /// loginToken, reportingID, platformInformation, emailBody, emailSubject, fromAddress:
        /// records the feedback. AS4000 without a body or a sender address, AS4024 for a login
        /// token that is given but unknown (signed-out users send none).
        /// </summary>
        public async Task<IResult> Feedback(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var token = fields.LoginToken();
            var user = _store.UserForToken(token);
            if (token != "" && user == null)
            {
                return Wire.TokenError(context.Request, "mailer", 401);
            }

            if (fields.Get("emailBody").Trim() == "" || !fields.Get("fromAddress").Contains('@'))
            {
                return Wire.Error(context.Request, "mailer", "AS4000", "A message and the sender's email address are required.", 400);
            }

            _store.RecordFeedback(fields.Get("fromAddress"), fields.Get("emailSubject"), fields.Get("emailBody"), fields.Get("deviceName"), user);
            return Wire.Xml(context.Request, new XElement("mailer", new XAttribute("status", "success")));
        }

        /// <summary>
        /// POST api/auth.class.api.php/promptAction/{site}/{prompt}/{action}?appID, form deviceId
        /// and loginToken: records the user's answer to a server prompt.
        /// </summary>
        public async Task<IResult> PromptAction(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var user = _store.UserForToken(fields.LoginToken());
            if (user == null)
            {
                return Wire.TokenError(context.Request, "promptAction", 401);
            }

            var rest = ((string)context.Request.RouteValues["rest"]).Trim('/');
            var cut = rest.LastIndexOf('/');
            if (cut <= 0)
            {
                return Wire.Error(context.Request, "promptAction", "AS4000", "The path needs a prompt and an action.", 400);
            }

            Console.WriteLine("  prompt '" + rest.Substring(0, cut) + "' answered '" + rest.Substring(cut + 1) + "' by " + user.Username);
            return Wire.Xml(context.Request, new XElement("promptAction",
                new XAttribute("status", "success"),
                new XAttribute("prompt", rest.Substring(0, cut)),
                new XAttribute("action", rest.Substring(cut + 1))));
        }
    }
}
