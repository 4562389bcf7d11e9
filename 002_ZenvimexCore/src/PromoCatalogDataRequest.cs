/*
 * Builds a request for promo carousel data. The constructor posts the device ID and the current
 * login token as form content. WithUri points the URL at the carousel endpoint, with the source
 * URI's host appended as a path segment, and merges in the source's query parameters.
 * WithSyncToken adds a syncToken query parameter.
 */
using Phoenix.Core;
using Phoenix.Core.Security;
using System;
using System.Collections.Generic;

namespace Zenvimex.Core
{
    public class PromoCatalogDataRequest : PlaybackRequest, IPromoCatalogDataRequest
    {
        private const string BaseApiUrl = "api/bundle.class.api.php/getPromoCarousel";

        public PromoCatalogDataRequest(
            IHttpClientFactory clientFactory,
            IEndPoint endpoint,
            IPlatformProperties platformProperties,
            IApplicationProperties appProp,
            IApplicationSettings appSettings,
            IMD5Hasher md5) : base(
                clientFactory,
                endpoint,
                platformProperties,
                appProp,
                appSettings,
                md5
            )
        {
            var postDict = new Dictionary<string, string>();
            postDict["deviceId"] = PlatformProperties.DeviceID;
            // The token is resolved from the container once, at construction. A token that changes
            // later is not picked up by this instance.
            postDict["loginToken"] = MvvmCross.Platform.Mvx.Resolve<Zenvimex.API.Authentication.IZenvimexAuthenticationSession>().LoginToken;
            WithContent(HttpContentType.Form, postDict);
        }

        //add the query string and host to url
        public IPromoCatalogDataRequest WithUri(Uri source)
        {
            var querydict = source.AbsoluteUri.ParseQueryParameters();
            var host = source.Host;

            // Example: a source with host h gives the secure base plus
            // "api/bundle.class.api.php/getPromoCarousel/h". The path of the source is not used.
            WithUrl(EndPoint.SecureServerBase(string.Format("{0}/{1}", BaseApiUrl, host)));
            foreach (var k in querydict.Keys)
            {
                // Keys already present are overwritten and new keys are appended, so the same name
                // never appears twice.
                if (GetParams.ContainsKey(k))
                {
                    GetParams[k] = querydict[k];
                }
                else
                {
                    WithQueryParameter(k, querydict[k]);
                }
            }
            // The URL is flagged as changed because GetParams may have been edited directly above.
            _dirtyUrl = true;
            return this;
        }

        public IPromoCatalogDataRequest WithSyncToken(string syncToken)
        {
            return (IPromoCatalogDataRequest)WithQueryParameter("syncToken", syncToken);
        }
    }
}
