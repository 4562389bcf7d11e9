namespace OBSAFEN.Core
{
    /// <summary>
    /// This is why playback stopped. An unset field reads as User, the first member and zero value.
    /// </summary>
    public enum MELVOTRAPlayerStopReason
    {
        User,
        Error,
        EndOfStream,
        NewAssetToPlay,
        ConnectionDrop,
        // The item was replaced or finished before the next one is loaded.
        MediaComplete,

        // The player's view went away (a preview closed).
        Canceled,

        // The player's screen closed (the user left it).
        Closed = User
    }
}
