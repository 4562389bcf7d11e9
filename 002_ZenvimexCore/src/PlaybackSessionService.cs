using System;

namespace Zenvimex.Core
{
    /// <summary>
    /// The app-wide record of playback: the asset playing now, the one about to play, the player
    /// session id and the session's times. Registered as a singleton; safe to use from any thread.
    /// Starting a new pending asset resets the times of the session before it.
    /// </summary>
    public class PlaybackSessionService : IPlaybackSessionService
    {
        private readonly object _lock = new object();
        private AssetBase _currentPlayingAsset;
        private AssetBase _pendingPlayingAsset;
        private string _playerSessionId;
        private DateTime _adOpenTime = DateTime.MinValue;
        private DateTime _openTime = DateTime.MinValue;
        private DateTime _startTime = DateTime.MinValue;

        public AssetBase CurrentPlayingAsset
        {
            get { lock (_lock) { return _currentPlayingAsset; } }
            set
            {
                lock (_lock)
                {
                    _currentPlayingAsset = value;
                    // The pending asset has started once it is the one playing.
                    if (value != null && ReferenceEquals(value, _pendingPlayingAsset))
                    {
                        _pendingPlayingAsset = null;
                    }
                }
            }
        }

        public AssetBase PendingPlayingAsset
        {
            get { lock (_lock) { return _pendingPlayingAsset; } }
            set
            {
                lock (_lock)
                {
                    _pendingPlayingAsset = value;
                    if (value != null)
                    {
                        _adOpenTime = DateTime.MinValue;
                        _openTime = DateTime.MinValue;
                        _startTime = DateTime.MinValue;
                    }
                }
            }
        }

        public string PlayerSessionId
        {
            get { lock (_lock) { return _playerSessionId; } }
            set { lock (_lock) { _playerSessionId = value; } }
        }

        public DateTime AdOpenTime
        {
            get { lock (_lock) { return _adOpenTime; } }
            set { lock (_lock) { _adOpenTime = value; } }
        }

        public DateTime OpenTime
        {
            get { lock (_lock) { return _openTime; } }
            set { lock (_lock) { _openTime = value; } }
        }

        public DateTime StartTime
        {
            get { lock (_lock) { return _startTime; } }
            set { lock (_lock) { _startTime = value; } }
        }
    }
}
