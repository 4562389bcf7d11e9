using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Phoenix.Core
{
    /// <summary>
    /// Timings and facts of one playback session, kept by the player and read by the session
    /// consumers for analytics. PlayTime runs only while content plays.
    /// </summary>
    public partial class PlaybackSessionInfo
    {
        public PlaybackSessionInfo()
        {
            PlayTime = new Stopwatch();
            ExternalTargets = new List<string>();
            AssetOpenTime = DateTime.MinValue;
            AssetStartTime = DateTime.MinValue;
            AdOpenTime = DateTime.MinValue;
            StreamOpenTime = DateTime.MinValue;
            StreamStartTime = DateTime.MinValue;
            AdState = AdStatus.OFF;
        }

        public string SessionID { get; set; }
        public string PlayerName { get; set; }
        public PlayerType PlayerType { get; set; }
        /// <summary>
        /// "HD" or "SD", from the stream that was chosen.
        /// </summary>
        public string StreamQuality { get; set; }
        public string StreamType { get; set; }
        public AdStatus AdState { get; set; }
        /// <summary>
        /// When the player for the asset was opened.
        /// </summary>
        public DateTime AssetOpenTime { get; set; }
        /// <summary>
        /// When the asset started to play.
        /// </summary>
        public DateTime AssetStartTime { get; set; }
        public DateTime AdOpenTime { get; set; }
        public DateTime StreamOpenTime { get; set; }
        public DateTime StreamStartTime { get; set; }
        public TimeSpan TimeToLicenseAcquire { get; set; }
        public Stopwatch PlayTime { get; private set; }
        public List<string> ExternalTargets { get; set; }
        public bool ClosedCaptionsActive { get; set; }
    }
}
