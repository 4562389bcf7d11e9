using System;
using Newtonsoft.Json.Linq;

namespace Phoenix.Core
{
    /// <summary>
    /// Media as sent to a cast receiver: what to play and how to show it, with the app's own data
    /// for the receiver in CustomData. StreamingPosition is where the receiver reports it is.
    /// </summary>
    public partial class CastMedia
    {
        public string URL { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string StudioName { get; set; }
        public string ImageURL { get; set; }
        public string MimeType { get; set; }
        /// <summary>
        /// Length in seconds; 0 for live streams.
        /// </summary>
        public int Duration { get; set; }
        public CastStreamType StreamType { get; set; }
        public CastContentType ContentType { get; set; }
        /// <summary>
        /// Where to start, in the receiver's unit (seconds on Android, milliseconds elsewhere).
        /// </summary>
        public double resumeFromTime { get; set; }
        public JObject CustomData { get; set; }
        public TimeSpan StreamingPosition { get; set; }
    }
}
