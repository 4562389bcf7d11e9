/*
 * Builds and sends one HTTP request through a fluent interface, answering from a process-wide
 * response cache when possible. The With... methods fill in the base URL, query, headers and body.
 * GetAsync then validates the address, applies any pending invalidation and returns a fresh cached
 * GET. Otherwise it sends through the resolved adapter, waiting longer before each repeat. A
 * successful response is stored before being returned, and an unreachable server can fall back to
 * any kept copy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Newtonsoft.Json;

namespace Phoenix.Core
{
    /// <summary>
    /// A request sent with HttpClient. The address is the URL given to <see cref="WithUrl"/>
    /// followed by the query parameters in <see cref="GetParams"/>; it is rebuilt whenever
    /// <see cref="_dirtyUrl"/> is set, which every With... method does (a subclass that edits
    /// GetParams directly sets it itself). A request with content is POSTed, any other is a GET.
    ///
    /// Sending goes through the registered <see cref="ISendRequestAdapter"/> (by default
    /// <see cref="OfflineUnsupportedSendRequestAdapter"/>), after a check of the device's
    /// connection unless <see cref="PreventConnectionCheck"/> was called. A failed attempt
    /// (no response, or a server error) is repeated <see cref="DefaultNumberOfRetries"/> times
    /// unless <see cref="WithNumberOfRetries"/> says otherwise.
    ///
    /// Good responses are kept in a cache shared by all requests, keyed by method, address and
    /// body. A kept GET response answers a later identical GET without the network while the
    /// server's Cache-Control max-age or Expires allows (unless <see cref="CacheResponse"/> was
    /// turned off); any kept response answers an identical request whatever its age when
    /// <see cref="ConfigureOfflineCache"/> was called and the server cannot be reached.
    /// </summary>
    public partial class BaseDataRequest : IDataRequest
    {
        /// <summary>
        /// With the default of 2, a request is tried at most three times: the first attempt plus
        /// two repeats.
        /// </summary>
        public const int DefaultNumberOfRetries = 2;

        /// <summary>
        /// The wait before the first repeat of a failed attempt; each later repeat waits one
        /// step longer.
        /// </summary>
        public static readonly TimeSpan RetryDelay = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// A logged response body longer than this many characters is cut to this length and ends
        /// with an ellipsis.
        /// </summary>
        private const int MaxLoggedBodyLength = 2000;

        /// <summary>
        /// The cache is static, so all instances share its entries and concurrent requests may read
        /// and write it at once. Entries leave only through InvalidateCache or by being
        /// overwritten.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CachedResponse> ResponseCache = new ConcurrentDictionary<string, CachedResponse>();

        /// <summary>
        /// Set when the address or the query parameters changed, so <see cref="Url"/> is built
        /// again on its next read.
        /// </summary>
        protected bool _dirtyUrl;

        private readonly IHttpClientFactory _clientFactory;
        private string _baseUrl;
        private string _url;
        /// <summary>
        /// Holds the raw body from the string form of WithContent. Null means the body is built
        /// from PostParams.
        /// </summary>
        private string _bodyString;
        /// <summary>
        /// Set by either WithContent overload and never cleared. This flag alone chooses POST over
        /// GET.
        /// </summary>
        private bool _hasContent;
        private bool _cacheResponse = true;
        /// <summary>
        /// Consumed by the next GetAsync, which removes the matching cache entry once and then
        /// clears the flag.
        /// </summary>
        private bool _invalidateCache;
        private bool _offlineCache;
        private bool _checkConnection = true;
        /// <summary>
        /// The number of repeats after the first attempt; it is never negative.
        /// </summary>
        private int _numberOfRetries = DefaultNumberOfRetries;

        public BaseDataRequest(IHttpClientFactory clientFactory)
        {
            _clientFactory = clientFactory;
            GetParams = new Dictionary<string, string>();
            PostParams = new Dictionary<string, string>();
            Headers = new Dictionary<string, string>();
            // Starts dirty so that the first read of Url builds it.
            _dirtyUrl = true;
        }

        public string Url
        {
            get
            {
                // Rebuilds the URL only on the first read or after a change was flagged; otherwise
                // it returns the stored string.
                if (_dirtyUrl || _url == null)
                {
                    _url = BuildUrl();
                    _dirtyUrl = false;
                }
                return _url;
            }
        }

        public IDictionary<string, string> GetParams { get; private set; }

        public IDictionary<string, string> PostParams { get; private set; }

        public HttpContentType PostEncoding { get; private set; }

        public IDictionary<string, string> Headers { get; private set; }

        public virtual IDataRequest WithUrl(string url)
        {
            _baseUrl = url;
            _dirtyUrl = true;
            return this;
        }

        public virtual IDataRequest WithQueryParameter(string key, string value)
        {
            // A null or empty key is ignored. A repeated key replaces the earlier value, so each
            // key appears once in the query.
            if (!string.IsNullOrEmpty(key))
            {
                GetParams[key] = value;
                _dirtyUrl = true;
            }
            return this;
        }

        public virtual IDataRequest WithQueryParameters(IDictionary<string, string> queryParams)
        {
            if (queryParams != null)
            {
                foreach (var pair in queryParams)
                {
                    WithQueryParameter(pair.Key, pair.Value);
                }
            }
            return this;
        }

        public virtual IDataRequest WithHeaders(IDictionary<string, string> headers)
        {
            if (headers != null)
            {
                foreach (var pair in headers)
                {
                    // A later value for the same header name replaces the earlier one.
                    Headers[pair.Key] = pair.Value;
                }
            }
            return this;
        }

        public virtual IDataRequest WithContent(HttpContentType type, IDictionary<string, string> postParams)
        {
            // Merges into PostParams rather than replacing it, and drops any raw body. Calling it
            // with {a=1} and then {b=2} posts both a and b.
            PostEncoding = type;
            _bodyString = null;
            _hasContent = true;
            if (postParams != null)
            {
                foreach (var pair in postParams)
                {
                    PostParams[pair.Key] = pair.Value;
                }
            }
            return this;
        }

        public virtual IDataRequest WithContent(HttpContentType type, string bodyString)
        {
            PostEncoding = type;
            // Clears the fields so the body is exactly this text. Null becomes an empty body,
            // which is still sent as a POST.
            PostParams.Clear();
            _bodyString = bodyString ?? string.Empty;
            _hasContent = true;
            return this;
        }

        public virtual IDataRequest CacheResponse(bool enabled)
        {
            _cacheResponse = enabled;
            return this;
        }

        public virtual IDataRequest InvalidateCache()
        {
            _invalidateCache = true;
            return this;
        }

        public virtual IDataRequest ConfigureOfflineCache()
        {
            _offlineCache = true;
            return this;
        }

        public virtual IDataRequest WithNumberOfRetries(int retries)
        {
            // A negative count becomes 0, which means a single attempt.
            _numberOfRetries = Math.Max(0, retries);
            return this;
        }

        public virtual IDataRequest PreventConnectionCheck()
        {
            _checkConnection = false;
            return this;
        }

        public virtual async Task<HttpResponseMessage> GetAsync(LogLevel logLevel = LogLevel.Info)
        {
            // Reads Url once, so the cache key, the log lines and every attempt use the same
            // address.
            var url = Url;
            Uri address;
            // Only absolute addresses are sent. An empty or relative one returns null without
            // touching the cache or the network.
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out address))
            {
                Log(logLevel, LogLevel.Warning, "Request not sent: no valid address ({0})", url);
                return null;
            }

            var method = _hasContent ? HttpMethod.Post : HttpMethod.Get;
            // The key is the method plus the address, and for a POST also the encoding and body
            // text. A GET and a POST to one address, or two POSTs with different bodies, are
            // therefore separate entries.
            var cacheKey = method.Method + " " + url + (_hasContent ? "\n" + PostEncoding + "\n" + BodyKey() : string.Empty);

            CachedResponse cached;
            if (_invalidateCache)
            {
                // Removal comes before the freshness check, so the removed entry cannot answer
                // this call. The flag is cleared, so later calls on the same instance can use the
                // cache again.
                ResponseCache.TryRemove(cacheKey, out cached);
                _invalidateCache = false;
            }

            // Only GETs are answered from a fresh entry. A stored POST is read back only by the
            // offline fallback below. Each hit builds a new response message from the stored
            // bytes.
            if (_cacheResponse && method == HttpMethod.Get && ResponseCache.TryGetValue(cacheKey, out cached) && cached.IsFresh)
            {
                Log(logLevel, LogLevel.Normal, "{0} {1} answered from cache", method, url);
                return cached.ToResponse(new HttpRequestMessage(method, address));
            }

            // The connection state is read once, before the loop. After PreventConnectionCheck the
            // device always counts as online.
            var isOffline = _checkConnection && IsDeviceOffline();
            var adapter = ResolveAdapter();
            var client = ResolveClientFactory().CreateClient();

            HttpResponseMessage response = null;
            for (int attempt = 0; attempt <= _numberOfRetries; attempt++)
            {
                if (attempt > 0)
                {
                    // Waits grow linearly with RetryDelay of 500 ms: the first repeat waits 500 ms
                    // and the second waits 1000 ms.
                    await Task.Delay(TimeSpan.FromTicks(RetryDelay.Ticks * attempt)).ConfigureAwait(false);
                }

                // Builds a new message for each attempt, because HttpClient refuses to send the
                // same HttpRequestMessage twice.
                var request = BuildRequestMessage(method, address);
                LogRequest(logLevel, request);
                try
                {
                    response = await adapter.SendAsync(client, request, isOffline, CancellationToken.None).ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is OperationCanceledException || ex is InvalidOperationException)
                {
                    // These exception types count as a failed attempt with no response. Any other
                    // exception leaves GetAsync.
                    Log(logLevel, LogLevel.Warning, "{0} {1} failed (attempt {2}): {3}", method, url, attempt + 1, ex.Message);
                    response = null;
                }

                // When offline, a missing response ends the loop at once instead of waiting
                // through the repeats.
                if (response == null && isOffline)
                {
                    Log(logLevel, LogLevel.Warning, "{0} {1} not sent: the device is offline", method, url);
                    break;
                }
                // Any status below 500, including 4xx, is final; only 5xx and missing responses
                // are repeated. When every attempt fails, response holds the last 5xx or null.
                if (response != null && (int)response.StatusCode < 500)
                {
                    break;
                }
            }

            if (response != null && response.IsSuccessStatusCode)
            {
                await LogResponseAsync(logLevel, response).ConfigureAwait(false);
                // Storing also happens when only the offline cache is on, so a fallback copy
                // exists even when fresh-cache reads are turned off.
                if (_cacheResponse || _offlineCache)
                {
                    // StoreAsync reads the body with ReadAsByteArrayAsync, which buffers it, so
                    // the caller can still read the returned response.
                    await StoreAsync(cacheKey, response).ConfigureAwait(false);
                }
                return response;
            }

            // Serves any kept entry whatever its age, both when there is no response and when the
            // status is not a success, such as 404 or 503.
            if (_offlineCache && ResponseCache.TryGetValue(cacheKey, out cached))
            {
                Log(logLevel, LogLevel.Warning, "{0} {1} unreachable; answered with the response kept at {2:O}", method, url, cached.StoredAt);
                return cached.ToResponse(new HttpRequestMessage(method, address));
            }

            if (response != null)
            {
                await LogResponseAsync(logLevel, response).ConfigureAwait(false);
            }
            // Without a fallback, returns the last failure response as it is, or null when no
            // attempt produced one.
            return response;
        }

        private string BuildUrl()
        {
            var url = _baseUrl ?? string.Empty;
            var query = GetParams.ToQueryString();
            // With no parameters the base URL is returned untouched.
            if (query.Length == 0)
            {
                return url;
            }

            // Chooses the joiner: "?" when the URL has no query yet, nothing when it already ends
            // in "?" or "&", and "&" otherwise. For example, list?page=2 with {size=10} gives
            // list?page=2&size=10.
            var separator = url.IndexOf('?') < 0 ? "?" : (url.EndsWith("?", StringComparison.Ordinal) || url.EndsWith("&", StringComparison.Ordinal) ? string.Empty : "&");
            return url + separator + query;
        }

        private string BodyKey()
        {
            // A raw body takes precedence over the fields, matching what BuildContent sends, so
            // the cache key reflects the real body.
            if (_bodyString != null)
            {
                return _bodyString;
            }
            return PostParams.ToQueryString();
        }

        private HttpRequestMessage BuildRequestMessage(HttpMethod method, Uri address)
        {
            var request = new HttpRequestMessage(method, address);
            if (_hasContent)
            {
                request.Content = BuildContent();
            }

            foreach (var header in Headers)
            {
                // Headers that the request collection rejects, such as Content-Type, are moved
                // onto the content and replace the value BuildContent set. On a request with no
                // content, such headers are dropped.
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                {
                    request.Content.Headers.Remove(header.Key);
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return request;
        }

        private HttpContent BuildContent()
        {
            // Fields with a null key or value are left out of form and multipart bodies. The JSON
            // branch serializes PostParams directly instead.
            var parameters = PostParams.Where(x => x.Key != null && x.Value != null).ToList();
            switch (PostEncoding)
            {
                case HttpContentType.Json:
                    // A raw string is sent as it is. Otherwise the fields become a JSON object of
                    // string values, for example {"a":"1"}.
                    var json = _bodyString ?? JsonConvert.SerializeObject(PostParams.ToDictionary(x => x.Key, x => x.Value));
                    return new StringContent(json, Encoding.UTF8, "application/json");
                case HttpContentType.FORMDATA:
                    // A raw body under FORMDATA is sent as URL-encoded text, not multipart.
                    if (_bodyString != null)
                    {
                        return new StringContent(_bodyString, Encoding.UTF8, "application/x-www-form-urlencoded");
                    }
                    // Each field becomes its own multipart part, named by its key.
                    var multipart = new MultipartFormDataContent();
                    foreach (var pair in parameters)
                    {
                        multipart.Add(new StringContent(pair.Value, Encoding.UTF8), pair.Key);
                    }
                    return multipart;
                default:
                    // Every other encoding posts URL-encoded form text.
                    if (_bodyString != null)
                    {
                        return new StringContent(_bodyString, Encoding.UTF8, "application/x-www-form-urlencoded");
                    }
                    return new FormUrlEncodedContent(parameters);
            }
        }

        /// <summary>
        /// Turns a success response into a cache entry and computes its expiry from the response
        /// headers.
        /// </summary>
        private static async Task StoreAsync(string cacheKey, HttpResponseMessage response)
        {
            var cacheControl = response.Headers.CacheControl;
            // A no-store response is never kept, not even for offline use.
            if (cacheControl != null && cacheControl.NoStore)
            {
                return;
            }

            var storedAt = DateTimeOffset.UtcNow;
            // Expiry defaults to the moment of storing, so an entry without max-age or Expires is
            // stale at once and serves only the offline fallback.
            var expiresAt = storedAt;
            if (cacheControl != null && cacheControl.MaxAge.HasValue && !cacheControl.NoCache)
            {
                // max-age takes precedence over Expires: with max-age=60, an entry stored at time
                // T stays fresh until T plus 60 seconds. A no-cache directive disables both rules.
                expiresAt = storedAt + cacheControl.MaxAge.Value;
            }
            else if (response.Content != null && response.Content.Headers.Expires.HasValue && (cacheControl == null || !cacheControl.NoCache))
            {
                // Expires is an absolute time, taken as given from the content headers.
                expiresAt = response.Content.Headers.Expires.Value;
            }

            byte[] body = new byte[0];
            var contentHeaders = new List<KeyValuePair<string, IEnumerable<string>>>();
            if (response.Content != null)
            {
                // The whole body is held in memory for as long as the entry is kept.
                body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                contentHeaders = response.Content.Headers.ToList();
            }

            // Overwrites any earlier entry for the key, so the newest success is the one kept.
            ResponseCache[cacheKey] = new CachedResponse
            {
                StatusCode = response.StatusCode,
                Headers = response.Headers.ToList(),
                ContentHeaders = contentHeaders,
                Body = body,
                StoredAt = storedAt,
                ExpiresAt = expiresAt
            };
        }

        private static bool IsDeviceOffline()
        {
            IPlatformProperties platformProperties;
            if (Mvx.TryResolve(out platformProperties) && platformProperties != null)
            {
                // Only a connection type of None counts as offline. With no platform service
                // registered, the device is treated as online.
                return platformProperties.ConnectionType == ConnectionType.None;
            }
            return false;
        }

        private static ISendRequestAdapter ResolveAdapter()
        {
            ISendRequestAdapter adapter;
            if (Mvx.TryResolve(out adapter) && adapter != null)
            {
                return adapter;
            }
            // When no adapter is registered, every call creates a new default adapter.
            return new OfflineUnsupportedSendRequestAdapter();
        }

        private IHttpClientFactory ResolveClientFactory()
        {
            // Prefers the factory passed to the constructor, then a registered one, then one
            // shared lazily by all instances.
            if (_clientFactory != null)
            {
                return _clientFactory;
            }

            IHttpClientFactory factory;
            if (Mvx.TryResolve(out factory) && factory != null)
            {
                return factory;
            }
            return SharedClientFactory.Value;
        }

        private static readonly Lazy<IHttpClientFactory> SharedClientFactory = new Lazy<IHttpClientFactory>(() => new BaseHttpClientFactory());

        private static void Log(LogLevel requested, LogLevel needed, string message, params object[] args)
        {
            // Warnings are always written, whatever level was requested. Other messages are
            // written only when the requested level is at or below the needed one in LogLevel's
            // order.
            if (needed == LogLevel.Warning)
            {
                Mvx.Warning(message, args);
            }
            else if (requested <= needed)
            {
                Mvx.Trace(message, args);
            }
        }

        private void LogRequest(LogLevel logLevel, HttpRequestMessage request)
        {
            Log(logLevel, LogLevel.Normal, "{0} {1}", request.Method, request.RequestUri);
            // Header lines are written only at the Headers level or lower.
            if (logLevel <= LogLevel.Headers)
            {
                foreach (var header in request.Headers)
                {
                    Mvx.Trace("  {0}: {1}", header.Key, string.Join(", ", header.Value));
                }
            }
            if (logLevel <= LogLevel.Debug && _hasContent)
            {
                // Only the names of posted fields are logged; their values may be credentials.
                Mvx.Trace("  body ({0}): {1}", PostEncoding, _bodyString != null ? "text of " + _bodyString.Length + " characters" : string.Join(", ", PostParams.Keys));
            }
        }

        private static async Task LogResponseAsync(LogLevel logLevel, HttpResponseMessage response)
        {
            // Failures are logged as warnings, so they appear at every requested level.
            var needed = response.IsSuccessStatusCode ? LogLevel.Normal : LogLevel.Warning;
            Log(logLevel, needed, "{0} {1} answered {2} {3}", response.RequestMessage != null ? response.RequestMessage.Method : null, response.RequestMessage != null ? response.RequestMessage.RequestUri : null, (int)response.StatusCode, response.ReasonPhrase);
            if (logLevel <= LogLevel.Headers)
            {
                foreach (var header in response.Headers)
                {
                    Mvx.Trace("  {0}: {1}", header.Key, string.Join(", ", header.Value));
                }
            }
            if (logLevel <= LogLevel.Debug && response.Content != null)
            {
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // A 5000-character body is logged as its first 2000 characters followed by "...".
                Mvx.Trace("  {0}", body.Length > MaxLoggedBodyLength ? body.Substring(0, MaxLoggedBodyLength) + "..." : body);
            }
        }

        /// <summary>
        /// A response kept in the shared cache, from which fresh copies are made.
        /// </summary>
        private class CachedResponse
        {
            public HttpStatusCode StatusCode { get; set; }
            public List<KeyValuePair<string, IEnumerable<string>>> Headers { get; set; }
            public List<KeyValuePair<string, IEnumerable<string>>> ContentHeaders { get; set; }
            public byte[] Body { get; set; }
            public DateTimeOffset StoredAt { get; set; }
            public DateTimeOffset ExpiresAt { get; set; }

            public bool IsFresh
            {
                // Compares against the current UTC time. An entry stored without an expiry rule is
                // never fresh.
                get { return DateTimeOffset.UtcNow < ExpiresAt; }
            }

            public HttpResponseMessage ToResponse(HttpRequestMessage request)
            {
                // Builds a new message on every call from the stored status, headers and bytes.
                // Headers that a collection rejects are skipped without error.
                var response = new HttpResponseMessage(StatusCode)
                {
                    RequestMessage = request,
                    Content = new ByteArrayContent(Body)
                };
                foreach (var header in Headers)
                {
                    response.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                foreach (var header in ContentHeaders)
                {
                    response.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                return response;
            }
        }
    }
}
