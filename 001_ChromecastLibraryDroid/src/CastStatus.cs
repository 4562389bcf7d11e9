namespace ChromecastLibrary
{
    /// <summary>
    /// The cast receiver's state: its connection (NotConnected, Connected), its player (Idle,
    /// Playing, PlayingIdle, Paused, Stopped, Finished, Error) and the media it holds
    /// (MediaLoaded ... MediaTransferred). Unknown until the receiver has reported.
    /// </summary>
    public enum CastStatus
    {
        Unknown,
        NotConnected,
        Connected,
        Idle,
        Playing,
        PlayingIdle,
        Paused,
        Stopped,
        Finished,
        Error,
        MediaLoaded,
        MediaStarting,
        MediaPlaying,
        MediaPaused,
        MediaErrored,
        MediaTransferred
    }
}
