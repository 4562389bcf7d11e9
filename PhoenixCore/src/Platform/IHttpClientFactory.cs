namespace Phoenix.Core
{
    public partial interface IHttpClientFactory
    {
    }
}
