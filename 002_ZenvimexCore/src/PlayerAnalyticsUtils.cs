/*
 * Builds PlayerSnapshot analytics records from player state. The streaming overload combines three
 * sources, any of which may be null: the player (position, bitrate), the asset (duration,
 * live-event window) and the session info (ad state, timings, quality). When a source is null, the
 * fields it feeds fall back to zero or stay unset. The download overload fills a snapshot from a
 * DownloadItem, with blank or minimum placeholder values for the session fields.
 * StreamQualityToVideoQuality turns the session's quality string into a VideoQuality.
 */
using System;

using Phoenix.Core;
using Zenvimex.API;
using Zenvimex.Core.Services;
using MvvmCross.Platform;
using OBSAFEN.Core;

namespace Zenvimex.Core
{
    public class PlayerAnalyticsUtils
    {
        public static PlayerSnapshot GetPlayerSnapshot(
			IXSUPlayer player, 
			AssetBase asset, 
			PlaybackSessionInfo sessionInfo, 
			double targetCompletion = -1, // -1 is no value, value between 0 and 1 is value which should be set.
			DateTime playerDateTime = default(DateTime)
        ) 
        {

            var settings = Mvx.Resolve<IApplicationSettings>();
            var properties = Mvx.Resolve<IPlatformProperties>();

            var snapshot = new PlayerSnapshot();

            // A targetCompletion of 0 or more wins; the default of -1 means it is computed from
            // the player. For example, at position 30 s of a 120 s stream the result is 0.25. A
            // null player gives 0.
            snapshot.Completion = targetCompletion >= 0 ? targetCompletion : 
				player == null ? 
					0 : 
					player.Position.TotalMilliseconds / player.Duration.TotalMilliseconds;

            snapshot.CurrentBitrate = player == null ? "0" : player.Bitrate.BPS.ToString();
            snapshot.DeliveryMethod = "STREAM";

            if (asset != null)
            {
                // The asset's integer Duration is read as seconds, so 90 becomes 1 min 30 s.
                snapshot.Duration = new TimeSpan(0, 0, asset.Duration);

				// For live events, completion is measured against the scheduled window, not the
				// stream. For example, a 20:00–22:00 event with a player time of 21:30 gives 5400
				// / 7200 = 0.75, after which Clamp(0, 1) is applied. All times are first converted
				// to UTC.
				if (asset.isLiveEvent)
				{
					snapshot.AssetCompletion = ((playerDateTime.ToUniversalTime() - asset.StartsAt.ToUniversalTime()).TotalSeconds /
											    (asset.EndsAt.ToUniversalTime() - asset.StartsAt.ToUniversalTime()).TotalSeconds)
					    .Clamp(0, 1);
				}
				else{
					snapshot.AssetCompletion = snapshot.Completion;
				}
            }

            if (sessionInfo != null)
            {
                snapshot.CurrentStreamQuality = PlayerAnalyticsUtils.StreamQualityToVideoQuality(sessionInfo.StreamQuality);
                // Ad-episode states map to preroll, pod states map to midroll, and asset playing
                // or resuming maps to WATCHING_OTHER. Every other state counts as watching the
                // content asset.
                switch (sessionInfo.AdState)
                {
                    case AdStatus.AdsPodEpisodeInProgress:
                    case AdStatus.AdsPodEpisodeRequested:
                        snapshot.BehaviourState = PlayerBehaviourState.WATCHING_PREROLL_AD;
                        break;
                    case AdStatus.AdsPodInProgress:
                    case AdStatus.AdsPodRequested:
                        snapshot.BehaviourState = PlayerBehaviourState.WATCHING_MIDROLL_AD;
                        break;
                    case AdStatus.AssetEpisodePlaying:
                    case AdStatus.AssetResuming:
                        snapshot.BehaviourState = PlayerBehaviourState.WATCHING_OTHER;
                        break;
                    default:
                        snapshot.BehaviourState = PlayerBehaviourState.WATCHING_CONTENT_ASSET;
                        break;
                }

                snapshot.PlaybackSessionID = sessionInfo.SessionID;
                snapshot.PlaybackStartTime = sessionInfo.AssetStartTime; // Start Playback (asset.start() / first stream opened - which ever first)
                snapshot.PlaybackOpenTime = sessionInfo.AssetOpenTime; // AssetSelectionViewModel Opened Time.
                snapshot.PlayerName = sessionInfo.PlayerName;
                snapshot.PlayerType = sessionInfo.PlayerType;
                snapshot.AdPlayerOpenTime = sessionInfo.AdOpenTime;
                snapshot.TotalTimeSpentPlaying = sessionInfo.PlayTime.Elapsed;
                snapshot.CurrentBitrate = player == null ? "0" : player.Bitrate.BPS.ToString();
                snapshot.TickTimeSpentPlaying = sessionInfo.PlayTime.Elapsed;
                // An empty quality string is reported as "SD".
                snapshot.StreamResolution = StringUtilities.ValueOrDefault(sessionInfo.StreamQuality, "SD");
                snapshot.TimeToLicenceAquire = sessionInfo.TimeToLicenseAcquire;
                // This is the gap between the stream opening and starting, floored at zero. For
                // example, opened at 2000 ms and started at 1500 ms gives 0, not −500 ms.
                snapshot.TimeToStart = TimeSpan.FromMilliseconds(Math.Max((sessionInfo.StreamStartTime - sessionInfo.StreamOpenTime).TotalMilliseconds, 0));
                snapshot.StreamType = sessionInfo.StreamType;
                snapshot.ExternalTargets = sessionInfo.ExternalTargets;
                snapshot.ClosedCaptionsActive = sessionInfo.ClosedCaptionsActive;
            }

            return snapshot;
        }

        /// <summary>
        /// Streams the quality to video quality.
        /// </summary>
        /// <returns>The quality to video quality.</returns>
        /// <param name="streamQuality">Stream quality.</param>
        public static VideoQuality StreamQualityToVideoQuality(string streamQuality)
        {
            // Null or empty input maps to SD.
            if (string.IsNullOrEmpty(streamQuality))
            {
                return VideoQuality.SD;
            }
            // The match is exact and case-sensitive, so "hd" or any unknown string falls through
            // to SD.
            switch (streamQuality)
            {
                case "HD":
                    return VideoQuality.HD;
                case "SD":
                    return VideoQuality.SD;
            }

            return VideoQuality.SD;

        }

        /// <summary>
        /// Gets the player snapshot.
        /// </summary>
        /// <returns>The player snapshot for downloads.</returns>
        /// <param name="asset">Asset.</param>
        public static PlayerSnapshot GetPlayerSnapshot(
            DownloadItem asset
        )
        {
            var settings = Mvx.Resolve<IApplicationSettings>();
            var properties = Mvx.Resolve<IPlatformProperties>();

            var snapshot = new PlayerSnapshot();

            snapshot.Completion = 0;
            snapshot.CurrentBitrate = asset.DownloadBitrate.ToString();

            // Downloads have no session quality, so quality comes from the settings for the
            // current connection type.
            snapshot.CurrentStreamQuality = settings.VideoQualityForConnectionType(properties.ConnectionType);
            snapshot.DeliveryMethod = "DOWNLOAD";

            if (asset != null)
            {
                snapshot.Duration = new TimeSpan(0, 0, asset.Duration);
            }
            // The session, timing and player fields get blank or minimum placeholder values,
            // because a downloaded item has no streaming session.
            snapshot.PlaybackSessionID = "";
            snapshot.PlaybackStartTime = DateTime.MinValue; // Start Playback (asset.start() / first stream opened - which ever first)
            snapshot.PlaybackOpenTime = DateTime.MinValue; // AssetSelectionViewModel Opened Time.
            snapshot.PlayerName = "";
            snapshot.BehaviourState = PlayerBehaviourState.WATCHING_CONTENT_ASSET;
            snapshot.AdPlayerOpenTime = DateTime.MinValue;
            snapshot.TotalTimeSpentPlaying = TimeSpan.FromSeconds(0);
            snapshot.TimeToStart = TimeSpan.FromSeconds(0);

            return snapshot;
        }
    }
}
