namespace OBSAFEN.Core
{
    /// <summary>
    /// How the viewer wants playback to start: muted or not, and with closed captions or not.
    /// </summary>
    public class PlaybackPreferences
    {
        public bool Muted { get; set; }
        public bool ClosedCaptionsEnabled { get; set; }
    }
}
