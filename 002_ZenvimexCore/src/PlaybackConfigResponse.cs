using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using OBSAFEN.Core;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The headend's answer to a playback, download or session update request (format xml2):
    /// either a player configuration or an error code with its message. Reads
    /// <code>
    /// &lt;playback errorCode="" errorMessage="" upgradeUrl="" upgradeVersion=""&gt;
    ///   &lt;config assetId programId sessionId trackSession progressTiming chromecastToken
    ///           licenceUrl certificateUrl streamType streamDuration adEaseSessionDataUrl&gt;
    ///     &lt;stream key url licenceUrl mimeType quality downloadCappedBitrate/&gt;
    ///     &lt;adEasePayload&gt;{json}&lt;/adEasePayload&gt;
    ///     &lt;nextAsset .../&gt;
    ///   &lt;/config&gt;
    ///   &lt;concurrentDevices&gt;&lt;device nickname=""/&gt;&lt;/concurrentDevices&gt;
    /// &lt;/playback&gt;
    /// </code>
    /// An error may also come as an "error" element with code and message attributes.
    /// </summary>
    public partial class PlaybackConfigResponse
    {
        public PlaybackConfigResponse()
        {
            ConcurrentDevicesNickNames = new List<string>();
        }

        public PlaybackConfigResponse(string errorCode) : this(errorCode, null, false, false)
        {
        }

        /// <summary>
        /// An error made on the device rather than sent by the headend.
        /// </summary>
        /// <param name="isLocal">The error was raised on the device.</param>
        /// <param name="isSession">The error concerns the running session rather than its start.</param>
        public PlaybackConfigResponse(string errorCode, string errorMessage, bool isLocal, bool isSession) : this()
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            IsLocalError = isLocal;
            IsSessionError = isSession;
        }

        public PlaybackConfig PlayerConfig { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string UpgradeUrl { get; set; }
        public string UpgradeVersion { get; set; }
        public List<string> ConcurrentDevicesNickNames { get; private set; }
        public bool IsLocalError { get; private set; }
        public bool IsSessionError { get; private set; }
        /// <summary>
        /// The configuration plays a download on the device rather than a stream.
        /// </summary>
        public bool IsDownloadConfig { get; set; }
        /// <summary>
        /// The download is played within its grace period.
        /// </summary>
        public bool IsDownloadGrace { get; set; }

        public bool HasError()
        {
            return !string.IsNullOrEmpty(ErrorCode);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var xml = value as XElement;
            if (xml != null)
            {
                return Convert(xml, targetType, parameter, culture);
            }

            var doc = value as XDocument;
            if (doc != null && doc.Root != null)
            {
                return Convert(doc.Root, targetType, parameter, culture);
            }

            return null;
        }

        /// <summary>
        /// Fills this instance from a playback element (or any element holding one) and returns it.
        /// </summary>
        public PlaybackConfigResponse Convert(XElement value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return this;
            }

            var playback = value.Name.LocalName == "playback" ? value : (value.Descendants("playback").FirstOrDefault() ?? value);

            ErrorCode = Text(playback.Attribute("errorCode")) ?? Text(value.Attribute("errorCode"));
            ErrorMessage = Text(playback.Attribute("errorMessage")) ?? Text(value.Attribute("errorMessage"));

            var error = value.DescendantsAndSelf("error").FirstOrDefault();
            if (error != null)
            {
                ErrorCode = ErrorCode ?? Text(error.Attribute("code")) ?? Text(error.Attribute("errorCode"));
                ErrorMessage = ErrorMessage ?? Text(error.Attribute("message")) ?? Text(error.Attribute("errorMessage")) ?? (string.IsNullOrEmpty(error.Value) ? null : error.Value);
            }

            UpgradeUrl = Text(playback.Attribute("upgradeUrl"));
            UpgradeVersion = Text(playback.Attribute("upgradeVersion"));

            ConcurrentDevicesNickNames.Clear();
            var devices = playback.Element("concurrentDevices");
            if (devices != null)
            {
                ConcurrentDevicesNickNames.AddRange(devices.Elements("device")
                    .Select(x => Text(x.Attribute("nickname")) ?? x.Value)
                    .Where(x => !string.IsNullOrEmpty(x)));
            }

            var config = playback.Element("config");
            if (config != null)
            {
                PlayerConfig = ConvertConfig(config);
            }

            return this;
        }

        static PlaybackConfig ConvertConfig(XElement x)
        {
            var config = new PlaybackConfig
            {
                ZenvimexAssetID = Text(x.Attribute("assetId")),
                ProgramId = Text(x.Attribute("programId")),
                SessionId = Text(x.Attribute("sessionId")),
                TrackSession = Bool(x.Attribute("trackSession")),
                ProgressTiming = Int(x.Attribute("progressTiming"), 30),
                ChromeCastToken = Text(x.Attribute("chromecastToken")),
                FullLicenceUrl = Text(x.Attribute("licenceUrl")),
                CertificateUrl = Text(x.Attribute("certificateUrl")),
                StreamDuration = TimeSpan.FromSeconds(Int(x.Attribute("streamDuration"), 0)),
                AdEaseSessionDataUrl = Text(x.Attribute("adEaseSessionDataUrl")),
            };

            MELVOTRAStreamType streamType;
            var type = Text(x.Attribute("streamType"));
            config.StreamType = type != null && Enum.TryParse(type, true, out streamType) ? streamType : MELVOTRAStreamType.DASH;

            foreach (var s in x.Elements("stream"))
            {
                var key = Text(s.Attribute("key")) ?? "default";
                config.Streams[key] = new VideoStream
                {
                    StreamUrl = Text(s.Attribute("url")),
                    LicenceUrl = Text(s.Attribute("licenceUrl")) ?? config.FullLicenceUrl,
                    MimeType = Text(s.Attribute("mimeType")),
                    Quality = Text(s.Attribute("quality")),
                    DownloadCappedBitrate = Int(s.Attribute("downloadCappedBitrate"), 0),
                };
            }

            var payload = x.Element("adEasePayload");
            if (payload != null && !string.IsNullOrWhiteSpace(payload.Value))
            {
                try
                {
                    config.AdEasePayload = JObject.Parse(payload.Value);
                }
                catch (Exception)
                {
                    // A payload that is not JSON means no server-side ads.
                }
            }

            var next = x.Element("nextAsset");
            if (next != null)
            {
                config.NextAsset = new AssetBase().Convert(next, typeof(AssetBase), null, null) as AssetBase;
            }

            return config;
        }

        static string Text(XAttribute attribute)
        {
            return attribute == null || string.IsNullOrEmpty(attribute.Value) ? null : attribute.Value;
        }

        static bool Bool(XAttribute attribute)
        {
            var text = Text(attribute);
            return text != null && (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase));
        }

        static int Int(XAttribute attribute, int fallback)
        {
            int value;
            return int.TryParse(Text(attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }
    }

    public static class PlaybackConfigResponseExtensions
    {
        /// <summary>
        /// Reads the XML body of a playback response. A body that cannot be read, or a failed
        /// status without an error code in the body, gives an error response with the HTTP status
        /// as its code.
        /// </summary>
        public static async Task<PlaybackConfigResponse> ToPlaybackConfigResponse(this Task<HttpResponseMessage> responseTask)
        {
            var response = await responseTask;
            if (response == null)
            {
                return new PlaybackConfigResponse("NoResponse", null, true, false);
            }

            string body = null;
            if (response.Content != null)
            {
                body = await response.Content.ReadAsStringAsync();
            }

            var result = new PlaybackConfigResponse();
            if (!string.IsNullOrWhiteSpace(body))
            {
                try
                {
                    result.Convert(XDocument.Parse(body).Root, typeof(PlaybackConfigResponse), null, CultureInfo.InvariantCulture);
                }
                catch (Exception x)
                {
                    return new PlaybackConfigResponse("InvalidResponse", x.Message, true, false);
                }
            }

            if (!response.IsSuccessStatusCode && !result.HasError())
            {
                result.ErrorCode = "HTTP" + (int)response.StatusCode;
                result.ErrorMessage = response.ReasonPhrase;
            }

            return result;
        }
    }
}
