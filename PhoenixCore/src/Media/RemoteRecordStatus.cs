namespace Phoenix.Core
{
    /// <summary>
    /// Whether a live programme can be recorded on the user's set-top box, and whether it is.
    /// </summary>
    public enum RemoteRecordStatus
    {
        None,
        Recordable,
        Recording
    }
}
