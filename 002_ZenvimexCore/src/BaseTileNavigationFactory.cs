/*
 * Builds the navigation path string for a content tile from an asset or from explicit ids. Callers
 * chain the With… setters, which each return the same instance, and then read the path through
 * ToString. Later calls overwrite fields set by earlier ones, so call order decides the result.
 * ToString returns the asset's own click data when present; otherwise generateNavigationPath
 * builds either a collection path or a synopsis path.
 */
using MvvmCross.Platform;
using Phoenix.Core;
using Polly;
using System.Net.Http;

namespace Zenvimex.Core
{
    public class BaseTileNavigationFactory : ITileNavigationFactory
    {
        protected AssetBase _asset;
        protected string _id;
        protected string _showId;
        protected ContentSource _source;
        protected bool _isLiveEvent;
        protected string _searchQueryId;
        protected string _referrer;
        protected string _title;
        protected string _customAction;

        /// <summary>
        /// The id comes from ProgramId for content-discovery assets and from Id otherwise. Linear
        /// or live-event assets then replace it with EventId. A null or empty result becomes
        /// "unknownAssetId". A null asset gives the SWITCH source and "unknownAssetId", and leaves
        /// _isLiveEvent unchanged.
        /// </summary>
        public virtual ITileNavigationFactory WithAsset(AssetBase asset)
        {
            _asset = asset;
            string id = "unknownAssetId";
            if (asset != null)
            {
                if (asset.ContentProvider == ContentSource.CONTENT_DISCOVERY)
                {
                    id = asset.ProgramId;
                    _searchQueryId = asset.SearchQueryID;
                }
                else
                {
                    id = asset.Id;
                    _source = asset.ContentProvider;
                }
                _customAction = asset.CustomAction;
            }
            else
            {
                _source = ContentSource.SWITCH;
            }

            if (asset != null && (asset.ContentType == ContentItemType.LINEAR || asset.isLiveEvent))
            {
                id = asset.EventId;
            }

            _id = string.IsNullOrEmpty(id) ? "unknownAssetId" : id;
            if (asset != null)
            {
                // This runs after the branch above, so _source ends up as the asset's
                // ContentProvider whenever an asset is given, including for content-discovery
                // assets.
                _source = asset.ContentProvider;
                _isLiveEvent = asset.isLiveEvent;
            }
            return this;
        }

        public ITileNavigationFactory WithReferrer(string referrer)
        {
            _referrer = referrer;
            return this;
        }

        /// <summary>
        /// Resets the source to SWITCH and the live flag to false, so calling this after WithAsset
        /// replaces both values the asset set.
        /// </summary>
        public ITileNavigationFactory WithId(string id)
        {
            _id = id;
            _source = ContentSource.SWITCH;
            _isLiveEvent = false;
            return this;
        }
        public ITileNavigationFactory WithShowId(string showId)
        {
            _showId = showId;
            _source = ContentSource.SWITCH;
            return this;
        }
        public ITileNavigationFactory WithTitle(string title)
        {
            _title = title;
            return this;
        }

        public override string ToString()
        {
            if (_asset != null && !string.IsNullOrEmpty(_asset.OnClickData))
            {
                return _asset.OnClickData;
            }

            return generateNavigationPath();
        }

        /// <summary>
        /// For example, _id "abc", source SWITCH and no live event, query id or referrer give
        /// "synopsis?id=abc&amp;provider=SWITCH&amp;isLiveEvent=False". The values are interpolated
        /// as they are.
        /// </summary>
        public virtual string generateNavigationPath()
        {

            // A custom action is used only when it parses as an absolute URI with the
            // "usercatalog" scheme. Any other value, or a null one, falls through to the synopsis
            // path.
            if (System.Uri.TryCreate(_customAction, System.UriKind.Absolute, out var customActionUri))
            {
                var scheme = customActionUri.Scheme;
                switch (scheme)
                {
                    case "usercatalog":
                        return $"collection?"
                            .WithQueryParameter("title", _title)
                            .WithQueryParameter("encodedCustomAction", _customAction)
                            .WithQueryParameter("referrer", customActionUri.Scheme);
                }
            }

            string navigationUri = $"synopsis?id={_id}&provider={_source}&isLiveEvent={_isLiveEvent}";

            if (!string.IsNullOrEmpty(_searchQueryId))
            {
                navigationUri += $"&searchQueryId={_searchQueryId}";
            }

            if (!string.IsNullOrEmpty(_referrer))
            {
                navigationUri += $"&referrer={_referrer}";
            }

            return navigationUri;
        }
    }
}
