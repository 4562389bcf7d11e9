using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Phoenix.Core;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Player helpers: the playback configuration request and time formatting.
    /// </summary>
    public partial class ZenvimexPlayerUtil
    {
        /// <summary>
        /// Asks the headend for the playback configuration of an asset. Live assets (live events
        /// and channels) use the live configuration, everything else the on-demand one. The device
        /// id and login token go in the body; free-to-air builds send no login token. When a cast
        /// receiver is given, its id, name and model are sent so the headend can issue a receiver
        /// token. Never throws: a failed request gives an error response.
        /// </summary>
        public static async Task<PlaybackConfigResponse> PerformConfigRequest(AssetBase asset, PlayerBehaviour behaviour, bool isFTA,
            string castDeviceId = null, string castDeviceName = null, string castDeviceModel = null)
        {
            if (asset == null)
            {
                return new PlaybackConfigResponse("NoAsset", null, true, false);
            }

            var download = asset as Services.DownloadItem;
            if (download != null && download.IsDownloaded && !string.IsNullOrEmpty(download.DownloadPath))
            {
                return DownloadConfigResponse(download);
            }

            try
            {
                var isLive = asset.isLiveEvent || asset.ContentType == ContentItemType.LINEAR
                    || behaviour == PlayerBehaviour.LIVE || behaviour == PlayerBehaviour.LinearChannel || behaviour == PlayerBehaviour.LinearStart;
                var requestBehaviour = isLive ? PlayerBehaviour.LIVE : PlayerBehaviour.Vod;

                var request = Mvx.Resolve<IZenvimexAPIFactory>().CreatePlaybackRequest(asset.Id, requestBehaviour);

                var content = new Dictionary<string, string>();
                content["deviceId"] = Mvx.Resolve<IPlatformProperties>().DeviceID;

                IZenvimexAuthenticationSession authSession;
                if (!isFTA && Mvx.TryResolve(out authSession) && !string.IsNullOrEmpty(authSession.LoginToken))
                {
                    content["loginToken"] = authSession.LoginToken;
                }

                if (!string.IsNullOrEmpty(castDeviceId))
                {
                    content["castDeviceId"] = castDeviceId;
                    content["castDeviceName"] = castDeviceName ?? "";
                    content["castDeviceModel"] = castDeviceModel ?? "";
                }

                request.WithContent(HttpContentType.FORMENCODED, content);

                return await request.GetAsync().ToPlaybackConfigResponse();
            }
            catch (Exception x)
            {
                return new PlaybackConfigResponse("PlaybackConfigFailed", x.Message, true, false);
            }
        }

        /// <summary>
        /// The configuration for playing a downloaded file from the device, with the tracking
        /// session the download was given.
        /// </summary>
        static PlaybackConfigResponse DownloadConfigResponse(Services.DownloadItem download)
        {
            var config = new PlaybackConfig
            {
                SessionId = download.DownloadSessionId,
                TrackSession = download.TrackDownloadSession,
                ProgressTiming = download.DownloadTrackTiming,
                StreamDuration = TimeSpan.FromSeconds(download.Duration),
                // A download is one mp4 file on the device, whatever the streams were.
                StreamType = OBSAFEN.Core.MELVOTRAStreamType.Mp4VoD,
            };
            config.Streams["LOCAL"] = new VideoStream
            {
                StreamUrl = download.DownloadPath,
                DownloadCappedBitrate = download.DownloadBitrate,
            };

            return new PlaybackConfigResponse
            {
                PlayerConfig = config,
                IsDownloadConfig = true,
            };
        }

        /// <summary>
        /// "m:ss" below an hour, "h:mm:ss" from an hour; negative spans are shown by their size.
        /// </summary>
        public static string FormatTimeSpan(TimeSpan span)
        {
            span = span.Duration();
            if (span.TotalHours >= 1)
            {
                return string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
            }

            return string.Format("{0}:{1:00}", span.Minutes, span.Seconds);
        }
    }
}
