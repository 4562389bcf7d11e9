using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MvvmCross.Platform;

namespace Phoenix.Core
{
    /// <summary>
    /// One analytics event as the reporting server ("Switch") expects it: the event id it
    /// answers to and the parameters to send. A parameter's value is a template in which
    /// {name} is replaced by the event data of that name (empty when the data has none), so
    /// "{tabId}/{shortPageId}" sends the page of the event.
    ///
    /// The server is shared by all signatures: <see cref="SWITCH_URL_BASE"/> is its address,
    /// <see cref="SWITCH_API_KEY"/> is sent as the "apikey" parameter, and
    /// <see cref="SWITCH_URL_POST"/> chooses a form POST over a GET with a query string. Nothing
    /// is sent while the address is empty.
    /// </summary>
    public partial class SwitchEventSignature
    {
        public static bool SWITCH_URL_POST = true;
        public static string SWITCH_URL_BASE = string.Empty;
        public static string SWITCH_API_KEY = string.Empty;

        private static readonly Regex Placeholder = new Regex(@"\{([^{}]+)\}", RegexOptions.Compiled);

        public SwitchEventSignature(string eventId, IDictionary<string, string> parameters, bool enabled)
        {
            EventId = eventId ?? string.Empty;
            Parameters = new Dictionary<string, string>(parameters ?? new Dictionary<string, string>());
            Enabled = enabled;
        }

        public string EventId { get; private set; }

        /// <summary>
        /// Parameter name to value template.
        /// </summary>
        public IDictionary<string, string> Parameters { get; private set; }

        /// <summary>
        /// Whether this event is reported; the factory's inclusion filter switches it.
        /// </summary>
        public bool Enabled { get; set; }

        public bool Matches(string eventType)
        {
            return string.Equals(EventId, eventType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The parameters to send for an event with the given data: the event id, the templates
        /// filled from the data, and the API key when one is set.
        /// </summary>
        public Dictionary<string, string> BuildParameters(IDictionary<string, object> data)
        {
            var result = new Dictionary<string, string>();
            result["event"] = EventId;
            foreach (var parameter in Parameters)
            {
                result[parameter.Key] = Fill(parameter.Value, data);
            }
            if (!string.IsNullOrEmpty(SWITCH_API_KEY))
            {
                result["apikey"] = SWITCH_API_KEY;
            }
            return result;
        }

        /// <summary>
        /// Sends the event to the reporting server. Failures are logged and otherwise ignored,
        /// so reporting never disturbs the app.
        /// </summary>
        public async Task SendAsync(IDictionary<string, object> data)
        {
            var baseUrl = SWITCH_URL_BASE;
            if (string.IsNullOrWhiteSpace(baseUrl))
            {
                return;
            }

            try
            {
                IHttpClientFactory factory;
                Mvx.TryResolve(out factory);

                var parameters = BuildParameters(data);
                var request = new BaseDataRequest(factory)
                    .WithUrl(baseUrl.Trim())
                    .CacheResponse(false)
                    .WithNumberOfRetries(0);
                if (SWITCH_URL_POST)
                {
                    request.WithContent(HttpContentType.FORMENCODED, parameters);
                }
                else
                {
                    request.WithQueryParameters(parameters);
                }

                var response = await request.GetAsync(LogLevel.Warning).ConfigureAwait(false);
                if (response != null)
                {
                    response.Dispose();
                }
            }
            catch (Exception ex)
            {
                Mvx.Warning("Analytics event {0} not sent: {1}", EventId, ex.Message);
            }
        }

        private static string Fill(string template, IDictionary<string, object> data)
        {
            if (string.IsNullOrEmpty(template))
            {
                return string.Empty;
            }

            return Placeholder.Replace(template, match =>
            {
                object value;
                if (data != null && data.TryGetValue(match.Groups[1].Value, out value) && value != null)
                {
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                return string.Empty;
            });
        }
    }
}
