using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Extractor;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Source.Dash;
using Com.Google.Android.Exoplayer2.Source.Hls;
using Com.Google.Android.Exoplayer2.Source.Smoothstreaming;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Upstream;
using OBSAFEN.Core;

namespace OBSAFEN.Droid
{
    /// <summary>
    /// Plays HLS, DASH, Smooth Streaming and progressive (MP4) streams with ExoPlayer. Its view is the
    /// video surface: a texture view when the bundle's "video_key" is "texture" (an inline preview),
    /// else a surface view. ExoPlayer's states become the status: LOADING until the item is first
    /// ready, then PLAYING or PAUSED (READY when it does not auto play), BUFFERING while it buffers,
    /// SEEKING from a seek until it is ready again, STOPPED at the end, on a stop or after an error
    /// (PE8100). The item's ad breaks are cue points of a MELVOTRACuepointManager, which the
    /// position feeds; the ad playing and the content positions, which leave the ads out, come
    /// from a MELVOTRAStreamPositionManager over the position converter. Seeks go through a
    /// MELVOTRASeekStateMachine, one at a time. Playback that gets past an ad break not watched
    /// yet (a seek, or time passing in one step) plays that break first, as the manager's pending
    /// ad, then goes on from where it got to.
    /// </summary>
    public class MELVOTRAExoPlayer : MELVOTRADroidPlayer, IXSUPlayer
    {
        const string VideoKey = "video_key";
        const string UserAgent = "OBSAFEN";
        const string PlayerErrorCode = "PE8100";
        const long PositionPollMs = 500;

        readonly IXSUTrace _log;
        readonly Action _pollPosition;
        readonly MELVOTRACuepointManager _cuepoints;
        readonly MELVOTRAStreamPositionManager _positions;
        readonly MELVOTRASeekStateMachine _seekState = new MELVOTRASeekStateMachine();
        readonly MELVOTRAAsyncLock _seekLock = new MELVOTRAAsyncLock();
        readonly List<MELVOTRACuePoint> _adBreaks = new List<MELVOTRACuePoint>();
        readonly HashSet<MELVOTRACuePoint> _watchedAds = new HashSet<MELVOTRACuePoint>();
        SimpleExoPlayer _exoPlayer;
        ExoEvents _events;
        IXSUPlayerBundle _bundle;
        View _videoView;
        TaskCompletionSource<bool> _seek;
        MELVOTRAPlayerStatus _statusBeforeSeek;
        TimeSpan? _pendingAdStart;
        TimeSpan _afterPendingAd;
        bool _readyOnce;
        bool _errorReported;
        bool _cleanedUp;
        bool _muted;
        long _reportedPositionMs = -1;

        /// <summary>
        /// For the fragment manager, which recreates fragments by their parameterless constructor.
        /// </summary>
        public MELVOTRAExoPlayer() : this(null, new MELVOTRAAdStreamPositionConverter())
        {
        }

        public MELVOTRAExoPlayer(IXSUTrace log, IXSUAdStreamPositionConverter positionConverter)
        {
            _log = log;
            _pollPosition = PollPosition;
            _cuepoints = new MELVOTRACuepointManager(log);
            _positions = new MELVOTRAStreamPositionManager(log, positionConverter);
            _cuepoints.CuepointStateChanged += _positions.HandleCuepointStateChanged;
            _cuepoints.CuepointStateChanged += OnCuepointStateChanged;
            _seekState.SeekEnded += (sender, e) => OnMainThread(() => _positions.SeekComplete(Position));
        }

        public TimeSpan Position
        {
            get { return TimeSpan.FromMilliseconds(Math.Max(0, _exoPlayer?.CurrentPosition ?? 0)); }
        }

        /// <summary>
        /// Zero until the stream is loaded, and for a live stream.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                var duration = _exoPlayer?.Duration ?? C.TimeUnset;
                return duration == C.TimeUnset ? TimeSpan.Zero : TimeSpan.FromMilliseconds(duration);
            }
        }

        public TimeSpan StreamPosition
        {
            get { return Position; }
        }

        public TimeSpan StreamDuration
        {
            get { return Duration; }
        }

        /// <summary>
        /// At the position last reported.
        /// </summary>
        public TimeSpan ContentPosition
        {
            get { return _positions.ContentPosition; }
        }

        public TimeSpan ContentDuration
        {
            get { return Duration > TimeSpan.Zero ? _positions.ContentDuration : TimeSpan.Zero; }
        }

        public MELVOTRATimeSpan CurrentAd
        {
            get { return _positions.CurrentAd; }
        }

        public MELVOTRABitrate Bitrate { get; private set; } = MELVOTRABitrate.FromBPS(0);

        /// <summary>
        /// The activity once attached; the player may be asked to play before.
        /// </summary>
        Android.Content.Context PlayerContext
        {
            get { return Context ?? Android.App.Application.Context; }
        }

        public bool Muted
        {
            get { return _muted; }
            set
            {
                _muted = value;
                OnMainThread(ApplyVolume);
            }
        }

        public bool Supports(MELVOTRAStreamType streamType)
        {
            return streamType == MELVOTRAStreamType.HLS || streamType == MELVOTRAStreamType.DASH
                || streamType == MELVOTRAStreamType.SMOOTHSTREAM || streamType == MELVOTRAStreamType.Mp4VoD;
        }

        public void ApplyBundle(IXSUPlayerBundle bundle)
        {
            _bundle = bundle;
        }

        public void RegisterCuepoints(List<MELVOTRACuePoint> cuepoints)
        {
            OnMainThread(() =>
            {
                _cuepoints.ClearCuepointList();
                _positions.Reset();
                _adBreaks.Clear();
                _watchedAds.Clear();
                _pendingAdStart = null;
                _adBreaks.AddRange(cuepoints);
                _adBreaks.Sort();
                _cuepoints.RegisterCuepoints(_adBreaks.ToList());
                _positions.Configure(_adBreaks);
            });
        }

        public Task<bool> Play(MELVOTRAVideoItem item)
        {
            return OnMainThread(() => PlayNow(item ?? CurrentItem));
        }

        public void Pause()
        {
            OnMainThread(() =>
            {
                if (_exoPlayer != null)
                {
                    _exoPlayer.PlayWhenReady = false;
                }
            });
        }

        /// <summary>
        /// Completes once the player has moved to the position; it then buffers before it plays on.
        /// A seek waits for the one before to complete.
        /// </summary>
        public async Task Seek(TimeSpan position)
        {
            using (await _seekLock.LockAsync())
            {
                await OnMainThread(() =>
                {
                    // The user's seek replaces the return planned after a pending ad.
                    _pendingAdStart = null;
                    return SeekNow(position);
                }).Unwrap();
            }
        }

        public Task Stop(MELVOTRAPlayerStopReason reason)
        {
            return OnMainThread(StopNow);
        }

        public void Cleanup(MELVOTRAPlayerStopReason reason)
        {
            OnMainThread(() =>
            {
                StopNow();
                if (_exoPlayer != null)
                {
                    _exoPlayer.RemoveListener(_events);
                    _exoPlayer.Release();
                    _exoPlayer = null;
                }

                CurrentItem = null;
                _cleanedUp = true;
                SetStatus(MELVOTRAPlayerStatus.INACTIVE);
            });
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            string videoKind = null;
            _bundle?.TryGetValue(VideoKey, out videoKind);
            var context = container?.Context ?? Activity;
            _videoView = videoKind == "texture" ? new TextureView(context) : (View)new SurfaceView(context);
            AttachVideoView();
            return _videoView;
        }

        public override void OnDestroyView()
        {
            _videoView = null;
            AttachVideoView();
            base.OnDestroyView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_cleanedUp)
            {
                Cleanup(MELVOTRAPlayerStopReason.User);
            }

            base.Dispose(disposing);
        }

        bool PlayNow(MELVOTRAVideoItem item)
        {
            if (_cleanedUp || item == null)
            {
                return false;
            }

            if (!Supports(item.StreamType) || string.IsNullOrEmpty(item.StreamUrl))
            {
                ReportError(PlayerErrorCode, "No stream to play");
                return false;
            }

            var status = Status;
            if (ReferenceEquals(item, CurrentItem) && _exoPlayer != null && status != MELVOTRAPlayerStatus.STOPPED
                && status != MELVOTRAPlayerStatus.INACTIVE)
            {
                // Loaded already: it goes on from where it is.
                _exoPlayer.PlayWhenReady = true;
                return true;
            }

            Trace("Play {0}", item);
            EndSeek();
            CurrentItem = item;
            _readyOnce = false;
            _errorReported = false;
            _reportedPositionMs = -1;
            _pendingAdStart = null;
            EnsureExoPlayer();
            _exoPlayer.Prepare(BuildMediaSource(item));
            if (item.ResumeFrom > TimeSpan.Zero)
            {
                _exoPlayer.SeekTo((long)item.ResumeFrom.TotalMilliseconds);
            }
            _exoPlayer.PlayWhenReady = item.AutoPlay;
            SetStatus(MELVOTRAPlayerStatus.LOADING);
            return true;
        }

        Task SeekNow(TimeSpan position)
        {
            if (_exoPlayer == null || CurrentItem == null)
            {
                return Task.CompletedTask;
            }

            _seek?.TrySetResult(false);
            var seek = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            _seek = seek;
            if (!_seekState.SeekInProgress)
            {
                _statusBeforeSeek = Status;
            }

            _seekState.SetState(MELVOTRASeekStateMachine.SeekState.STARTED);
            SetStatus(MELVOTRAPlayerStatus.SEEKING);
            _exoPlayer.SeekTo((long)Math.Max(0, position.TotalMilliseconds));
            return seek.Task;
        }

        void StopNow()
        {
            MainHandler.RemoveCallbacks(_pollPosition);
            EndSeek();
            _exoPlayer?.Stop();
            var status = Status;
            if (status != MELVOTRAPlayerStatus.INACTIVE && status != MELVOTRAPlayerStatus.STOPPED)
            {
                SetStatus(MELVOTRAPlayerStatus.STOPPED);
            }
        }

        void EnsureExoPlayer()
        {
            if (_exoPlayer != null)
            {
                return;
            }

            var trackSelector = new DefaultTrackSelector();
            _exoPlayer = ExoPlayerFactory.NewSimpleInstance(PlayerContext, trackSelector);
            _events = new ExoEvents(this, trackSelector);
            _exoPlayer.AddListener(_events);
            _exoPlayer.SetVideoDebugListener(_events);
            ApplyVolume();
            AttachVideoView();
        }

        IMediaSource BuildMediaSource(MELVOTRAVideoItem item)
        {
            var uri = Android.Net.Uri.Parse(item.StreamUrl);
            var dataSourceFactory = new DefaultDataSourceFactory(PlayerContext, UserAgent);
            switch (item.StreamType)
            {
                case MELVOTRAStreamType.DASH:
                    return new DashMediaSource(uri, dataSourceFactory, new DefaultDashChunkSource.Factory(dataSourceFactory), MainHandler, _events);
                case MELVOTRAStreamType.SMOOTHSTREAM:
                    return new SsMediaSource(uri, dataSourceFactory, new DefaultSsChunkSource.Factory(dataSourceFactory), MainHandler, _events);
                case MELVOTRAStreamType.Mp4VoD:
                    return new ExtractorMediaSource(uri, dataSourceFactory, new DefaultExtractorsFactory(), MainHandler, null);
                default:
                    return new HlsMediaSource(uri, dataSourceFactory, MainHandler, _events);
            }
        }

        void AttachVideoView()
        {
            if (_exoPlayer == null)
            {
                return;
            }

            var texture = _videoView as TextureView;
            if (texture != null)
            {
                _exoPlayer.SetVideoTextureView(texture);
            }
            else
            {
                _exoPlayer.SetVideoSurfaceView(_videoView as SurfaceView);
            }
        }

        void ApplyVolume()
        {
            if (_exoPlayer != null)
            {
                _exoPlayer.Volume = _muted ? 0f : 1f;
            }
        }

        /// <summary>
        /// Follows ExoPlayer's current state (the change told may be older than it).
        /// </summary>
        void OnExoStateChanged()
        {
            if (_exoPlayer == null || CurrentItem == null)
            {
                return;
            }

            switch (_exoPlayer.PlaybackState)
            {
                case Player.StateBuffering:
                    if (_seekState.SeekInProgress)
                    {
                        _seekState.SetState(MELVOTRASeekStateMachine.SeekState.BUFFERING);
                    }

                    SetStatus(_seekState.SeekInProgress ? MELVOTRAPlayerStatus.SEEKING
                        : _readyOnce ? MELVOTRAPlayerStatus.BUFFERING : MELVOTRAPlayerStatus.LOADING);
                    break;

                case Player.StateReady:
                    _seekState.SetState(MELVOTRASeekStateMachine.SeekState.ENDED);
                    var playing = _exoPlayer.PlayWhenReady;
                    SetStatus(playing ? MELVOTRAPlayerStatus.PLAYING : _readyOnce ? MELVOTRAPlayerStatus.PAUSED : MELVOTRAPlayerStatus.READY);
                    _readyOnce = true;
                    ReportPosition();
                    if (playing)
                    {
                        MainHandler.RemoveCallbacks(_pollPosition);
                        MainHandler.PostDelayed(_pollPosition, PositionPollMs);
                    }
                    break;

                case Player.StateEnded:
                    _seekState.SetState(MELVOTRASeekStateMachine.SeekState.ENDED);
                    ReportPosition();
                    SetStatus(MELVOTRAPlayerStatus.STOPPED);
                    break;
            }
        }

        void OnSeekProcessed()
        {
            var seek = _seek;
            if (seek == null)
            {
                return;
            }

            _seek = null;
            ReportPosition();
            if (_exoPlayer.PlaybackState == Player.StateIdle)
            {
                // Nothing loaded to buffer: the player stays as it was.
                _seekState.SetState(MELVOTRASeekStateMachine.SeekState.ENDED);
                SetStatus(_statusBeforeSeek);
            }
            else
            {
                OnExoStateChanged();
            }

            seek.TrySetResult(true);
        }

        void EndSeek()
        {
            _seek?.TrySetResult(false);
            _seek = null;
            _seekState.SetState(MELVOTRASeekStateMachine.SeekState.ENDED);
        }

        void OnPlaybackError(Exception error)
        {
            if (_errorReported || CurrentItem == null)
            {
                return;
            }

            _errorReported = true;
            MainHandler.RemoveCallbacks(_pollPosition);
            EndSeek();
            Trace("Playback error {0}", error);
            ReportError(PlayerErrorCode, (error.InnerException ?? error).Message, error);
        }

        void PollPosition()
        {
            var status = Status;
            if (status != MELVOTRAPlayerStatus.PLAYING && status != MELVOTRAPlayerStatus.BUFFERING)
            {
                return;
            }

            ReportPosition();
            MainHandler.PostDelayed(_pollPosition, PositionPollMs);
        }

        void ReportPosition()
        {
            var position = _exoPlayer?.CurrentPosition ?? 0;
            if (position == _reportedPositionMs)
            {
                return;
            }

            var from = _reportedPositionMs;
            _reportedPositionMs = position;
            var at = TimeSpan.FromMilliseconds(position);
            if (from >= 0 && PlayUnwatchedAdBefore(TimeSpan.FromMilliseconds(from), at))
            {
                return;
            }

            _cuepoints.OnPlayerPositionChanged(at);
            _positions.PlayerPosition = at;
            RaiseStreamPositionChanged();
        }

        /// <summary>
        /// Moving from one position to the other passed a whole ad break not watched yet: it is
        /// pending in the cue point manager, and the player goes back to play it (the first such
        /// break), then on to where it got to.
        /// </summary>
        bool PlayUnwatchedAdBefore(TimeSpan from, TimeSpan to)
        {
            var skipped = _adBreaks.OfType<MELVOTRATimeSpan>().FirstOrDefault(x => x.StartTime > from && x.EndTime <= to && !_watchedAds.Contains(x));
            if (skipped == null)
            {
                return false;
            }

            _pendingAdStart = null;
            _afterPendingAd = to;
            _cuepoints.UpdateCuepointPendingAtPosition(skipped.StartTime);
            return _pendingAdStart.HasValue;
        }

        /// <summary>
        /// A pending ad that starts is where the player goes; an ad that ends has been watched,
        /// and when it was the pending one the player goes on to where it got to before.
        /// </summary>
        void OnCuepointStateChanged(object sender, MELVOTRACuepointStateChangedArgs e)
        {
            if (e.AdPending)
            {
                _pendingAdStart = e.Cuepoints.FirstOrDefault(x => x.State == OBSAFENCuepointState.STARTING)?.StartTime;
                if (_pendingAdStart.HasValue)
                {
                    SeekNow(_pendingAdStart.Value);
                }

                return;
            }

            foreach (var ended in e.Cuepoints.OfType<MELVOTRATimeSpan>().Where(x => x.State == OBSAFENCuepointState.ENDING))
            {
                _watchedAds.UnionWith(_adBreaks.OfType<MELVOTRATimeSpan>().Where(x => x.StartTime >= ended.StartTime && x.EndTime <= ended.EndTime));
                if (_pendingAdStart >= ended.StartTime && _pendingAdStart < ended.EndTime)
                {
                    _pendingAdStart = null;
                    SeekNow(_afterPendingAd);
                }
            }
        }

        void OnDurationChanged()
        {
            var duration = Duration;
            _positions.PlayerDuration = duration;
            _cuepoints.PlayerDuration = duration > TimeSpan.Zero ? duration : TimeSpan.MinValue;
            RaiseStreamDurationChanged();
        }

        void Trace(string format, params object[] parameters)
        {
            if (_log != null && MELVOTRA.LoggingEnabled)
            {
                _log.Trace(format, parameters);
            }
        }

        /// <summary>
        /// The event logger, attached to ExoPlayer, its video renderer and the adaptive sources,
        /// that also hands the player what it needs: states, processed seeks, the duration, errors
        /// and the bitrate.
        /// </summary>
        sealed class ExoEvents : MELVOTRAEventLogger
        {
            readonly MELVOTRAExoPlayer _player;

            public ExoEvents(MELVOTRAExoPlayer player, MappingTrackSelector trackSelector) : base(trackSelector)
            {
                _player = player;
                PlaybackError += (sender, e) => _player.OnPlaybackError(e);
                BitrateChanged += (sender, e) => _player.Bitrate = e.BitsPerSecond < 0 ? MELVOTRABitrate.FromBPS(0) : e;
            }

            public override void OnPlayerStateChanged(bool playWhenReady, int state)
            {
                base.OnPlayerStateChanged(playWhenReady, state);
                _player.OnExoStateChanged();
            }

            public override void OnSeekProcessed()
            {
                base.OnSeekProcessed();
                _player.OnSeekProcessed();
            }

            public override void OnTimelineChanged(Timeline timeline, Java.Lang.Object manifest, int reason)
            {
                base.OnTimelineChanged(timeline, manifest, reason);
                _player.OnDurationChanged();
            }
        }
    }
}
