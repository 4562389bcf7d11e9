namespace Phoenix.Core
{
    public interface IContentDiscoveryEndpoint
    {
    }
}
