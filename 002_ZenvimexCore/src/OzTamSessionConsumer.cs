/*
 * Tracks playback with three flags and the last reported position, so that load, begin and the
 * final event each fire once. InitialiseAsync clears the flags and sets the position mark to
 * ResumeFrom. Progress, complete and stop are ignored until the first play-type state has sent
 * begin. Complete and stop share one flag, so only one of them is ever sent.
 */
using System;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Audience measurement (OzTAM): publishes a load when the stream opens, a begin when content
    /// first plays (with the resume point), a progress event for every minute of content played
    /// and whenever playback pauses, a complete at the end, and a stop when the session ends
    /// before that. Positions are in content time; live sessions count from where they started.
    /// </summary>
    public class OzTamSessionConsumer : BaseSessionConsumer, IOzTamSesssionConsumer
    {
        public const string EVENT_LOAD = "OzTamLoad";
        public const string EVENT_BEGIN = "OzTamBegin";
        public const string EVENT_PROGRESS = "OzTamProgress";
        public const string EVENT_COMPLETE = "OzTamComplete";
        public const string EVENT_STOP = "OzTamStop";

        private static readonly TimeSpan ProgressInterval = TimeSpan.FromSeconds(60);

        private bool _loaded;
        private bool _begun;
        private bool _completed;
        /// <summary>
        /// Position of the last progress event, or ResumeFrom until one is sent; Position() falls
        /// back to it when the player has no position.
        /// </summary>
        private TimeSpan _lastReported;

        public PlayerBehaviour CurrentPlayerBehaviour { get; set; }
        public TimeSpan PlayerDuration { get; set; }
        public TimeSpan ResumeFrom { get; set; }

        /// <summary>
        /// The last position range reported, for the progress events.
        /// </summary>
        public TimeSpan LastReportedPosition
        {
            get { return _lastReported; }
        }

        public override System.Threading.Tasks.Task InitialiseAsync()
        {
            _loaded = false;
            _begun = false;
            _completed = false;
            _lastReported = ResumeFrom;
            return base.InitialiseAsync();
        }

        public override void ConsumeSessionStateChanged(PlayerSessionState state, IAsset assetInterface, PlaybackSessionInfo info)
        {
            switch (state)
            {
                case PlayerSessionState.StreamOpened:
                    if (!_loaded)
                    {
                        _loaded = true;
                        Publish(EVENT_LOAD, info);
                    }
                    break;

                case PlayerSessionState.AssetPlaying:
                case PlayerSessionState.AssetResuming:
                case PlayerSessionState.Resumed:
                    if (!_begun)
                    {
                        _begun = true;
                        // Reset here as well, so a ResumeFrom set after InitialiseAsync still
                        // counts as the starting point.
                        _lastReported = ResumeFrom;
                        Publish(EVENT_BEGIN, info);
                    }
                    break;

                case PlayerSessionState.Progress:
                    // Compares content positions. With ResumeFrom at 5:00, a progress at 6:00
                    // reports and moves the mark to 6:00. After a seek backwards the difference is
                    // negative, and nothing is sent until playback is a minute past the mark
                    // again.
                    if (_begun && Position() - _lastReported >= ProgressInterval)
                    {
                        ReportProgress(info);
                    }
                    break;

                case PlayerSessionState.Paused:
                    if (_begun)
                    {
                        // A pause reports the current position even when less than a minute has
                        // passed, but only if the position moved since the last report.
                        ReportProgress(info);
                    }
                    break;

                case PlayerSessionState.AssetFinished:
                case PlayerSessionState.Complete:
                    if (_begun && !_completed)
                    {
                        // A final progress goes out first, so the last stretch of under a minute
                        // is still counted.
                        ReportProgress(info);
                        _completed = true;
                        Publish(EVENT_COMPLETE, info);
                    }
                    break;

                case PlayerSessionState.StreamClosed:
                case PlayerSessionState.SessionFinished:
                    if (_begun && !_completed)
                    {
                        ReportProgress(info);
                        _completed = true;
                        Publish(EVENT_STOP, info);
                    }
                    break;
            }
        }

        private void ReportProgress(PlaybackSessionInfo info)
        {
            var position = Position();
            // Equal positions send nothing, which also covers the case where Position() fell back
            // to the last reported value.
            if (position != _lastReported)
            {
                Publish(EVENT_PROGRESS, info);
                _lastReported = position;
            }
        }

        private TimeSpan Position()
        {
            var player = Player;
            // TimeSpan.MinValue from the player is treated as no position.
            if (player == null || player.Position == TimeSpan.MinValue)
            {
                return _lastReported;
            }

            return player.Position;
        }

        private void Publish(string eventId, PlaybackSessionInfo info)
        {
            try
            {
                var snapshot = PlayerAnalyticsUtils.GetPlayerSnapshot(Player, Asset, info, -1, PlayerDateTime);
                // A positive PlayerDuration replaces the snapshot's duration; zero or less keeps
                // what the snapshot already holds.
                if (PlayerDuration > TimeSpan.Zero)
                {
                    snapshot.Duration = PlayerDuration;
                }

                var builder = this.AnalyticsEventBuilderWithId(eventId);
                // Only the Zenvimex builder takes a snapshot; other builders publish with just the
                // asset.
                var zenvimexBuilder = builder as ZenvimexAnalyticsMessageBuilder;
                if (zenvimexBuilder != null)
                {
                    zenvimexBuilder.WithPlayerSnapshot(snapshot);
                }

                builder.WithAsset(Asset).Publish();
            }
            catch (Exception)
            {
                // Measurement never interrupts playback.
            }
        }
    }
}
