using System;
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
    /// (PE8100). The content positions leave out the ads registered with the position converter.
    /// </summary>
    public class MELVOTRAExoPlayer : MELVOTRADroidPlayer, IXSUPlayer
    {
        const string VideoKey = "video_key";
        const string UserAgent = "OBSAFEN";
        const string PlayerErrorCode = "PE8100";
        const long PositionPollMs = 500;

        readonly IXSUTrace _log;
        readonly IXSUAdStreamPositionConverter _positionConverter;
        readonly Action _pollPosition;
        SimpleExoPlayer _exoPlayer;
        ExoEvents _events;
        IXSUPlayerBundle _bundle;
        View _videoView;
        TaskCompletionSource<bool> _seek;
        MELVOTRAPlayerStatus _statusBeforeSeek;
        bool _seeking;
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
            _positionConverter = positionConverter;
            _pollPosition = PollPosition;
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

        public TimeSpan ContentPosition
        {
            get
            {
                var duration = Duration;
                return duration > TimeSpan.Zero ? _positionConverter.ToContentPosition(Position, duration) : Position;
            }
        }

        public TimeSpan ContentDuration
        {
            get
            {
                var duration = Duration;
                return duration > TimeSpan.Zero ? _positionConverter.ToContentPosition(duration, duration) : duration;
            }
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
        /// </summary>
        public Task Seek(TimeSpan position)
        {
            return OnMainThread(() => SeekNow(position)).Unwrap();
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
            if (!_seeking)
            {
                _statusBeforeSeek = Status;
            }

            _seeking = true;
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
                    SetStatus(_seeking ? MELVOTRAPlayerStatus.SEEKING
                        : _readyOnce ? MELVOTRAPlayerStatus.BUFFERING : MELVOTRAPlayerStatus.LOADING);
                    break;

                case Player.StateReady:
                    _seeking = false;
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
                    _seeking = false;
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
                _seeking = false;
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
            _seeking = false;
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
            if (position != _reportedPositionMs)
            {
                _reportedPositionMs = position;
                RaiseStreamPositionChanged();
            }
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
                _player.RaiseStreamDurationChanged();
            }
        }
    }
}
