namespace Phoenix.Core
{
    /// <summary>
    /// Configuration the server tells the client about itself, reloaded during app setup.
    /// </summary>
    public partial interface IConfigSettings : ISettings
    {
        /// <summary>
        /// The client's IPv6 address as the server saw it; null until known.
        /// </summary>
        string IPAddressV6 { get; }
    }
}
