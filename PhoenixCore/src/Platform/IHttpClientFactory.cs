using System.Net.Http;

namespace Phoenix.Core
{
    /// <summary>
    /// Gives requests the HttpClient they send with, so all requests share one client and its
    /// connections.
    /// </summary>
    public partial interface IHttpClientFactory
    {
        HttpClient CreateClient();
    }
}
