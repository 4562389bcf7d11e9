/*
 * Fluent builder for user catalog API calls. The constructor sets the format and appID query
 * parameters. Each With method then sets a URL path under the secure server base and adds query
 * parameters; some also add a JSON body carrying the login token and device id. Each builder
 * returns this, so calls can be chained before the base class sends the request.
 */
using Phoenix.Core;
using System.Collections.Generic;
using Zenvimex.API;
using Zenvimex.API.Authentication;
using MvvmCross.Platform;

namespace Zenvimex.Core
{
	/// <summary>
	/// A data request to obtain UserCatalogs from Zenvimex API
	/// </summary>
	public class UserCatalogDataRequest : BaseDataRequest, IUserCatalogDataRequest
	{
		/// <summary>
		/// The base API URL.
		/// </summary>
		private const string BaseApiUrl = "api/userCatalog.class.api.php";

		private readonly IEndPoint Endpoint;
		private readonly IApplicationProperties ApplicationProperties;
		private readonly IPlatformProperties PlatformProperties;
		private readonly IZenvimexAuthenticationSession AuthSession;
		private readonly IUserCatalogContextStore UserCatalogContextStore;

		public UserCatalogDataRequest(
			IHttpClientFactory clientFactory, 
			IEndPoint endpoint,
			IApplicationProperties appProp,
			IPlatformProperties platformProperties,
			IZenvimexAuthenticationSession authSession,
			IUserCatalogContextStore userCatalogContextStore)
			: base(clientFactory)
		{
			//setup private fields
			Endpoint = endpoint;
			ApplicationProperties = appProp;
			PlatformProperties = platformProperties;
			AuthSession = authSession;
			UserCatalogContextStore = userCatalogContextStore;

			//setup defaults
			WithQueryParameters(new Dictionary<string, string>()
			{
				{ "format", "xml2" },
				{ "appID", ApplicationProperties.ProductName }
			});

			_dirtyUrl = true;
		}

		/// <summary>
		/// Example: a catalog with SiteId "s1" and Name "watchlist" gives the path
		/// "api/userCatalog.class.api.php/get/s1/watchlist", plus a syncToken taken from the
		/// catalog's Token.
		/// </summary>
		public IUserCatalogDataRequest WithUserCatalog(UserCatalog userCatalog)
		{
			WithUrl(Endpoint.SecureServerBase(BaseApiUrl + "/get/" + userCatalog.SiteId + "/" + userCatalog.Name));
			WithSyncToken(userCatalog.Token);
			_dirtyUrl = true;

			return this;
		}

		public IUserCatalogDataRequest WithSyncTokensContent()
		{
			// Fetches sync tokens for the VOD site only. The session is identified in a JSON body
			// rather than in the query string.
			WithUrl(Endpoint.SecureServerBase(BaseApiUrl + "/getSyncTokens" + "/" + ApplicationProperties.VODSiteID));

			var userSessionAuth = new Dictionary<string, string>();
			userSessionAuth.Add("loginToken", AuthSession.LoginToken);
			userSessionAuth.Add("deviceId", PlatformProperties.DeviceID);
			WithContent(HttpContentType.Json, userSessionAuth);

			_dirtyUrl = true;

			return this;
		}

		public IUserCatalogDataRequest WithLimit(int limit)
		{
			WithQueryParameter("limit", limit.ToString());

			_dirtyUrl = true;

			return this;
		}

		/// <summary>
		/// Uses the same URL and sync token as WithUserCatalog, narrowed by a showId query
		/// parameter.
		/// </summary>
		public IUserCatalogDataRequest WithShowId(string showId, UserCatalog userCatalog)
		{
			WithUrl(Endpoint.SecureServerBase(BaseApiUrl + "/get/" + userCatalog.SiteId + "/" + userCatalog.Name));
			WithSyncToken(userCatalog.Token);
			WithQueryParameter("showId", showId);
			_dirtyUrl = true;

			return this;
		}

		/// <summary>
		/// Builds a getCarousel call from a source URI. The site and catalog come from the context
		/// store's parse of the URI, and the URI's own query parameters are copied on top of the
		/// existing ones.
		/// </summary>
		public IUserCatalogDataRequest WithUri(System.Uri source)
		{
			//Get the query params
			var queryParams = source.AbsoluteUri.ParseQueryParameters();

			//Create the call URI
			UserCatalogSourceParameter sourceParams = UserCatalogContextStore.ParseSourceUri(source);
			WithUrl(Endpoint.SecureServerBase(BaseApiUrl + "/getCarousel" + "/" + sourceParams.SiteId + "/" + sourceParams.CatalogName));
			WithQueryParameter("platform", PlatformProperties.ToZenvimexAPIPlatform());

			// Source values win over defaults: for a source ending in ?format=json&limit=5, format
			// replaces the constructor's xml2 and limit is added as a new parameter.
			foreach (var key in queryParams.Keys)
			{
				//check that the key doesn't already exist as a param
				if (GetParams.ContainsKey(key))
				{
					//overwrite it
					GetParams[key] = queryParams[key];
				}
				else
				{
					WithQueryParameter(key, queryParams[key]);
				}
			}

			_dirtyUrl = true;

			return this;
		}

		public IUserCatalogDataRequest WithSyncToken(string syncToken)
		{
			return WithQueryParameter("syncToken", syncToken) as IUserCatalogDataRequest;
		}

		public IUserCatalogDataRequest WithUserCatalogAsset(UserCatalogAsset asset, UserCatalogMethodType type)
		{
			// Linear assets use the live site and all others the VOD site. Both the site and the
			// catalog name go into the path.
			string siteId = asset.IsLinear ? ApplicationProperties.LiveSiteID : ApplicationProperties.VODSiteID;
			// Any method type other than Save is treated as a removal.
			string action = type == UserCatalogMethodType.Save ? "saveItem" : "removeItem";

			WithUrl(Endpoint.SecureServerBase(BaseApiUrl + "/" + action + "/" + siteId + "/" + asset.CatalogName));

			var userCatalogAssetJson = new Dictionary<string, string>();

			// Asset and show ids are sent only when non-empty, while completion, login token and
			// device id are always in the body.
			if (!string.IsNullOrEmpty(asset.Id))
			{
				userCatalogAssetJson.Add("assetId", asset.Id);
			}

			if (!string.IsNullOrEmpty(asset.ShowId))
			{
				userCatalogAssetJson.Add("showId", asset.ShowId);
			}
			userCatalogAssetJson.Add("completion", asset.Completion.ToZenvimexAPICompletion());

			userCatalogAssetJson.Add("loginToken", AuthSession.LoginToken);
			userCatalogAssetJson.Add("deviceId", PlatformProperties.DeviceID);

			WithContent(HttpContentType.Json, userCatalogAssetJson);
			_dirtyUrl = true;

			return this;
		}
	}
}
