namespace Phoenix.Core
{
    public interface IContentDiscoveryImageEndpoint
    {
    }
}
