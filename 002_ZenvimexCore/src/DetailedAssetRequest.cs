/*
 * Builds a GET request for asset details, picking the endpoint from the With method called: asset,
 * show and program ids use the VOD asset endpoint, while an event id switches to the EPG event
 * endpoint. Each With method returns the same instance for chaining, and GetAsync adds the app ID
 * and builds any EPG URL before the base request runs.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
    public class DetailedAssetRequest : BaseDataRequest, IDetailedAssetRequest
    {
        IEndPoint Endpoint { get; set; }
        IApplicationProperties ApplicationProperties { get; set; }
		bool _isEPGRequest { get; set; }
		string ChannelId { get; set; }
		string EventId { get; set; }

        public DetailedAssetRequest (IHttpClientFactory clientFactory, IEndPoint endpoint, IApplicationProperties appProp) : base (clientFactory) 
        {
            Endpoint = endpoint;
            ApplicationProperties = appProp;
            // Every request asks for format xml2 unless a caller later replaces this query entry.
            GetParams["format"] = "xml2";
            _dirtyUrl = true;
			_isEPGRequest = false;
        }

        public IDetailedAssetRequest WithAssetId (string assetId)
        {
            WithUrl(Endpoint.SecureServerBase("api/asset.class.api.php/GOgetAssetData/").UrlCombine("/" + ApplicationProperties.VODSiteID + "/", "/" + assetId));
            _dirtyUrl = true;
            return this;
        }

        public IDetailedAssetRequest WithShowId (string showId)
        {
            // The asset path segment is fixed at 0, so the show is chosen by the showId query
            // parameter instead.
            WithUrl(Endpoint.SecureServerBase("api/asset.class.api.php/GOgetAssetData/").UrlCombine("/" + ApplicationProperties.VODSiteID + "/0"));
            GetParams["showId"] = showId;
            _dirtyUrl = true;
            return this;
        }

        public IDetailedAssetRequest WithProgramId (string programId)
        {
            WithUrl(Endpoint.SecureServerBase("api/asset.class.api.php/GOgetAssetData/").UrlCombine("/" + ApplicationProperties.VODSiteID + "/0"));
            GetParams["programId"] = programId;
            _dirtyUrl = true;
            return this;
        }

		public IDetailedAssetRequest WithEventId(string eventId)
		{
			// The first three characters are the channel and the rest is the event, so "ABC123"
			// gives channel "ABC" and event "123"; an id under three characters throws.
			ChannelId = eventId.Substring(0, 3);
			EventId = eventId.Remove (0, 3);
			_dirtyUrl = true;
			_isEPGRequest = true;
			return this;
		}

        public async override Task<HttpResponseMessage> GetAsync(LogLevel logLevel = LogLevel.Info)
        {
            WithQueryParameter("appID", ApplicationProperties.ProductName);
			if (_isEPGRequest) {
				// Returns null without sending anything if either part of the event id is unset.
				if (ChannelId == null || EventId == null) {
					return null;
				}
				WithUrl(Endpoint.SecureServerBase("api/epg.class.api.php/GOgetEventByID/" + 
					ApplicationProperties.LiveSiteID + "/" + ChannelId + "/" + EventId));
				_dirtyUrl = true;
			} 

			return await base.GetAsync(logLevel);
        }
    }
}
