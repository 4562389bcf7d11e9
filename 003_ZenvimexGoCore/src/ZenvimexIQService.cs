/*
 * Turns the signed-in session's devices into the list of set-top boxes, and sends channel-change
 * and record requests for one of them. FetchListOfIQDevices reads only the session and makes no
 * network call. PerformChannelChange and PerformRecord differ only in the operation name they pass
 * to SendAsync, which posts a form and reads the XML reply. Both paths require an authenticated
 * session, and a bad HTTP status or malformed XML comes back as false rather than as an exception.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core;

namespace Zenvimex.Go.Core
{
    /// <summary>
    /// The user's set-top boxes (IQ): the static devices registered to the account. A channel
    /// change or a recording is asked of the headend for the box (iq.class.api.php, with the login
    /// token, the box's device id and the programme's event id); it succeeds when the headend
    /// answers status="success".
    /// </summary>
    public partial class ZenvimexIQService : IZenvimexIQService
    {
        readonly IZenvimexAuthenticationSession _authSession;
        readonly IHttpClientFactory _httpClientFactory;
        readonly IEndPoint _endPoint;
        readonly IApplicationProperties _applicationProperties;

        public ZenvimexIQService(IZenvimexAuthenticationSession authSession, IHttpClientFactory httpClientFactory,
            IEndPoint endPoint, IApplicationProperties applicationProperties)
        {
            _authSession = authSession;
            _httpClientFactory = httpClientFactory;
            _endPoint = endPoint;
            _applicationProperties = applicationProperties;
        }

        public Task<List<CIQDevice>> FetchListOfIQDevices()
        {
            // A signed-out session or a null Devices list gives an empty list, never null. Only
            // static devices are kept, and each device's nickname becomes DeviceName.
            var devices = _authSession.IsAuthenticated && _authSession.Devices != null
                ? _authSession.Devices.Where(x => x.IsStaticDevice)
                    .Select(x => new CIQDevice { DeviceId = x.DeviceId, DeviceName = x.DeviceNickname })
                    .ToList()
                : new List<CIQDevice>();
            // The work is synchronous, so the result is handed back as an already completed task.
            return Task.FromResult(devices);
        }

        public Task<bool> PerformChannelChange(CIQDevice targetDevice, string eventID)
        {
            return SendAsync("channelChange", targetDevice, eventID);
        }

        public Task<bool> PerformRecord(CIQDevice targetDevice, string eventID)
        {
            return SendAsync("record", targetDevice, eventID);
        }

        async Task<bool> SendAsync(string operation, CIQDevice targetDevice, string eventID)
        {
            // These checks run before any request is built, so a null device, an empty event id or
            // a signed-out session sends nothing.
            if (targetDevice == null || string.IsNullOrEmpty(eventID) || !_authSession.IsAuthenticated)
            {
                return false;
            }

            // The operation and LiveSiteID become path segments: "record" with site id S gives
            // api/iq.class.api.php/record/S. Caching is off so that each call reaches the headend.
            var request = new BaseDataRequest(_httpClientFactory)
                .WithUrl(_endPoint.SecureServerBase("api/iq.class.api.php/" + operation + "/" + _applicationProperties.LiveSiteID))
                .WithContent(HttpContentType.FORMENCODED, new Dictionary<string, string>
                {
                    { "loginToken", _authSession.LoginToken },
                    { "deviceId", targetDevice.DeviceId },
                    { "eventId", eventID }
                })
                .CacheResponse(false);

            using (HttpResponseMessage response = await request.GetAsync())
            {
                // A null or non-2xx response returns false without reading the body.
                if (response == null || !response.IsSuccessStatusCode)
                {
                    return false;
                }

                try
                {
                    // The status attribute is compared exactly, so a missing attribute (cast to
                    // null) or "Success" in another case gives false. An empty or non-XML body
                    // throws XmlException and is caught below.
                    var root = XDocument.Parse(await response.Content.ReadAsStringAsync()).Root;
                    return (string)root.Attribute("status") == "success";
                }
                catch (XmlException)
                {
                    return false;
                }
            }
        }
    }
}
