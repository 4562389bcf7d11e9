// Stand-in for the video decoding device: no picture or sound, but it keeps a player's state
// (status, position, duration, mute) and raises the player events, so the code that drives a
// player runs without one. Time passes only when Advance is called.
using System;
using System.Threading.Tasks;

namespace OBSAFEN.Core
{
    /// <summary>
    /// A player that plays nothing but behaves like one: Play loads the item (LOADING, then
    /// PLAYING from its resume point), Advance moves the position while playing, reaching the
    /// duration stops it (STOPPED); Pause, Seek and Stop act at once. Live items have no end.
    /// The duration comes from the bundle ("duration_seconds") or SetDuration.
    /// </summary>
    public class MELVOTRAStandInPlayer : IXSUPlayer
    {
        public const string DurationKey = "duration_seconds";

        private readonly object _lock = new object();
        private MELVOTRAPlayerStatus _status = MELVOTRAPlayerStatus.INACTIVE;
        private TimeSpan _position = TimeSpan.Zero;
        private TimeSpan _duration = TimeSpan.Zero;
        private bool _disposed;

        /// <summary>
        /// Converts positions to content positions when ads are registered; optional.
        /// </summary>
        public IXSUAdStreamPositionConverter PositionConverter { get; set; }

        public MELVOTRAPlayerStatus Status
        {
            get { lock (_lock) { return _status; } }
        }

        public MELVOTRAVideoItem CurrentItem { get; private set; }

        public TimeSpan Position
        {
            get { lock (_lock) { return _position; } }
        }

        public TimeSpan Duration
        {
            get { lock (_lock) { return _duration; } }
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
                var converter = PositionConverter;
                return converter != null ? converter.ToContentPosition(Position, Duration) : Position;
            }
        }

        public TimeSpan ContentDuration
        {
            get
            {
                var converter = PositionConverter;
                return converter != null ? converter.ToContentPosition(Duration, Duration) : Duration;
            }
        }

        public MELVOTRABitrate Bitrate { get; set; } = MELVOTRABitrate.FromBPS(0);

        public bool Muted { get; set; }

        public IXSUPlayerBundle Bundle { get; private set; }

        public event EventHandler<MELVOTRAPlayerStateChangedEventArgs> StateChanged;
        public event EventHandler<MELVOTRAPlayerErrorEventArgs> Error;
        public event EventHandler StreamPositionChanged;
        public event EventHandler StreamDurationChanged;

        public bool Supports(MELVOTRAStreamType streamType)
        {
            return true;
        }

        public void ApplyBundle(IXSUPlayerBundle bundle)
        {
            Bundle = bundle;
            string seconds;
            double value;
            if (bundle != null && bundle.TryGetValue(DurationKey, out seconds)
                && double.TryParse(seconds, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
            {
                SetDuration(TimeSpan.FromSeconds(value));
            }
        }

        /// <summary>
        /// The length of the stream, as a real player learns it once loaded.
        /// </summary>
        public void SetDuration(TimeSpan duration)
        {
            lock (_lock)
            {
                _duration = duration < TimeSpan.Zero ? TimeSpan.Zero : duration;
            }

            StreamDurationChanged?.Invoke(this, EventArgs.Empty);
        }

        public Task<bool> Play(MELVOTRAVideoItem item)
        {
            if (_disposed)
            {
                return Task.FromResult(false);
            }

            if (item == null)
            {
                if (CurrentItem == null)
                {
                    return Task.FromResult(false);
                }

                item = CurrentItem;
            }

            if (string.IsNullOrEmpty(item.StreamUrl))
            {
                Error?.Invoke(this, new MELVOTRAPlayerErrorEventArgs("PE8100", "No stream to play"));
                return Task.FromResult(false);
            }

            if (!ReferenceEquals(item, CurrentItem) || Status == MELVOTRAPlayerStatus.STOPPED || Status == MELVOTRAPlayerStatus.INACTIVE)
            {
                CurrentItem = item;
                SetStatus(MELVOTRAPlayerStatus.LOADING);
                lock (_lock)
                {
                    _position = item.ResumeFrom > TimeSpan.Zero ? item.ResumeFrom : TimeSpan.Zero;
                }
                StreamPositionChanged?.Invoke(this, EventArgs.Empty);
                SetStatus(MELVOTRAPlayerStatus.READY);

                if (!item.AutoPlay)
                {
                    return Task.FromResult(true);
                }
            }

            SetStatus(MELVOTRAPlayerStatus.PLAYING);
            return Task.FromResult(true);
        }

        public void Pause()
        {
            if (Status == MELVOTRAPlayerStatus.PLAYING || Status == MELVOTRAPlayerStatus.BUFFERING)
            {
                SetStatus(MELVOTRAPlayerStatus.PAUSED);
            }
        }

        /// <summary>
        /// Moves the position by the elapsed time while playing; reaching the end of a stream
        /// that is not live stops it.
        /// </summary>
        public void Advance(TimeSpan elapsed)
        {
            if (Status != MELVOTRAPlayerStatus.PLAYING || elapsed <= TimeSpan.Zero)
            {
                return;
            }

            bool ended;
            lock (_lock)
            {
                _position += elapsed;
                var isLive = CurrentItem != null && CurrentItem.IsLive;
                ended = !isLive && _duration > TimeSpan.Zero && _position >= _duration;
                if (ended)
                {
                    _position = _duration;
                }
            }

            StreamPositionChanged?.Invoke(this, EventArgs.Empty);

            if (ended)
            {
                SetStatus(MELVOTRAPlayerStatus.STOPPED);
            }
        }

        public Task Seek(TimeSpan position)
        {
            var previous = Status;
            SetStatus(MELVOTRAPlayerStatus.SEEKING);
            lock (_lock)
            {
                if (position < TimeSpan.Zero)
                {
                    position = TimeSpan.Zero;
                }
                if (_duration > TimeSpan.Zero && position > _duration)
                {
                    position = _duration;
                }
                _position = position;
            }

            StreamPositionChanged?.Invoke(this, EventArgs.Empty);
            SetStatus(previous == MELVOTRAPlayerStatus.SEEKING ? MELVOTRAPlayerStatus.PLAYING : previous);
            return Task.FromResult(true);
        }

        public Task Stop(MELVOTRAPlayerStopReason reason)
        {
            if (Status != MELVOTRAPlayerStatus.INACTIVE && Status != MELVOTRAPlayerStatus.STOPPED)
            {
                SetStatus(MELVOTRAPlayerStatus.STOPPED);
            }

            return Task.FromResult(true);
        }

        public void Cleanup(MELVOTRAPlayerStopReason reason)
        {
            Stop(reason);
            CurrentItem = null;
            SetStatus(MELVOTRAPlayerStatus.INACTIVE);
        }

        /// <summary>
        /// Reports an error as the decoder would.
        /// </summary>
        public void Fail(string errorCode, string message)
        {
            Error?.Invoke(this, new MELVOTRAPlayerErrorEventArgs(errorCode, message));
            SetStatus(MELVOTRAPlayerStatus.STOPPED);
        }

        void SetStatus(MELVOTRAPlayerStatus status)
        {
            MELVOTRAPlayerStatus old;
            lock (_lock)
            {
                old = _status;
                if (old == status)
                {
                    return;
                }
                _status = status;
            }

            StateChanged?.Invoke(this, new MELVOTRAPlayerStateChangedEventArgs(old, status));
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            StateChanged = null;
            Error = null;
            StreamPositionChanged = null;
            StreamDurationChanged = null;
        }
    }
}
