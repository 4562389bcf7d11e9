/*
 * Turns player session state changes into viewing spans. A span opens when playback starts or
 * resumes, and it closes on pause, finish or stream close, and also from OnPause and Cleanup.
 * `_viewStartedAt` marks whether a span is open, with its default value meaning none. Because of
 * that marker, repeated start or end events do nothing. The started-view event is sent only once
 * per initialisation, guarded by `_started`. Each closed span posts one progress-view event with
 * the seconds of real time it lasted and its start and end positions.
 */
using System;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// Tells the content discovery service what is watched: a started-view event when content
    /// first plays, and a progress-view event with the span watched whenever playback pauses or
    /// ends. Downloaded files are followed too.
    /// </summary>
    public class DiscoConsumer : BaseSessionConsumer, IDiscoConsumer
    {
        /// <summary>
        /// Stays null when nothing is registered in the container, and then every span method
        /// returns early without posting.
        /// </summary>
        private IZenvimexContentDiscoveryAPIService _discoveryService;
        private bool _started;
        private DateTime _viewStartedAt;
        private TimeSpan _spanStart;

        /// <summary>
        /// A caller may set this value. If it is left at zero, it takes the position of the first
        /// span.
        /// </summary>
        public TimeSpan StartPosition { get; set; }

        public override bool SupportsOfflineAssets()
        {
            return true;
        }

        public override System.Threading.Tasks.Task InitialiseAsync()
        {
            if (_discoveryService == null)
            {
                Mvx.TryResolve(out _discoveryService);
            }

            // Clearing the flag lets a reused consumer send a fresh started-view event.
            _started = false;
            return base.InitialiseAsync();
        }

        public override void ConsumeSessionStateChanged(PlayerSessionState state, IAsset assetInterface, PlaybackSessionInfo info)
        {
            switch (state)
            {
                case PlayerSessionState.AssetPlaying:
                case PlayerSessionState.AssetResuming:
                case PlayerSessionState.Resumed:
                    StartSpan(info);
                    break;

                case PlayerSessionState.Paused:
                case PlayerSessionState.AssetFinished:
                case PlayerSessionState.Complete:
                case PlayerSessionState.StreamClosed:
                case PlayerSessionState.SessionFinished:
                    EndSpan();
                    break;
            }
        }

        private void StartSpan(PlaybackSessionInfo info)
        {
            // If a span is already open, a second play or resume event is ignored so that the
            // span's start time is kept.
            if (Asset == null || _discoveryService == null || _viewStartedAt != default(DateTime))
            {
                return;
            }

            _viewStartedAt = DateTime.UtcNow;
            _spanStart = CurrentPosition();

            if (!_started)
            {
                _started = true;
                // Zero counts as unset, so the position where the first span began is reported
                // instead.
                if (StartPosition == TimeSpan.Zero)
                {
                    StartPosition = _spanStart;
                }

                // ProgramId is used when present, and otherwise the asset Id is used.
                _discoveryService.PostStartedViewEvent(Asset.ProgramId ?? Asset.Id, ActionType(), Asset.ChannelCode, _viewStartedAt,
                    Asset.Duration, StartPosition, Asset.StartsAt, AdType(info), Asset.SearchQueryID);
            }
        }

        private CD_ACTION_TYPE ActionType()
        {
            return Asset.isLiveEvent ? CD_ACTION_TYPE.LIVE : CD_ACTION_TYPE.VOD;
        }

        private void EndSpan()
        {
            if (Asset == null || _discoveryService == null || _viewStartedAt == default(DateTime))
            {
                return;
            }

            var end = CurrentPosition();
            // Real time elapsed, truncated to whole seconds, so a span opened 125.7 seconds ago
            // reports 125. The Max keeps the value from going negative.
            var viewed = (int)Math.Max(0, (DateTime.UtcNow - _viewStartedAt).TotalSeconds);

            _discoveryService.PostProgressViewEvent(Asset.ProgramId ?? Asset.Id, ActionType(), Asset.ChannelCode, _viewStartedAt,
                Asset.Duration, viewed, _spanStart, end, Asset.StartsAt, "", Asset.SearchQueryID);

            // Marks the span as closed, so a later EndSpan call (for example Cleanup after Paused)
            // posts nothing.
            _viewStartedAt = default(DateTime);
        }

        private TimeSpan CurrentPosition()
        {
            var player = Player;
            // A missing player, or a position of MinValue, is reported as zero.
            if (player == null || player.Position == TimeSpan.MinValue)
            {
                return TimeSpan.Zero;
            }

            return player.Position;
        }

        private static string AdType(PlaybackSessionInfo info)
        {
            // Gives an empty string when there is no info or ads are off, and otherwise the enum
            // name of the ad state.
            return info == null || info.AdState == AdStatus.OFF ? "" : info.AdState.ToString();
        }

        public override void OnPause()
        {
            // Closes any open span before the base pause handling runs.
            EndSpan();
            base.OnPause();
        }

        public override void Cleanup()
        {
            EndSpan();
            base.Cleanup();
        }
    }
}
