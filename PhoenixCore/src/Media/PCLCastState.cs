namespace Phoenix.Core
{
    /// <summary>
    /// Connection state of the cast session, as shown by the cast button.
    /// </summary>
    public enum PCLCastState
    {
        Unsupported,
        NoDevicesAvailable,
        NotConnected,
        Connecting,
        Connected
    }
}
