/*
 * Every request goes through the same builder chain: a BaseDataRequest from the injected client
 * factory with caching off, and a secure URL made from the auth API path, the operation and the
 * VOD site id. Each request also carries the product name as appID. Sign-in and renewal share
 * CreateDeviceParams for the device and account fields, then add their own credentials. Sign-out
 * and kick-off send only device ids and the token. Pre-login is the only call that sends the
 * device id as a query parameter instead of a form field, and the only one that does not ask for
 * the xml2 format.
 */
using System.Collections.Generic;
using System.Net;
using Phoenix.Core;
using Zenvimex.Core;

namespace Zenvimex.API.Authentication
{
    /// <summary>
    /// Builds the headend's authentication requests (auth.class.api.php): the pre-login secret,
    /// sign-in, renewal, sign-out and device kick-off. Each call identifies the device; login
    /// tokens travel URL-encoded in the form body, as for the parental requests.
    /// </summary>
    public partial class ZenvimexAuthRequestFactory
    {
        /// <summary>
        /// Relative path prefix that each operation name and the site id are appended to; e.g.
        /// "login/" gives api/auth.class.api.php/login/ followed by the site id.
        /// </summary>
        const string AUTH_API = "api/auth.class.api.php/";

        #region Dependencies
        private IPlatformProperties PlatformProperties { get; set; }

        private IApplicationProperties ApplicationProperties { get; set; }

        private IEndPoint EndPoint { get; set; }

        private IHttpClientFactory HttpClientFactory { get; set; }
        #endregion

        public ZenvimexAuthRequestFactory(IPlatformProperties platProps, IApplicationProperties appProps, IEndPoint endpoint, IHttpClientFactory clientFactory)
        {
            PlatformProperties = platProps;
            ApplicationProperties = appProps;
            EndPoint = endpoint;
            HttpClientFactory = clientFactory;
        }

        /// <summary>Asks for the one-time secret the password is encrypted with.</summary>
        public IDataRequest preLoginRequest()
        {
            return new BaseDataRequest(HttpClientFactory)
                .CacheResponse(false)
                .WithUrl(EndPoint.SecureServerBase(AUTH_API + "preLogin/" + ApplicationProperties.VODSiteID))
                .WithQueryParameter("deviceId", PlatformProperties.DeviceID)
                .WithQueryParameter("appID", ApplicationProperties.ProductName);
        }

        /// <summary>
        /// Signs in with the encrypted password. A device to kick off is named when the user chose
        /// one to replace at the device limit.
        /// </summary>
        public IDataRequest loginRequest(IZenvimexAuthenticationProvider provider, string username, string encryptedPassword, IDeviceInfo deviceToKickOff, List<string> installedLinkedAppIds)
        {
            // Dictionary.Add throws on a duplicate key; the device fields use other key names, so
            // these adds do not collide.
            var postBody = CreateDeviceParams(provider, installedLinkedAppIds);
            postBody.Add("username", username);
            postBody.Add("password", encryptedPassword);

            // The kick-off field is sent only when an identifier can be taken from the chosen
            // device; otherwise the form has no kickOffDeviceId at all.
            var kickOffDeviceId = ZenvimexAuthenticationResult.DeviceIdentifier(deviceToKickOff);
            if (!string.IsNullOrEmpty(kickOffDeviceId))
            {
                postBody.Add("kickOffDeviceId", kickOffDeviceId);
            }

            return CreateAuthRequest("login/", postBody);
        }

        /// <summary>Renews a session with its login token (already URL-encoded by the caller).</summary>
        public IDataRequest loginRenewalRequest(IZenvimexAuthenticationProvider provider, string username, string loginToken, List<string> installedLinkedAppIds)
        {
            var postBody = CreateDeviceParams(provider, installedLinkedAppIds);
            // Null credentials are sent as empty strings rather than being left out of the form.
            postBody.Add("username", username ?? "");
            postBody.Add("loginToken", loginToken ?? "");

            return CreateAuthRequest("renewLogin/", postBody);
        }

        public IDataRequest logoutRequest(string loginToken)
        {
            // The token is URL-encoded here before it goes into the form body; a null token
            // becomes an empty value.
            var postBody = new Dictionary<string, string>
            {
                { "deviceId", PlatformProperties.DeviceID },
                { "loginToken", WebUtility.UrlEncode(loginToken ?? "") }
            };

            return CreateAuthRequest("logout/", postBody);
        }

        /// <summary>Removes one of the account's registered devices.</summary>
        public IDataRequest deviceKickoffRequest(string loginToken, string deviceId)
        {
            // deviceId names this device and kickOffDeviceId names the one to remove, which is
            // sent as given, without encoding.
            var postBody = new Dictionary<string, string>
            {
                { "deviceId", PlatformProperties.DeviceID },
                { "kickOffDeviceId", deviceId ?? "" },
                { "loginToken", WebUtility.UrlEncode(loginToken ?? "") }
            };

            return CreateAuthRequest("deviceKickoff/", postBody);
        }

        /// <summary>
        /// Shared by all form-posting calls; operation is a path segment that ends in a slash, so
        /// the site id follows it directly.
        /// </summary>
        IDataRequest CreateAuthRequest(string operation, Dictionary<string, string> postBody)
        {
            return new BaseDataRequest(HttpClientFactory)
                .CacheResponse(false)
                .WithUrl(EndPoint.SecureServerBase(AUTH_API + operation + ApplicationProperties.VODSiteID))
                .WithContent(HttpContentType.FORMDATA, postBody)
                .WithQueryParameter("appID", ApplicationProperties.ProductName)
                .WithQueryParameter("format", "xml2");
        }

        /// <summary>
        /// Builds the fields common to sign-in and renewal; with no provider, the account type
        /// falls back to ZENVIMEX_GO_PLAY.
        /// </summary>
        Dictionary<string, string> CreateDeviceParams(IZenvimexAuthenticationProvider provider, List<string> installedLinkedAppIds)
        {
            var postBody = new Dictionary<string, string>
            {
                { "deviceId", PlatformProperties.DeviceID },
                { "deviceName", PlatformProperties.DeviceNickName },
                { "deviceType", PlatformProperties.ToZenvimexAPIFormFactor() },
                { "plt", PlatformProperties.ToZenvimexAPIPlatform() },
                { "versionNumber", ApplicationProperties.Version },
                { "accountType", (provider != null ? provider.Identifier : AuthenticationProviderID.ZENVIMEX_GO_PLAY).ToStorageText() }
            };

            // Linked app ids are joined with commas, e.g. ["a", "b"] becomes "a,b"; the field is
            // left out when the list is null or empty.
            if (installedLinkedAppIds != null && installedLinkedAppIds.Count > 0)
            {
                postBody.Add("linkedApps", string.Join(",", installedLinkedAppIds));
            }
            return postBody;
        }
    }
}
