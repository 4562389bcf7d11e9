namespace Phoenix.Core
{
    public partial interface IContentDiscoveryEndpoint
    {
    }
}
