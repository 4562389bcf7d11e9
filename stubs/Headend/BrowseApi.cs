// Part of the stand-in headend (see Program.cs): a collection asked for by a path rather than by a
// node ("see all" of a home row, whose data is a collection path), and the user's set-top boxes
// asked to record or to change channel (IQ), with the recordings each user has asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;

namespace Headend
{
    public class BrowseApi
    {
        private readonly HeadendData _data;
        private readonly UserStore _store;
        private readonly ContentApi _content;
        private readonly object _lock = new object();
        private readonly Dictionary<string, List<XElement>> _recordings = new Dictionary<string, List<XElement>>();

        public BrowseApi(HeadendData data, UserStore store, ContentApi content)
        {
            _data = data;
            _store = store;
            _content = content;
        }

        /// <summary>
        /// GET api/categoryTree.class.api.php/GOgetAssets/{site} (no node) with filters, the data of
        /// a home row: a collection path "collection?rootNodeId=..&amp;filter=.." (URL-encoded, once
        /// or more), answered as GOgetAssets/{site}/{rootNodeId} with that filter.
        /// </summary>
        public async Task<IResult> CategoryTreeOfPath(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var path = fields.Get("filters");
            for (var i = 0; i < 3 && path.Contains('%'); i++)
            {
                path = WebUtility.UrlDecode(path);
            }

            var query = path.Contains('?') ? path.Substring(path.IndexOf('?') + 1) : "";
            var values = query.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Split('=', 2))
                .ToDictionary(x => x[0], x => x.Length > 1 ? x[1] : "", StringComparer.OrdinalIgnoreCase);
            if (!values.TryGetValue("rootNodeId", out var node) || node == "")
            {
                return Wire.Error(context.Request, "categoryTree", "AS4040", "No category in '" + path + "'.");
            }

            var rewritten = context.Request.Query.ToDictionary(x => x.Key, x => x.Value);
            rewritten["filters"] = new StringValues(values.TryGetValue("filter", out var filter) ? filter : "");
            context.Request.Query = new QueryCollection(rewritten);
            context.Request.RouteValues["rootNode"] = node;
            return await _content.CategoryTree(context);
        }

        /// <summary>
        /// POST api/iq.class.api.php/{operation}/{site}, form loginToken, deviceId (one of the
        /// user's set-top boxes) and eventId (a showing): record keeps the showing among the user's
        /// recordings, channelChange tunes the box; &lt;iq status="success" operation deviceId
        /// eventId recordings&gt;, or an error (AS4024, AS4000, DM4040, AS4040).
        /// </summary>
        public async Task<IResult> Iq(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var user = _store.UserForToken(fields.LoginToken());
            if (user == null)
            {
                return Wire.TokenError(context.Request, "iq");
            }

            var operation = (string)context.Request.RouteValues["operation"];
            var deviceId = fields.Get("deviceId");
            var eventId = fields.Get("eventId");
            if ((operation != "record" && operation != "channelChange") || deviceId == "" || eventId.Length < 4)
            {
                return Wire.Error(context.Request, "iq", "AS4000", "record or channelChange, deviceId and eventId are required.");
            }

            if (!_store.Devices(user).Any(x => x.IsStatic && x.DeviceId == deviceId))
            {
                return Wire.Error(context.Request, "iq", "DM4040", "'" + deviceId + "' is not a set-top box of this account.");
            }

            var programme = _data.FindEvent(eventId.Substring(0, 3), eventId.Substring(3));
            if (programme == null)
            {
                return Wire.Error(context.Request, "iq", "AS4040", "Unknown event '" + eventId + "'.");
            }

            int count;
            lock (_lock)
            {
                if (!_recordings.TryGetValue(user.Username, out var recordings))
                {
                    _recordings[user.Username] = recordings = new List<XElement>();
                }

                if (operation == "record" && !recordings.Any(x => x.Attr("eventId") == eventId && x.Attr("deviceId") == deviceId))
                {
                    recordings.Add(new XElement("recording", new XAttribute("deviceId", deviceId), new XAttribute("eventId", eventId), new XAttribute("title", programme.Template.Attr("title"))));
                }

                count = recordings.Count;
            }

            Console.WriteLine("  " + operation + " of " + eventId + " on " + deviceId + " for " + user.Username);
            return Wire.Xml(context.Request, new XElement("iq",
                new XAttribute("status", "success"),
                new XAttribute("operation", operation),
                new XAttribute("deviceId", deviceId),
                new XAttribute("eventId", eventId),
                new XAttribute("recordings", count)));
        }
    }
}
