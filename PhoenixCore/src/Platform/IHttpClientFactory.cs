namespace Phoenix.Core
{
    public interface IHttpClientFactory
    {
    }
}
