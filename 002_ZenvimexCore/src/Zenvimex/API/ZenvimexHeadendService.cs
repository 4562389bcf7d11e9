/*
 * Builds ready-to-send requests for the headend's endpoints without sending them; callers execute
 * what is returned. Most methods start a BaseDataRequest on the shared HTTP factory, set a URL
 * from EndPoint.SecureServerBase, and add the common version, plt and appID query parameters.
 * Others return specialised request types built from the same injected services. The
 * authentication session is resolved from the MvvmCross container on first use. When that session
 * holds entitlements, they add an MD5 entitlement token to bundle, live and tree requests. No
 * per-request state is kept between calls, so each Create method returns a fresh request.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using MvvmCross.Platform;
using Phoenix.Core.Security;

namespace Zenvimex.API
{
	public class ZenvimexHeadendService : IZenvimexAPIFactory, IAppHeadendService
	{
		IEndPoint EndPoint { get; set; }
		IPlatformProperties PlatformProperties { get; set; }
		IApplicationProperties AppProperties { get; set; }
		IHttpClientFactory NetworkService { get; set; }
		IMD5Hasher MD5 { get; set;}

		private IZenvimexAuthenticationSession _authSession;
		/// <summary>
		/// The session is resolved lazily from the container and then cached. If the container
		/// hands back null, the field stays null and the next read tries again.
		/// </summary>
		private IZenvimexAuthenticationSession AuthSession 
		{
			get 
			{
				if ( _authSession == null )
				{
					_authSession = Mvx.Resolve< IZenvimexAuthenticationSession >();
				}
				return _authSession;
			}
		}

		public ZenvimexHeadendService( 
			IHttpClientFactory factory,
			IEndPoint endpoint, 
			IPlatformProperties platformProperties, 
			IApplicationProperties appProperties, 
			IMD5Hasher md5,
			IUserCatalogContextStore userCatalogContextStore 
		)
		{
			NetworkService = factory;
			EndPoint = endpoint;
			PlatformProperties = platformProperties;
			AppProperties = appProperties;
			MD5 = md5;
			UserCatalogContextStore = userCatalogContextStore;
		}

		IUserCatalogContextStore UserCatalogContextStore;

		/// <summary>
		/// Shares its query parameters with CreateConfigurationRequest; the two differ only in the
		/// script path.
		/// </summary>
		public IDataRequest CreateSetupBundleRequest()
		{
			return new BaseDataRequest( NetworkService )
				.WithUrl( EndPoint.SecureServerBase("bundleAPI/getSetupBundle.php") )
				.WithQueryParameter("version", AppProperties.Version )
				.WithQueryParameter("plt", PlatformProperties.ToZenvimexAPIPlatform() )
				.WithQueryParameter( "appID", AppProperties.ProductName );
		}

		public IDataRequest CreateConfigurationRequest()
		{
			return new BaseDataRequest( NetworkService )
				.WithUrl( EndPoint.SecureServerBase("bundleAPI/getConfiguration.php") )
				.WithQueryParameter("version", AppProperties.Version )
				.WithQueryParameter("plt", PlatformProperties.ToZenvimexAPIPlatform() )
				.WithQueryParameter( "appID", AppProperties.ProductName );
		}

		public IDataRequest CreateDataBundleRequest()
		{
			var request = new BaseDataRequest(NetworkService)
				.WithUrl ( EndPoint.SecureServerBase ( "bundleAPI/getHomeBundle.php" ) )
				.WithQueryParameter ( "version", AppProperties.Version )
				.WithQueryParameter ( "plt", PlatformProperties.ToZenvimexAPIPlatform() )
				.WithQueryParameter ( "format", "xml2" )
				.WithQueryParameter( "apiVersion", "2" )
				.WithQueryParameter( "appID", AppProperties.ProductName );
			
			// The entitlement token is applied after every other parameter. It is added only for
			// an authenticated session with at least one entitlement.
			request = ApplyEntitlementTokenToRequest( request );

			return request;
			
		}

		/// <summary>
		/// Same home bundle call as CreateDataBundleRequest, plus KIDS mode and a channel filter.
		/// The channels are joined with colons, so ["a","b"] becomes "a:b". An empty sequence still
		/// sends filter as an empty string, and a null sequence makes string.Join throw.
		/// </summary>
		public IDataRequest CreateKidsDataBundleRequest( IEnumerable< string > filterChannels )
		{
			var request = new BaseDataRequest(NetworkService)
				.WithUrl( EndPoint.SecureServerBase ( "bundleAPI/getHomeBundle.php" ) )
				.WithQueryParameter ( "version", AppProperties.Version )
				.WithQueryParameter ( "plt", PlatformProperties.ToZenvimexAPIPlatform() )
					.WithQueryParameter ( "format", "xml2" )
					.WithQueryParameter ( "apiVersion", "2" )
					.WithQueryParameter( "appID", AppProperties.ProductName )
                    .WithQueryParameter("mode", "KIDS")
                    .WithQueryParameter("filter", string.Join(":", filterChannels));

            request = ApplyEntitlementTokenToRequest( request );

			return request;

		}

		/// <summary>
		/// The return value of WithQueryParameter is ignored, so the token lands only because the
		/// request changes itself in place; the same reference is then returned. Entitlements are
		/// joined with commas in enumeration order before hashing. ["A","B"] hashes "A,B", so the
		/// same set in another order gives a different token.
		/// </summary>
		private IDataRequest ApplyEntitlementTokenToRequest( IDataRequest request )
		{
			if ( AuthSession != null && AuthSession.IsAuthenticated && AuthSession.Entitlements != null && AuthSession.Entitlements.Count > 0 )
			{
				request.WithQueryParameter( "entitlementToken", MD5.ToHashedHexString( String.Join( ",", AuthSession.Entitlements ) ) );
			}

			return request;
		}

		public IDataRequest CreateLiveBundleRequest( string filter = null, string postcode = null, string regioncode = null ) 
		{
			var request = new BaseDataRequest( NetworkService )
				.WithUrl ( EndPoint.SecureServerBase ( "api/categoryTree.class.api.php/GOgetLiveChannels/206" ) )
				.WithQueryParameter ( "format", "xml2" )
				.WithQueryParameter( "appID", AppProperties.ProductName );

			// An empty string is treated like null, so none of these optional parameters is ever
			// sent empty.
			if ( !string.IsNullOrEmpty( filter ) )
			{
				request.WithQueryParameter("filter", filter);
			}
			if ( !string.IsNullOrEmpty( postcode ) )
			{
				request.WithQueryParameter("postCode", postcode);
			}
			if ( !string.IsNullOrEmpty( regioncode ) )
			{
				request.WithQueryParameter("regionCode", regioncode);
			}

			request = ApplyEntitlementTokenToRequest( request );

			return request;
		}

		/// <summary>
		/// Unlike the bundle requests, this carries no version, plt or entitlement token. With no
		/// channel codes, the params array is empty and filter_channels is sent as an empty string.
		/// </summary>
		public IDataRequest CreateEPGRequest( int hours, params string[] channelCodes ) 
		{
			var request = new BaseDataRequest( NetworkService )
				.WithUrl ( EndPoint.SecureServerBase ( "bundleAPI/getEPGDatabase.php" ) )
				.WithQueryParameter ( "filter_channels", string.Join( ",", channelCodes ) )
				.WithQueryParameter ( "epgHours", hours.ToString() )
				.WithQueryParameter( "appID", AppProperties.ProductName );

			return request;
		}

		/// <summary>
		/// Response caching is turned off and the connection check is skipped, so every call goes
		/// to the server for the current cache version.
		/// </summary>
		public IDataRequest CreateCacheVersionRequest()
		{
			return new BaseDataRequest( NetworkService )
				.CacheResponse( false )
				.PreventConnectionCheck()
				.WithUrl( EndPoint.SecureServerBase("cacheVersion.php") );
		}

		/// <summary>
		/// Posts form-encoded fields: the device fields from CreateBaseMailerParams plus the body,
		/// subject and sender. None of the added keys appears in the base set, so Dictionary.Add
		/// does not hit a duplicate key.
		/// </summary>
		public IDataRequest CreateFeedbackRequest( string email, string message, string loginToken )
		{
			var post = CreateBaseMailerParams( loginToken );

			post.Add("emailBody", message);

			// A missing product name appears as the literal "NULL". For example "ZENVIMEX X
			// Feedback - NULL".
			post.Add("emailSubject", 
				string.Format(
				    "ZENVIMEX {0} Feedback - {1}", 
				    string.IsNullOrEmpty( AppProperties.ReportableProductName ) ? "NULL" : AppProperties.ReportableProductName,
                    string.IsNullOrEmpty(AppProperties.ProductName) ? "NULL" : AppProperties.ProductName
			    )
			);

			post.Add("fromAddress", email);

			return new BaseDataRequest (NetworkService)
				.WithUrl (
					EndPoint
						.SecureServerBase ("api/mailer.php")
						.WithQueryParameter ( "plt", PlatformProperties.ToZenvimexAPIPlatform() )
						.WithQueryParameter ( "appID", AppProperties.ProductName )
						.WithQueryParameter ( "siteID", AppProperties.VODSiteID )
				)
				.WithContent (HttpContentType.FORMENCODED, post);
		}

		public IDataRequest CreatePromptActionRequest( string prompt, string action )
		{
			// prompt and action go straight into the path as two segments after the site id, with
			// no escaping applied here.
			var url = EndPoint.SecureServerBase( "api/auth.class.api.php/promptAction/" + AppProperties.VODSiteID + "/" + prompt + "/" + action );

			var request = new BaseDataRequest( NetworkService )
				.WithUrl( url )
									  .WithQueryParameter( "appID", AppProperties.ProductName )
				.WithContent( HttpContentType.FORMENCODED, new Dictionary< string, string > {
					{ "deviceId", PlatformProperties.DeviceID },
					{ "loginToken", Mvx.Resolve< Zenvimex.API.Authentication.IZenvimexAuthenticationSession >().LoginToken }
				});

			return request;
		}

		/// <summary>
		/// reportingID carries the same DeviceID value as deviceID. platformInformation is
		/// "os/version": an OS code "X" with version "14.2" gives "X/14.2".
		/// </summary>
		Dictionary< string, string > CreateBaseMailerParams( string loginToken )
		{
			var post = new Dictionary<string, string>();
			post.Add("deviceID", PlatformProperties.DeviceID);
			post.Add("deviceName", PlatformProperties.DeviceNickName);
			post.Add("deviceType", PlatformProperties.ToZenvimexAPIFormFactor());
			post.Add("loginToken", loginToken); 
			post.Add("reportingID", PlatformProperties.DeviceID);
			post.Add("platformInformation", 
				string.Format( 
					"{0}/{1}", 
					PlatformProperties.ToZenvimexAPIDeviceOS(), 
					PlatformProperties.OSVersion 
				)
			);
			return post;
		}

		/// <summary>
		/// Sends the full device and app description as query parameters on a GET-style request,
		/// with the site id placed in the path.
		/// </summary>
		public IDataRequest CreateConfigRequest()
		{
			var request = new BaseDataRequest( NetworkService );
			
			request.WithUrl (
				EndPoint.SecureServerBase (
					string.Format( "api/zenvimexConfig.class.api.php/GOgetConfig/{0}", AppProperties.VODSiteID )
				)
			);

			request.WithQueryParameters (
				new Dictionary<string, string> {					
					{ "deviceId", PlatformProperties.DeviceID },
					{ "modelNumber", PlatformProperties.DeviceModelNumber },							
					{ "deviceOS", PlatformProperties.ToZenvimexAPIDeviceOS() },			
					{ "deviceOSVersion", PlatformProperties.OSVersion },
					{ "deviceFirmware", PlatformProperties.Firmware },
					{ "deviceSerial", PlatformProperties.Serial },
					{ "deviceManufacturer", PlatformProperties.DeviceManufacturer },
					{ "deviceType", PlatformProperties.ToZenvimexAPIFormFactor() },
					{ "plt", PlatformProperties.ToZenvimexAPIPlatform() },
					{ "appVersion", AppProperties.Version },
					{ "appID", AppProperties.ProductName }
				}
			);

			return request;
		}

		/// <summary>
		/// Reading AuthSession here triggers the lazy resolution if it has not happened yet.
		/// </summary>
		public IUserCatalogDataRequest CreateUserCatalogDataRequest()
		{
			return new UserCatalogDataRequest( 
				NetworkService, 
				EndPoint, 
				AppProperties,
				PlatformProperties,
				AuthSession,
				UserCatalogContextStore
			);
		}

		public IDataRequest CreateClientConfigRequest( IZenvimexSetupBundle setupBundle )
		{
			var request = new BaseDataRequest( NetworkService );

			request.WithQueryParameters (
				new Dictionary<string, string> {					
					{ "deviceId", PlatformProperties.DeviceID }
				}
			);

			// The URL comes from the setup bundle rather than EndPoint, so a setup bundle must
			// already be loaded before this is called.
			request.WithUrl( setupBundle.ClientConfigApiEndpoint );

			// The retry count is set to 0, unlike other requests, which keep whatever
			// BaseDataRequest uses by default.
			request.WithNumberOfRetries( 0 );

			return request;
		}

		public Zenvimex.Core.API.ITreeRequest CreateTreeRequest(  string rootNode, string filter )
		{
			var request = new Zenvimex.Core.API.TreeRequest( NetworkService, EndPoint, AppProperties, AuthSession, MD5 )
				.WithRootNode( rootNode );

			// The filter is added only when non-empty.
			if ( !string.IsNullOrEmpty( filter ) )
				request.WithFilter( filter );
	
			request.WithQueryParameter( "plt", PlatformProperties.ToZenvimexAPIPlatform() )
				   .WithQueryParameter( "appID", AppProperties.ProductName );

			// The cast back to ITreeRequest holds because ApplyEntitlementTokenToRequest always
			// returns the same instance it was given.
			request = ( Zenvimex.Core.API.ITreeRequest )ApplyEntitlementTokenToRequest( request );
			
			return request;
		}

		public IDetailedAssetRequest CreateDetailedAssetRequest( AssetBase asset )
		{
			var request = new DetailedAssetRequest( NetworkService, EndPoint, AppProperties );

			// The identifier is chosen in a fixed order: a live event uses EventId even when its
			// provider is CONTENT_DISCOVERY. Otherwise CONTENT_DISCOVERY uses ProgramId, and any
			// other asset uses ShowId when present, falling back to Id.
			if ( asset.isLiveEvent )
			{
				request.WithEventId( asset.EventId );
			}
			else if ( asset.ContentProvider == ContentSource.CONTENT_DISCOVERY )
			{
				request.WithProgramId( asset.ProgramId );
			}
			else
			{
				if ( string.IsNullOrEmpty( asset.ShowId ) )
				{
					request.WithAssetId( asset.Id );
				}
				else
				{
					request.WithShowId( asset.ShowId );
				}
			}

			return request;
		}

		/// <summary>
		/// Application settings are resolved from the container on each call, not held by this
		/// service.
		/// </summary>
		public Zenvimex.Core.IPlaybackRequest CreatePlaybackRequest( string assetId, PlayerBehaviour playerBehaviour )
		{
            Zenvimex.Core.IPlaybackRequest request = new PlaybackRequest( 
				NetworkService, 
				EndPoint, 
				PlatformProperties, 
				AppProperties, 
				Mvx.Resolve< IApplicationSettings >(), 
				MD5 
            );
            
			request.WithAssetId( assetId );
			request.WithPlayerBehaviour( playerBehaviour );

			return request;
		}

		public IDataRequest CreateDownloadConfigRequest( string assetId )
		{
		
			var request = new BaseDataRequest( NetworkService );
			
			request.WithUrl ( EndPoint.SecureServerBase ( "api/playback.class.api.php/GOgetDownloadConfig/" + AppProperties.VODSiteID + "/1/" + assetId ) )
				   .WithQueryParameter ( "format", "xml2" )
				   .WithQueryParameter ( "plt", PlatformProperties.ToZenvimexAPIPlatform() )
				   .WithQueryParameter ( "appID", AppProperties.ProductName );
			
			// The capability is the enum name of the quality chosen for the current connection
			// type.
			var capability = Mvx.Resolve< IApplicationSettings >().VideoQualityForConnectionType( PlatformProperties.ConnectionType ).ToString();
			var connection = PlatformProperties.ToZenvimexAPIConnection ().ToUpper();

            // The rate is the upper-cased connection followed by the capability, with MEDIUM
            // raised to HIGH. For example, connection "wifi" with MEDIUM gives "WIFIHIGH".
            request.WithQueryParameter( "rate", connection + ( capability == "MEDIUM" ? "HIGH" : capability ) );

			request.WithContent( HttpContentType.FORMENCODED, new Dictionary< string, string > {
				{ "deviceId", PlatformProperties.DeviceID },
				{ "loginToken", Mvx.Resolve< IZenvimexAuthenticationSession >().LoginToken }
			} );
			
			return request;
		}

		public IDataRequest CreateDownloadActivateRequest( string assetId )
		{
			var request = new BaseDataRequest( NetworkService );
			
			// Uses the same path shape as CreateDownloadConfigRequest, with GOactivateDownload
			// instead, and sends no rate parameter.
			request.WithUrl ( EndPoint.SecureServerBase ( "api/playback.class.api.php/GOactivateDownload/" + AppProperties.VODSiteID + "/1/" + assetId ) )
				   .WithQueryParameter ( "format", "xml2" )
				   .WithQueryParameter ( "plt", PlatformProperties.ToZenvimexAPIPlatform() )
				   .WithQueryParameter ( "appID", AppProperties.ProductName );

			request.WithContent( HttpContentType.FORMENCODED, new Dictionary< string, string > {
				{ "deviceId", PlatformProperties.DeviceID },
				{ "loginToken", Mvx.Resolve< IZenvimexAuthenticationSession >().LoginToken }
			} );
			
			return request;
		}
	}
}
