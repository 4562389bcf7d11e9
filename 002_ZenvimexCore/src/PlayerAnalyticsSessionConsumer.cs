/*
 * Maps player session states onto analytics event ids. Most states are published on every
 * occurrence, and the one-off ones are guarded with flags. InitialiseAsync clears the flags and
 * seeds the quarter counter from ResumeCompletion, so quarters watched before a resume are not
 * reported again. Each publish builds a fresh snapshot, and failures while building or publishing
 * are swallowed. Offline assets are accepted too.
 */
using System;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Publishes the player's analytics events, each with a snapshot of the player: open, stream
    /// start, play, pause, resume, buffering, the 25/50/75 percent and complete views, ads and
    /// close. The first snapshot reports the resume point as its completion.
    /// </summary>
    public class PlayerAnalyticsSessionConsumer : BaseSessionConsumer, IPlayerAnalyticsSessionConsumer
    {
        private bool _streamStarted;
        private int _lastQuarterReported;
        private bool _completeReported;

        public double ResumeCompletion { get; set; }

        public override bool SupportsOfflineAssets()
        {
            return true;
        }

        public override System.Threading.Tasks.Task InitialiseAsync()
        {
            _streamStarted = false;
            _completeReported = false;
            // Clamped to 0..1, then floored into quarters. A ResumeCompletion of 0.6 gives 2, so
            // the next event is the 75 percent one; 1.5 gives 4 and suppresses every quarter
            // event.
            _lastQuarterReported = (int)Math.Floor(Math.Max(0, Math.Min(1, ResumeCompletion)) * 4);
            return base.InitialiseAsync();
        }

        public override void ConsumeSessionStateChanged(PlayerSessionState state, IAsset assetInterface, PlaybackSessionInfo info)
        {
            switch (state)
            {
                case PlayerSessionState.StreamOpened:
                    Publish(AnalyticsEvents.EVENT_PLAYER_OPEN, info, ResumeCompletion);
                    break;

                case PlayerSessionState.AssetPlaying:
                case PlayerSessionState.AssetResuming:
                    // The first play-type state is the stream start; later AssetPlaying or
                    // AssetResuming states report play instead.
                    if (!_streamStarted)
                    {
                        _streamStarted = true;
                        Publish(AnalyticsEvents.EVENT_PLAYER_STREAM_START, info);
                    }
                    else
                    {
                        Publish(AnalyticsEvents.EVENT_PLAYER_PLAY, info);
                    }
                    break;

                case PlayerSessionState.Paused:
                    Publish(AnalyticsEvents.EVENT_PLAYER_PAUSE, info);
                    break;

                case PlayerSessionState.Resumed:
                    Publish(AnalyticsEvents.EVENT_PLAYER_RESUME, info);
                    break;

                case PlayerSessionState.Buffering:
                    Publish(AnalyticsEvents.EVENT_PLAYER_BUFFERING, info);
                    break;

                case PlayerSessionState.Progress:
                    ReportViewedQuarters(info);
                    break;

                case PlayerSessionState.CompleteMain:
                case PlayerSessionState.AssetFinished:
                case PlayerSessionState.Complete:
                    if (!_completeReported)
                    {
                        _completeReported = true;
                        // Three end states share one flag, so the full view is reported once, with
                        // completion forced to 1.
                        Publish(AnalyticsEvents.EVENT_PLAYER_VIEWED_100, info, 1);
                    }
                    break;

                case PlayerSessionState.SessionFinished:
                    // Which close event is sent depends only on whether a stream start was seen.
                    Publish(_streamStarted ? AnalyticsEvents.EVENT_PLAYER_CLOSE : AnalyticsEvents.EVENT_PLAYER_CLOSED_NO_VIEW, info);
                    break;
            }
        }

        /// <summary>
        /// Each quarter of the content is reported once, when playback first passes it.
        /// </summary>
        private void ReportViewedQuarters(PlaybackSessionInfo info)
        {
            var player = Player;
            // A missing player, a non-positive duration or a negative position skips the check,
            // which also avoids dividing by zero.
            if (player == null || player.Duration <= TimeSpan.Zero || player.Position < TimeSpan.Zero)
            {
                return;
            }

            var completion = player.Position.TotalMilliseconds / player.Duration.TotalMilliseconds;
            // For example, 45 minutes into 60 gives 0.75 and quarter 3; a jump from quarter 0
            // straight to 3 reports only the 75 percent event.
            var quarter = (int)Math.Floor(Math.Min(completion, 1) * 4);
            // Quarter 4 is left to the complete states, so the progress path never sends the 100
            // percent view.
            if (quarter > _lastQuarterReported && quarter < 4)
            {
                _lastQuarterReported = quarter;
                Publish(AnalyticsEvents.EVENT_PLAYER_VIEWED_XX, info, quarter / 4.0);
            }
        }

        public override void ConsumeAdStart(IAsset asset, PlaybackSessionInfo info)
        {
            Publish(AnalyticsEvents.EVENT_PLAYER_AD_START, info);
        }

        public override void ConsumeAdEnd(IAsset asset, PlaybackSessionInfo info)
        {
            Publish(AnalyticsEvents.EVENT_PLAYER_AD_END, info);
        }

        /// <summary>
        /// Without a targetCompletion, the default is passed to GetPlayerSnapshot unchanged.
        /// </summary>
        private void Publish(string eventId, PlaybackSessionInfo info, double targetCompletion = -1)
        {
            try
            {
                var snapshot = PlayerAnalyticsUtils.GetPlayerSnapshot(Player, Asset, info, targetCompletion, PlayerDateTime);
                var builder = this.AnalyticsEventBuilderWithId(eventId);
                var zenvimexBuilder = builder as ZenvimexAnalyticsMessageBuilder;
                if (zenvimexBuilder != null)
                {
                    zenvimexBuilder.WithPlayerSnapshot(snapshot);
                }

                builder.WithAsset(Asset).Publish();
            }
            catch (Exception)
            {
                // Analytics never interrupts playback.
            }
        }
    }
}
