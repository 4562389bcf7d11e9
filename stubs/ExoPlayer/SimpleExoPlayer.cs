// Stand-in for ExoPlayer 2's SimpleExoPlayer and ExoPlayerFactory: a player of one media source at a
// time that decodes nothing. It keeps what it is asked for (the source, play-when-ready, volume, the
// video view) and what playing would make of it (state, position, duration, tracks), and tells its
// listeners through the queue of the looper it was created on. Its clock moves only when the host
// advances it (ExoPlayerHost.Advance).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Video;

namespace Com.Google.Android.Exoplayer2
{
    public static partial class ExoPlayerFactory
    {
        public static SimpleExoPlayer NewSimpleInstance(Context context, MappingTrackSelector trackSelector)
        {
            return new SimpleExoPlayer(trackSelector);
        }
    }

    /// <summary>
    /// Prepare makes the player buffer; on the host's next advance the source loads: it fails (the
    /// listeners hear OnPlayerError and the player is idle) or the player is ready, with the media's
    /// timeline, tracks and duration (ExoPlayerHost.SetMedia). A ready player that plays moves its
    /// position by what the host advances and ends at the duration; media of unknown length never
    /// ends. A seek moves the position at once and makes a ready or ended player buffer until the
    /// next advance. Getters answer at once; listeners hear of every change, in order, when the
    /// looper's queue runs.
    /// </summary>
    public partial class SimpleExoPlayer : Java.Lang.Object
    {
        readonly Handler _handler = new Handler(Looper.MyLooper() ?? Looper.MainLooper);
        readonly MappingTrackSelector _trackSelector;
        readonly List<IPlayerEventListener> _listeners = new List<IPlayerEventListener>();
        IVideoRendererEventListener _videoListener;
        Surface _surface;
        bool _loaded;
        bool _playWhenReady;
        int _state = Player.StateIdle;
        long _positionMs;
        long _durationMs = C.TimeUnset;

        internal SimpleExoPlayer(MappingTrackSelector trackSelector)
        {
            _trackSelector = trackSelector;
            ExoPlayerHost.Add(this);
        }

        /// <summary>
        /// Stand-in only: the source prepared last; null when idle.
        /// </summary>
        public BaseMediaSource MediaSource { get; private set; }

        /// <summary>
        /// Stand-in only: the view the video is shown in, if any.
        /// </summary>
        public View VideoView { get; private set; }

        public int PlaybackState
        {
            get { return _state; }
        }

        public bool PlayWhenReady
        {
            get { return _playWhenReady; }
            set
            {
                if (_playWhenReady != value)
                {
                    _playWhenReady = value;
                    var state = _state;
                    Tell(l => l.OnPlayerStateChanged(value, state));
                }
            }
        }

        public long CurrentPosition
        {
            get { return _positionMs; }
        }

        /// <summary>
        /// The length of the media in milliseconds; C.TimeUnset until it is loaded or when unknown.
        /// </summary>
        public long Duration
        {
            get { return _durationMs; }
        }

        public float Volume { get; set; } = 1f;

        public void AddListener(IPlayerEventListener listener)
        {
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void RemoveListener(IPlayerEventListener listener)
        {
            _listeners.Remove(listener);
        }

        public void SetVideoDebugListener(IVideoRendererEventListener listener)
        {
            _videoListener = listener;
        }

        /// <summary>
        /// Shows the video in the view; null clears it.
        /// </summary>
        public void SetVideoSurfaceView(SurfaceView surfaceView)
        {
            SetVideoView(surfaceView);
        }

        public void SetVideoTextureView(TextureView textureView)
        {
            SetVideoView(textureView);
        }

        public void Prepare(IMediaSource mediaSource)
        {
            var source = (BaseMediaSource)mediaSource;
            MediaSource = source;
            _loaded = false;
            _positionMs = 0;
            _durationMs = C.TimeUnset;
            SetState(Player.StateBuffering);
            Tell(l => l.OnLoadingChanged(true));
            source.LoadStarted();
        }

        /// <summary>
        /// Moves to the position, kept within the media once its length is known.
        /// </summary>
        public void SeekTo(long positionMs)
        {
            _positionMs = Clamp(positionMs);
            Tell(l => l.OnPositionDiscontinuity(Player.DiscontinuityReasonSeek));
            if (_state == Player.StateReady || _state == Player.StateEnded)
            {
                SetState(Player.StateBuffering);
            }

            Tell(l => l.OnSeekProcessed());
        }

        /// <summary>
        /// Drops the source; the player is idle until prepared again. The position stays.
        /// </summary>
        public void Stop()
        {
            MediaSource = null;
            _loaded = false;
            SetState(Player.StateIdle);
        }

        public void Release()
        {
            Stop();
            _listeners.Clear();
            _videoListener = null;
            VideoView = null;
            _handler.RemoveCallbacksAndMessages(null);
            ExoPlayerHost.Remove(this);
        }

        /// <summary>
        /// Lets the time pass (on the player's looper thread): a buffering player gets ready (a
        /// source not loaded yet loads first, and may fail), a ready one that plays moves on.
        /// </summary>
        internal void Advance(long elapsedMs)
        {
            if (MediaSource == null)
            {
                return;
            }

            if (_state == Player.StateBuffering)
            {
                if (_loaded || Load())
                {
                    SetState(Player.StateReady);
                    if (_surface != null)
                    {
                        var surface = _surface;
                        TellVideo(l => l.OnRenderedFirstFrame(surface));
                    }
                }

                return;
            }

            if (_state != Player.StateReady || !_playWhenReady)
            {
                return;
            }

            _positionMs = Clamp(_positionMs + elapsedMs);
            if (_durationMs != C.TimeUnset && _positionMs == _durationMs)
            {
                SetState(Player.StateEnded);
            }
        }

        bool Load()
        {
            var source = MediaSource;
            var error = source.Load();
            Tell(l => l.OnLoadingChanged(false));
            if (error != null)
            {
                MediaSource = null;
                var playbackError = ExoPlaybackException.CreateForSource(error);
                Tell(l => l.OnPlayerError(playbackError));
                SetState(Player.StateIdle);
                return false;
            }

            _loaded = true;
            var media = ExoPlayerHost.Describe(source.Uri);
            _durationMs = media.DurationMs;
            _positionMs = Clamp(_positionMs);
            var timeline = new SinglePeriodTimeline(_durationMs);
            Tell(l => l.OnTimelineChanged(timeline, null, Player.TimelineChangeReasonPrepared));

            var bitrates = source.IsAdaptive ? media.Bitrates : media.Bitrates.Take(1).ToArray();
            var formats = bitrates.Select((b, i) => new Format(i.ToString(), source.ContainerMimeType, "video/avc", b)).ToArray();
            var groups = new TrackGroupArray(new TrackGroup(formats));
            var selections = _trackSelector.SelectTracks(groups, source.IsAdaptive);
            Tell(l => l.OnTracksChanged(groups, selections));
            var format = selections.Get(0)?.GetFormat(0);
            TellVideo(l => l.OnVideoInputFormatChanged(format));
            return true;
        }

        long Clamp(long positionMs)
        {
            positionMs = Math.Max(0, positionMs);
            return _durationMs == C.TimeUnset ? positionMs : Math.Min(positionMs, _durationMs);
        }

        void SetVideoView(View view)
        {
            VideoView = view;
            _surface = view == null ? null : new Surface();
        }

        void SetState(int state)
        {
            if (_state != state)
            {
                _state = state;
                var playWhenReady = _playWhenReady;
                Tell(l => l.OnPlayerStateChanged(playWhenReady, state));
            }
        }

        void Tell(Action<IPlayerEventListener> call)
        {
            _handler.Post(() =>
            {
                foreach (var listener in _listeners.ToArray())
                {
                    call(listener);
                }
            });
        }

        void TellVideo(Action<IVideoRendererEventListener> call)
        {
            _handler.Post(() =>
            {
                var listener = _videoListener;
                if (listener != null)
                {
                    call(listener);
                }
            });
        }
    }
}
