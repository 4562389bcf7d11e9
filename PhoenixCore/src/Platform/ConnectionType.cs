namespace Phoenix.Core
{
    /// <summary>
    /// The kind of network the device is connected through. Callers spell the same kind in
    /// several ways (Wifi, WiFi, WIFI; Mobile, Cellular, CELLULAR; None, Offline, Down), so each
    /// spelling is an alias of one value and compares equal to it.
    /// </summary>
    public enum ConnectionType
    {
        None = 0,
        Offline = None,
        Down = None,
        Wifi = 1,
        WiFi = Wifi,
        WIFI = Wifi,
        Mobile = 2,
        Cellular = Mobile,
        CELLULAR = Mobile,
        /// <summary>
        /// Any connection; used as a key for settings that apply whatever the network is.
        /// </summary>
        Any = 3
    }
}
