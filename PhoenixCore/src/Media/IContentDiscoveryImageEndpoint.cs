namespace Phoenix.Core
{
    public partial interface IContentDiscoveryImageEndpoint
    {
    }
}
