namespace Phoenix.Core
{
    /// <summary>
    /// Builds the requests the app setup sends to the product's server.
    /// </summary>
    public partial interface IAppHeadendService
    {
        /// <summary>
        /// The request for the client configuration of this device.
        /// </summary>
        IDataRequest CreateConfigRequest();
    }
}
