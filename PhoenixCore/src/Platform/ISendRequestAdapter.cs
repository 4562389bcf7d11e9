using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// The last step of every <see cref="BaseDataRequest"/>: sends the prepared request, or
    /// decides what happens to it when the device has no network.
    /// </summary>
    public partial interface ISendRequestAdapter
    {
        /// <summary>
        /// Sends <paramref name="request"/> with <paramref name="client"/>. When
        /// <paramref name="isOffline"/> is true the device reported no connection; the adapter
        /// may then answer without sending. Null means no response could be had.
        /// </summary>
        Task<HttpResponseMessage> SendAsync(HttpClient client, HttpRequestMessage request, bool isOffline, CancellationToken cancellationToken);
    }
}
