namespace Phoenix.Core
{
    /// <summary>
    /// Where the content discovery service's images are served from.
    /// </summary>
    public interface IContentDiscoveryImageEndpoint : IEndPoint
    {
    }
}
