namespace Phoenix.Core
{
    /// <summary>
    /// Names for the connection kinds as the player reports them. They are values of
    /// <see cref="ConnectionType"/>, so they compare directly with
    /// <see cref="OnConnectionTypeChangedEventArgs.NewConnectionType"/>.
    /// </summary>
    public static partial class NetworkConnectionType
    {
        public const ConnectionType NoNetwork = ConnectionType.None;
        public const ConnectionType WiFi = ConnectionType.Wifi;
    }
}
