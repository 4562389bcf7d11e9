using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using OBSAFEN.Core;
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// The playback configuration the headend hands out for one asset: the streams to choose from
    /// (keyed by connection and quality, e.g. "WIFIHIGH"), licence details, the tracking session
    /// and the asset to offer next.
    /// </summary>
    public class PlaybackConfig
    {
        public PlaybackConfig()
        {
            // A configuration built on the device (a tuner channel's) keeps the default stream
            // type, FREE_TO_AIR; the headend's names its own (DASH when it does not).
            Streams = new Dictionary<string, VideoStream>();
            StreamDuration = TimeSpan.Zero;
        }

        public Dictionary<string, VideoStream> Streams { get; private set; }

        /// <summary>
        /// Licence server URL with its query, used when a stream has none of its own.
        /// </summary>
        public string FullLicenceUrl { get; set; }
        public string CertificateUrl { get; set; }
        public MELVOTRAStreamType StreamType { get; set; }
        /// <summary>
        /// Length of the stream; for live channels, the length of the seekable window.
        /// </summary>
        public TimeSpan StreamDuration { get; set; }

        /// <summary>
        /// The headend's session id for the progress updates of this playback.
        /// </summary>
        public string SessionId { get; set; }
        public bool TrackSession { get; set; }
        /// <summary>
        /// Seconds between progress updates.
        /// </summary>
        public int ProgressTiming { get; set; }
        /// <summary>
        /// Login token handed to a cast receiver in place of the user's own.
        /// </summary>
        public string ChromeCastToken { get; set; }

        public string ZenvimexAssetID { get; set; }
        public string ProgramId { get; set; }

        /// <summary>
        /// The episode to offer when this one ends; null when there is none.
        /// </summary>
        public AssetBase NextAsset { get; set; }

        /// <summary>
        /// Server-side ad data, an object holding "adEasePayload"; null without ads.
        /// </summary>
        public JObject AdEasePayload { get; set; }
        public string AdEaseSessionDataUrl { get; set; }
    }
}
