// Part of the stand-in headend (see Program.cs): playback configs, sessions, downloads and the
// streams they point to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Http;

namespace Headend
{
    public class PlaybackApi
    {
        /// <summary>
        /// The stream keys: the connection as ToZenvimexAPIConnection gives it, upper-cased, and a
        /// VideoQuality name, as the rate parameter and the players look streams up.
        /// </summary>
        private static readonly string[] Connections = { "WIFI", "MOBILE" };
        private static readonly string[] Qualities = { "Low", "High", "Best", "SD", "HD" };

        private readonly HeadendData _data;
        private readonly UserStore _store;

        public PlaybackApi(HeadendData data, UserStore store)
        {
            _data = data;
            _store = store;
        }

        /// <summary>
        /// The &lt;playback status="success"&gt; answer, as PlaybackConfigResponse reads it: a
        /// &lt;config&gt; with one &lt;stream&gt; per key (connection and quality as the rate
        /// parameter names them, e.g. WIFIHigh) served by /stream, the session to report progress
        /// on, a token for a cast receiver, for an episode the next episode as &lt;nextAsset&gt; and,
        /// for an asset with ad breaks (ads.json), the breaks as &lt;adEasePayload&gt;
        /// {"adEasePayload":{"breaks":[{start, duration}]}} and a stream that long the more. A
        /// show plays its first episode; a live channel has a two-hour window.
        /// A preview (promo tiles) has no session. Phones and tablets (dash) get DASH manifests (their
        /// previews too).
        /// </summary>
        public static XElement Playback(HeadendData data, XElement asset, string sessionId, string castToken, string rate, bool download, bool dash = false)
        {
            if (asset.Attr("contentType") == "TV_SHOW" || asset.Attr("contentType") == "TV_SEASON")
            {
                asset = asset.Descendants("assetItem").First(x => x.Attr("contentType") == "TV_EPISODE");
            }

            var id = asset.Attr("id");
            var live = asset.Attr("contentType") == "LINEAR";
            var keys = Connections.SelectMany(c => Qualities.Select(q => c + q)).Concat(rate == "" ? new string[0] : new[] { rate }).Distinct();
            var file = download ? "download.mp4" : (sessionId == null ? "preview" : (dash ? "manifest" : "master")) + (dash ? ".mpd" : ".m3u8");
            var licence = "{base}/stream/" + id + "/licence";
            var ads = live || download || sessionId == null ? null : data.AdBreaks[id];
            var config = new XElement("config",
                new XAttribute("assetId", id),
                new XAttribute("programId", asset.Attr("programId")),
                new XAttribute("sessionId", sessionId ?? ""),
                new XAttribute("trackSession", sessionId == null ? "false" : "true"),
                new XAttribute("progressTiming", "60"),
                new XAttribute("chromecastToken", castToken ?? ""),
                new XAttribute("licenceUrl", licence),
                new XAttribute("certificateUrl", ""),
                new XAttribute("streamType", download ? "Mp4VoD" : (dash ? "DASH" : "HLS")),
                new XAttribute("streamDuration", live ? "7200" : (Wire.ToInt(asset.Attr("duration"), 0) + (ads == null ? 0 : data.AdSeconds(id))).ToString(CultureInfo.InvariantCulture)),
                keys.Select(key => new XElement("stream",
                    new XAttribute("key", key),
                    new XAttribute("url", "{base}/stream/" + id + "/" + key + "-" + file),
                    new XAttribute("licenceUrl", licence),
                    new XAttribute("mimeType", download ? "video/mp4" : (dash ? "application/dash+xml" : "application/x-mpegURL")),
                    new XAttribute("quality", Qualities.FirstOrDefault(key.EndsWith) ?? ""),
                    new XAttribute("downloadCappedBitrate", "2500000"))));
            if (ads != null)
            {
                config.Add(new XElement("adEasePayload", new JsonObject { ["adEasePayload"] = new JsonObject { ["breaks"] = ads.DeepClone() } }.ToJsonString()));
            }

            var next = live ? null : data.NextEpisode(asset);
            if (next != null)
            {
                config.Add(new XElement("nextAsset", next.Attributes()));
            }

            return new XElement("playback", new XAttribute("status", "success"), config);
        }

        /// <summary>
        /// The user of the request's login token (null for a free-to-air channel played without
        /// one), the device and the asset to play, or the error answer: AS4024 without a valid
        /// token, AS4000 without deviceId, AS4040 for an unknown or unplayable asset (a live config
        /// takes a channel's asset id or code), PS403 when the asset is in none of the user's
        /// entitlements and not free for signed-in users.
        /// </summary>
        private IResult Check(HttpContext context, Dictionary<string, string> fields, bool live, out User user, out XElement asset)
        {
            var request = context.Request;
            var id = (string)request.RouteValues["assetId"];
            user = _store.UserForToken(fields.LoginToken());
            asset = null;
            XElement channel = null;
            if (live)
            {
                channel = _data.Channel(id ?? "");
                asset = channel == null ? null : _data.ChannelAsset(channel, _data.OnNow(channel, DateTime.UtcNow));
            }
            else
            {
                asset = _data.Asset(id);
                asset = asset != null && (asset.Attr("contentType") == "MOVIE" || asset.Attr("contentType") == "TV_EPISODE") ? asset : null;
            }

            if (user == null && !(channel != null && channel.Attr("fta") == "true" && fields.LoginToken() == ""))
            {
                return Wire.TokenError(request, "playback");
            }

            if (fields.Get("deviceId") == "")
            {
                return Wire.Error(request, "playback", "AS4000", "deviceId is required.");
            }

            if (asset == null)
            {
                return Wire.Error(request, "playback", "AS4040", "Nothing to play for '" + id + "'.");
            }

            var free = asset.Attr("freeAssetState") == "LOGIN" || asset.Attr("freeAssetState") == "ANONYMOUS";
            if (user != null && !free && !user.Entitlements.Contains(asset.Attr("entitlement")))
            {
                return Wire.Error(request, "playback", "PS403", "'" + asset.Attr("title") + "' is not in your package.");
            }

            return null;
        }

        /// <summary>
        /// GET/POST api/playback.class.api.php/GOgetVODConfig/{vodSite}/1/{assetId} and
        /// GOgetLiveConfig/{liveSite}/1/{channel}, query format, plt, rate, appID, appVersion,
        /// manufacturer, deviceCaps, form deviceId, loginToken (none for free-to-air channels) and
        /// castDeviceId, castDeviceName, castDeviceModel when casting: the playback config with a
        /// new session. PS490 (with &lt;concurrentDevices&gt;&lt;device nickname&gt;) when the
        /// user's other devices already play as many streams as allowed.
        /// </summary>
        public async Task<IResult> Config(HttpContext context, bool live)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            User user;
            XElement asset;
            var error = Check(context, fields, live, out user, out asset);
            if (error != null)
            {
                return error;
            }

            if (user == null)
            {
                return Wire.Xml(context.Request, Playback(_data, asset, null, null, fields.Get("rate"), false));
            }

            var playing = _store.OtherDevicesPlaying(user, fields.Get("deviceId"));
            if (playing.Count >= user.MaxStreams)
            {
                var answer = Wire.ErrorElement("playback", "PS490", "You are already watching on " + string.Join(", ", playing) + ".");
                answer.Add(new XElement("concurrentDevices", playing.Select(x => new XElement("device", new XAttribute("nickname", x)))));
                Console.WriteLine("  -> PS490 streams in use on " + string.Join(", ", playing));
                return Wire.Xml(context.Request, answer);
            }

            var session = _store.StartSession(user, fields.Get("deviceId"));
            var castToken = fields.Get("castDeviceId") == "" ? null : _store.CastToken(user, fields.Get("castDeviceId"));
            var dash = fields.Get("plt").EndsWith("_phone") || fields.Get("plt").EndsWith("_tablet");
            var config = Playback(_data, asset, session.Id, castToken, fields.Get("rate"), false, dash);
            foreach (var stream in config.Descendants("stream").Where(x => user.StreamBase != null))
            {
                stream.SetAttributeValue("url", stream.Attr("url").Replace("{base}", user.StreamBase));
            }
            return Wire.Xml(context.Request, config);
        }

        /// <summary>
        /// GET/POST api/playback.class.api.php/GOupdateSession/{site}/{assetId}?format
        /// [&amp;completion&amp;duration]&amp;appID, form deviceId, loginToken, sessionId,
        /// sessionStatus (STARTED, PROGRESS, FINISHED). PS499 for a session that is unknown, ended
        /// or timed out (five minutes without an update).
        /// </summary>
        public async Task<IResult> UpdateSession(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            var user = _store.UserForToken(fields.LoginToken());
            if (user == null)
            {
                return Wire.TokenError(context.Request, "playback");
            }

            var session = _store.UpdateSession(user, fields.Get("sessionId"), fields.Get("sessionStatus"));
            if (session == null)
            {
                return Wire.Error(context.Request, "playback", "PS499", "The playback session has ended; start playback again.");
            }

            return Wire.Xml(context.Request, new XElement("playback",
                new XAttribute("status", "success"),
                new XAttribute("sessionId", session.Id),
                new XAttribute("sessionStatus", fields.Get("sessionStatus"))));
        }

        /// <summary>
        /// POST api/playback.class.api.php/GOgetDownloadConfig/{site}/1/{assetId}?format&amp;plt
        /// &amp;appID&amp;rate, form deviceId and loginToken: the playback config of the download
        /// (an mp4 per stream key). AS4040 when the asset cannot be downloaded.
        /// </summary>
        public async Task<IResult> DownloadConfig(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            User user;
            XElement asset;
            var error = Check(context, fields, false, out user, out asset);
            if (error != null)
            {
                return error;
            }

            if (asset.Attr("downloadable") != "true")
            {
                return Wire.Error(context.Request, "playback", "AS4040", "'" + asset.Attr("title") + "' cannot be downloaded.");
            }

            var answer = Playback(_data, asset, null, null, fields.Get("rate"), true);
            answer.SetAttributeValue("isDownloadConfig", "true");
            return Wire.Xml(context.Request, answer);
        }

        /// <summary>
        /// POST api/playback.class.api.php/GOactivateDownload/{site}/1/{assetId}, form deviceId and
        /// loginToken: records the download against the user and answers its licence (a playback
        /// element with drmLicence, as the app reads it); DL4090 past the user's most downloads.
        /// </summary>
        public async Task<IResult> ActivateDownload(HttpContext context)
        {
            var fields = await Wire.ReadFieldsAsync(context.Request);
            User user;
            XElement asset;
            var error = Check(context, fields, false, out user, out asset);
            if (error != null)
            {
                return error;
            }

            if (!_store.ActivateDownload(user, fields.Get("deviceId"), asset.Attr("id")))
            {
                return Wire.Error(context.Request, "download", "DL4090", "You have reached your download limit of " + user.MaxDownloads + ".");
            }

            return Wire.Xml(context.Request, new XElement("playback",
                new XAttribute("status", "success"),
                new XAttribute("drmLicence", "licence-" + asset.Attr("id") + "-" + fields.Get("deviceId")),
                new XAttribute("assetId", asset.Attr("id")),
                new XAttribute("deviceId", fields.Get("deviceId")),
                new XAttribute("expiresAt", Wire.Iso(DateTime.UtcNow.AddDays(30)))));
        }

        /// <summary>
        /// GET stream/{assetId}/{file}: an HLS playlist (.m3u8) or a DASH manifest (.mpd) of the
        /// asset's length (a played stream's, master.m3u8 or manifest.mpd, with its ad breaks), a
        /// few bytes standing for a segment, an mp4 or a licence; nothing here is decoded.
        /// </summary>
        public IResult Stream(HttpContext context)
        {
            var file = (string)context.Request.RouteValues["file"];
            if (file.EndsWith(".m3u8", StringComparison.OrdinalIgnoreCase) || file.EndsWith(".mpd", StringComparison.OrdinalIgnoreCase))
            {
                // An on-demand asset's playlist lasts as long as the asset and ends; a live one
                // (a channel, or an asset of no length) keeps three segments open.
                var asset = _data.Asset((string)context.Request.RouteValues["assetId"]);
                var seconds = asset == null || asset.Attr("contentType") == "LINEAR" ? 0 : Wire.ToInt(asset.Attr("duration"), 0)
                    + (file.EndsWith("-master.m3u8", StringComparison.OrdinalIgnoreCase) || file.EndsWith("-manifest.mpd", StringComparison.OrdinalIgnoreCase) ? _data.AdSeconds(asset.Attr("id")) : 0);
                if (file.EndsWith(".mpd", StringComparison.OrdinalIgnoreCase))
                {
                    // A static manifest says its length; a live one is dynamic and says none.
                    XNamespace mpd = "urn:mpeg:dash:schema:mpd:2011";
                    return Results.Text(new XElement(mpd + "MPD",
                        new XAttribute("type", seconds > 0 ? "static" : "dynamic"),
                        seconds > 0 ? new XAttribute("mediaPresentationDuration", "PT" + seconds + "S") : null,
                        new XElement(mpd + "Period")).ToString(), "application/dash+xml");
                }

                var playlist = new StringBuilder("#EXTM3U\n#EXT-X-VERSION:3\n#EXT-X-TARGETDURATION:10\n#EXT-X-MEDIA-SEQUENCE:0\n");
                for (var i = 0; i < (seconds > 0 ? (seconds + 9) / 10 : 3); i++)
                {
                    var length = seconds > 0 ? Math.Min(10, seconds - 10 * i) : 10;
                    playlist.Append(string.Format(CultureInfo.InvariantCulture, "#EXTINF:{0}.0,\nsegment{1}.ts\n", length, i));
                }

                return Results.Text((seconds > 0 ? playlist.Append("#EXT-X-ENDLIST\n") : playlist).ToString(), "application/x-mpegURL");
            }

            var type = file.EndsWith(".mp4", StringComparison.OrdinalIgnoreCase) ? "video/mp4" : (file.EndsWith(".ts", StringComparison.OrdinalIgnoreCase) ? "video/MP2T" : "application/octet-stream");
            return Results.Bytes(Encoding.ASCII.GetBytes("HEADEND STAND-IN MEDIA " + file), type);
        }
    }
}
