namespace Phoenix.Core
{
    /// <summary>
    /// One-off events within a playback session, as opposed to its state changes.
    /// </summary>
    public enum PlayerSessionEvent
    {
        Muted,
        Unmuted,
        ClosedCaptionsOn,
        ClosedCaptionsOff,
        BitrateChanged
    }
}
