using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Phoenix.Core
{
    /// <summary>
    /// Sends requests only while the device is online: offline, a request gets no response
    /// (null) without touching the network.
    /// </summary>
    public partial class OfflineUnsupportedSendRequestAdapter : ISendRequestAdapter
    {
        public async Task<HttpResponseMessage> SendAsync(HttpClient client, HttpRequestMessage request, bool isOffline, CancellationToken cancellationToken)
        {
            if (isOffline)
            {
                return null;
            }

            return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);
        }
    }
}
