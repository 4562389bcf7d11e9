namespace Phoenix.Core
{
    /// <summary>
    /// Where the content discovery service (search, suggestions, recommendations, viewing
    /// events) is reached. Its host and path are set by whoever registers it.
    /// </summary>
    public interface IContentDiscoveryEndpoint : IEndPoint
    {
    }
}
