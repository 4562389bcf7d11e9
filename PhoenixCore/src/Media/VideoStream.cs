namespace Phoenix.Core
{
    /// <summary>
    /// One stream offered by a playback configuration: its URL, licence server, MIME type and
    /// quality ("HD" or "SD").
    /// </summary>
    public partial class VideoStream
    {
        public string StreamUrl { get; set; }
        public string LicenceUrl { get; set; }
        public string MimeType { get; set; }
        public string Quality { get; set; }
        /// <summary>
        /// Bits per second a download of this stream is limited to.
        /// </summary>
        public int DownloadCappedBitrate { get; set; }
    }
}
