using System;
using System.Net;
using System.Net.Http;

namespace Phoenix.Core
{
    /// <summary>
    /// Hands out one shared HttpClient that accepts compressed responses and keeps cookies for
    /// the session. Each request sets its own method, address, headers and body, so the shared
    /// client holds no per-request state.
    /// </summary>
    public partial class BaseHttpClientFactory : IHttpClientFactory
    {
        /// <summary>
        /// How long one attempt of a request may take.
        /// </summary>
        public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(30);

        private readonly Lazy<HttpClient> _client = new Lazy<HttpClient>(() =>
        {
            var handler = new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                CookieContainer = new CookieContainer(),
                UseCookies = true
            };
            return new HttpClient(handler) { Timeout = DefaultTimeout };
        });

        public HttpClient CreateClient()
        {
            return _client.Value;
        }
    }
}
