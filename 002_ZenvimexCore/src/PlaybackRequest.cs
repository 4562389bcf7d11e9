/*
 * Builds the request for a playback configuration. The constructor fills the fixed query
 * parameters from platform, application and settings data. WithAssetId and WithPlayerBehaviour
 * each store their value and then rebuild the secure URL from both stored values, so the last call
 * always reflects the current behaviour and asset id, in either order. Until WithAssetId runs,
 * AssetId is null when the URL is built.
 */
namespace Zenvimex.Core
{
    using System;

    using Zenvimex.API;
    using Phoenix.Core;
    using Phoenix.Core.Security;

    using MvvmCross.Platform;
    using MvvmCross.Platform.Converters;


    public class PlaybackRequest :
        BaseDataRequest
        , IPlaybackRequest
    {
        public PlaybackRequest(
            IHttpClientFactory clientFactory, 
            IEndPoint endpoint, 
            IPlatformProperties platformProperties, 
            IApplicationProperties appProp, 
            IApplicationSettings appSettings,
            IMD5Hasher md5) : base(clientFactory)
        {
            this.EndPoint = endpoint;
            this.PlatformProperties = platformProperties;
            this.ApplicationProperties = appProp;
            // Vod is the starting behaviour, so the URL uses the VOD method and VODSiteID until
            // WithPlayerBehaviour picks another behaviour.
            this.CurrentPlayerBehaviour = PlayerBehaviour.Vod; // default.

            this.GetParams["format"] = "xml2";
            this.GetParams["plt"] = this.PlatformProperties.ToZenvimexAPIPlatform();
            var quality = appSettings.VideoQualityForConnectionType(this.PlatformProperties.ConnectionType).ToString();
            // The rate is the upper-cased connection name followed directly by the quality text,
            // with "MEDIUM" replaced by "HIGH". For example, a connection name of "wifi" with
            // quality text "MEDIUM" gives "WIFIHIGH".
            this.GetParams["rate"] = (this.PlatformProperties.ToZenvimexAPIConnection().ToUpper()) + (quality == "MEDIUM" ? "HIGH" : quality);
            this.GetParams["appID"] = this.ApplicationProperties.ProductName;
            this.GetParams["appVersion"] = this.ApplicationProperties.Version;
            this.GetParams["manufacturer"] = this.PlatformProperties.DeviceManufacturer;
            // The device security level is appended to a fixed prefix and sent only as an MD5 hex
            // digest.
            this.GetParams["deviceCaps"] = md5.ToHashedHexString(string.Format("DEVICE_CAPS_SECRET{0}", this.PlatformProperties.SecurityLevel));
        }

        protected IEndPoint EndPoint { get; set; }
        protected IPlatformProperties PlatformProperties { get; set; }
        protected IApplicationProperties ApplicationProperties { get; set; }

        private PlayerBehaviour CurrentPlayerBehaviour { get; set; }
        private string AssetId { get; set; }

        /// <summary>
        /// Every behaviour other than Vod falls through to the live method with LiveSiteID. Only
        /// Vod switches to the VOD method with VODSiteID.
        /// </summary>
        private string MethodForPlayerBehaviour(PlayerBehaviour playerBehaviour)
        {
            var output = string.Format("GOgetLiveConfig/{0}", this.ApplicationProperties.LiveSiteID);

            if (playerBehaviour == PlayerBehaviour.Vod)
            {
                output = string.Format("GOgetVODConfig/{0}", this.ApplicationProperties.VODSiteID);
            }

            return output;
        }

        public IPlaybackRequest WithAssetId(string assetId)
        {
            this.AssetId = assetId;
            // The URL is flagged as changed before the new URL is set.
            this._dirtyUrl = true;
            // The path is api/playback.class.api.php/<method>/1/<assetId>, and SecureServerBase
            // places it on the endpoint's secure server.
            this.WithUrl(this.EndPoint.SecureServerBase(
                "api/playback.class.api.php/"
                .UrlCombine(
                    MethodForPlayerBehaviour(this.CurrentPlayerBehaviour),
                    "1", 
                    this.AssetId)));

            return this;
        }

        public IPlaybackRequest WithPlayerBehaviour(PlayerBehaviour playerBehaviour)
        {
            this.CurrentPlayerBehaviour = playerBehaviour;
            this._dirtyUrl = true;
            // Rebuilds the URL with the stored AssetId, so switching behaviour after WithAssetId
            // keeps the same asset.
            this.WithUrl(this.EndPoint.SecureServerBase(
                "api/playback.class.api.php/"
                    .UrlCombine(
                        MethodForPlayerBehaviour(this.CurrentPlayerBehaviour),
                        "1",
                        this.AssetId)));

            return this;
        }
    }
}
