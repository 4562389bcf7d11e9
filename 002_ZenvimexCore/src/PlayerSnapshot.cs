using System;
using System.Collections.Generic;
using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The player's state at one moment, as sent with an analytics event.
    /// </summary>
    public partial class PlayerSnapshot
    {
        /// <summary>
        /// Position over duration, from 0 to 1.
        /// </summary>
        public double Completion { get; set; }
        /// <summary>
        /// Completion of the asset itself; for live events, progress through the scheduled window.
        /// </summary>
        public double AssetCompletion { get; set; }
        public string CurrentBitrate { get; set; }
        public VideoQuality CurrentStreamQuality { get; set; }
        /// <summary>
        /// "STREAM" or "DOWNLOAD".
        /// </summary>
        public string DeliveryMethod { get; set; }
        public TimeSpan Duration { get; set; }
        public PlayerBehaviourState BehaviourState { get; set; }
        public string PlaybackSessionID { get; set; }
        public DateTime PlaybackStartTime { get; set; }
        public DateTime PlaybackOpenTime { get; set; }
        public DateTime AdPlayerOpenTime { get; set; }
        public string PlayerName { get; set; }
        public PlayerType PlayerType { get; set; }
        public TimeSpan TotalTimeSpentPlaying { get; set; }
        public TimeSpan TickTimeSpentPlaying { get; set; }
        public TimeSpan TimeSpentBuffering { get; set; }
        public TimeSpan TimeSpentPaused { get; set; }
        public TimeSpan TimeToStart { get; set; }
        public TimeSpan TimeToLicenceAquire { get; set; }
        public string StreamResolution { get; set; }
        public string StreamType { get; set; }
        public List<string> ExternalTargets { get; set; }
        public bool ClosedCaptionsActive { get; set; }
    }
}
