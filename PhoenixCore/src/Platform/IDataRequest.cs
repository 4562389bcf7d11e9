using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// A request to a server, put together with the fluent With... methods and sent with
    /// <see cref="GetAsync"/>. Every With... method changes this request and returns it.
    /// </summary>
    public partial interface IDataRequest
    {
        /// <summary>
        /// The address the request goes to, with its query parameters.
        /// </summary>
        string Url { get; }

        IDictionary<string, string> GetParams { get; }

        IDictionary<string, string> PostParams { get; }

        HttpContentType PostEncoding { get; }

        IDictionary<string, string> Headers { get; }

        IDataRequest WithUrl(string url);

        IDataRequest WithQueryParameter(string key, string value);

        IDataRequest WithQueryParameters(IDictionary<string, string> queryParams);

        IDataRequest WithHeaders(IDictionary<string, string> headers);

        /// <summary>
        /// Sends the parameters as the body of a POST, encoded as <paramref name="type"/>.
        /// </summary>
        IDataRequest WithContent(HttpContentType type, IDictionary<string, string> postParams);

        /// <summary>
        /// Sends the text as the body of a POST, with the content type of <paramref name="type"/>.
        /// </summary>
        IDataRequest WithContent(HttpContentType type, string bodyString);

        /// <summary>
        /// Whether a response may be kept and answered from memory while its cache headers allow.
        /// On by default.
        /// </summary>
        IDataRequest CacheResponse(bool enabled);

        /// <summary>
        /// Drops any kept response for this request before it is sent.
        /// </summary>
        IDataRequest InvalidateCache();

        /// <summary>
        /// Keeps the last good response and answers with it when the server cannot be reached.
        /// </summary>
        IDataRequest ConfigureOfflineCache();

        /// <summary>
        /// How many times a failed attempt is repeated; 0 sends once.
        /// </summary>
        IDataRequest WithNumberOfRetries(int retries);

        /// <summary>
        /// Sends even when the device reports no connection.
        /// </summary>
        IDataRequest PreventConnectionCheck();

        /// <summary>
        /// Sends the request: a POST when it has content, a GET otherwise. Null when no response
        /// could be had (no network, or every attempt failed).
        /// </summary>
        Task<HttpResponseMessage> GetAsync(LogLevel logLevel = LogLevel.Normal);
    }
}
