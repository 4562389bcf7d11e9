/*
 * Builds form-posted requests for the parental-control set, verify and reset endpoints without
 * sending them; callers run GetAsync on the returned IDataRequest. Each method fills a form body
 * with the device ID, the app version and the URL-encoded login token, and adds a rating and a
 * SHA-1 hex hash of the PIN where the operation uses them. The URL is built on the secure server
 * base and ends with the action and the VOD site ID, and the product name is added as the appID
 * query parameter.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using Phoenix.Core.Security;
using System.Net;

namespace Zenvimex.API.Authentication
{
	public class ZenvimexParentalRequestFactory
	{
		#region Dependencies
		private IPlatformProperties PlatformProperties { get; set;}

		private IApplicationProperties ApplicationProperties { get; set;}

		private IEndPoint EndPoint { get; set;}

		private IHttpClientFactory HttpClientFactory { get; set; }

		/// <summary>
		/// Used only to hash PINs, so no method here puts a plain PIN into a request body.
		/// </summary>
		private ISHA1Hasher SHA1Hasher { get; set; }
		#endregion

		public ZenvimexParentalRequestFactory (IPlatformProperties platProps, IApplicationProperties appProps, IEndPoint endpoint, IHttpClientFactory clientFactory, ISHA1Hasher sha1Hasher )
		{
			PlatformProperties = platProps;
			ApplicationProperties = appProps;
			EndPoint = endpoint;
			HttpClientFactory = clientFactory;

			SHA1Hasher = sha1Hasher;
		}

		public IDataRequest pinSetRequest (string pin, string loginToken, ClassificationCategory parentalLevel)
		{
			var postBody = new Dictionary<string,string> ();
			postBody.Add ("deviceID", PlatformProperties.DeviceID);

            // A null PIN leaves out the pin field entirely; parentalLevelSetRequest relies on this
            // to send a rating change with no PIN.
            if(pin != null)
            {
                postBody.Add("pin", SHA1Hasher.ToHashedHexString(pin));
            }

			postBody.Add ("versionNumber", ApplicationProperties.Version);
            postBody.Add ("rating", parentalLevel.ToClassificationCategory());
			// The login token is URL-encoded before it is stored in the form body.
			postBody.Add ("loginToken", WebUtility.UrlEncode(loginToken));

            return new BaseDataRequest (HttpClientFactory)
                    .WithUrl(EndPoint.SecureServerBase("api/parentalControl.class.api.php/set/"+ApplicationProperties.VODSiteID))
                    .WithContent(HttpContentType.FORMDATA, postBody)
					.WithQueryParameter ("appID", ApplicationProperties.ProductName);
		}

        public IDataRequest parentalLevelSetRequest (string loginToken, ClassificationCategory parentalLevel)
        {
            return pinSetRequest (null, loginToken, parentalLevel);
        }

		public IDataRequest verifyPinRequest (string pin, string loginToken, ClassificationCategory parentalLevel)
		{
			var postBody = new Dictionary<string,string> ();
			postBody.Add ("deviceID", PlatformProperties.DeviceID);
			// Verification always sends the hashed PIN together with the rating it is checked
			// against.
			postBody.Add ("pin", SHA1Hasher.ToHashedHexString(pin));
			postBody.Add ("versionNumber",ApplicationProperties.Version);
            postBody.Add ("rating", parentalLevel.ToClassificationCategory());
			postBody.Add ("loginToken", WebUtility.UrlEncode(loginToken));

            return new BaseDataRequest (HttpClientFactory)
                    .WithUrl(EndPoint.SecureServerBase("api/parentalControl.class.api.php/verify/"+ApplicationProperties.VODSiteID))
                    .WithContent(HttpContentType.FORMDATA, postBody)
					.WithQueryParameter ("appID", ApplicationProperties.ProductName);
		}

		/// <summary>
		/// Reset sends no PIN and no rating, only the device ID, version and login token.
		/// </summary>
		public IDataRequest resetPinRequest (string loginToken)
		{
			var postBody = new Dictionary<string,string> ();
			postBody.Add ("deviceID", PlatformProperties.DeviceID);
			postBody.Add ("versionNumber",ApplicationProperties.Version);
			postBody.Add ("loginToken", WebUtility.UrlEncode(loginToken));

            return new BaseDataRequest (HttpClientFactory)
                .WithUrl(EndPoint.SecureServerBase("api/parentalControl.class.api.php/reset/"+ApplicationProperties.VODSiteID))
                .WithContent(HttpContentType.FORMDATA, postBody)
                .WithQueryParameter ("appID", ApplicationProperties.ProductName);
		}
 	}
}
