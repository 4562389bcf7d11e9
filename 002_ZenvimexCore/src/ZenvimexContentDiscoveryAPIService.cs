/*
 * Every public query goes through FetchAssetsAsync, which asks BuildUrl for a full GET URL and
 * passes it to FetchAssetsFromUrlAsync. That method turns the response into an asset list and maps
 * bad statuses and exceptions to an empty list. BuildUrl merges the caller's parameters with
 * identity values computed on each call from the platform, the culture and the current session,
 * plus options from the config. The session, endpoint, config and hasher are resolved from the Mvx
 * container at request time rather than cached, so later registrations still take effect. Event
 * posts reuse BuildUrl and the same static HttpClient.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using Phoenix.Core;
using Phoenix.Core.Security;
using Zenvimex.API.Authentication;

namespace Zenvimex.Core
{
    /// <summary>
    /// Client of the content discovery service: search, auto-suggest, recommendation rails
    /// ("disco://RID?params" sources), other episodes and seasons, "you may also like", event
    /// artwork, and the viewing events reported back. Every request goes to the registered
    /// IContentDiscoveryEndpoint (the headend's own endpoint when none is registered) and carries
    /// the identity parameters (hwid, fxid, aid, lid, idm) and the query options of the registered
    /// IZenvimexContentDiscoveryConfig. Failed requests give empty results; events are sent in the
    /// background and their failures are dropped.
    /// </summary>
    public class ZenvimexContentDiscoveryAPIService : IZenvimexContentDiscoveryAPIService
    {
        /// <summary>
        /// One client is shared by every instance and request; its 20-second timeout surfaces as an
        /// exception, which the fetch methods catch and turn into empty results.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        private readonly IPlatformProperties _platformProperties;
        private readonly IApplicationProperties _applicationProperties;

        public ZenvimexContentDiscoveryAPIService(IPlatformProperties platformProperties, IApplicationProperties applicationProperties)
        {
            _platformProperties = platformProperties;
            _applicationProperties = applicationProperties;
        }

        #region IZenvimexContentDiscoveryDataService

        /// <summary>
        /// Hardware id: the device id.
        /// </summary>
        public string HWID()
        {
            return _platformProperties.DeviceID ?? "";
        }

        /// <summary>
        /// Hashed id of the signed-in account; empty when nobody is signed in.
        /// </summary>
        public string FXID()
        {
            // Empty when no session resolves or it is not authenticated, and AddIfMissing then
            // leaves fxid out of the URL.
            var account = AccountID();
            if (string.IsNullOrEmpty(account))
            {
                return "";
            }

            IMD5Hasher md5;
            // The account id is sent as a hex hash made by the resolved IMD5Hasher.
            return Mvx.TryResolve(out md5) ? md5.ToHashedHexString(account) : account;
        }

        /// <summary>
        /// Application id: the product name.
        /// </summary>
        public string AID()
        {
            return _applicationProperties.ProductName ?? "";
        }

        /// <summary>
        /// Language id: the user interface culture, e.g. "en-AU".
        /// </summary>
        public string LID()
        {
            // The invariant culture has an empty name, and in that case lid is left out of
            // requests.
            return CultureInfo.CurrentUICulture.Name;
        }

        /// <summary>
        /// Identity mode: "account" when signed in, else "device".
        /// </summary>
        public string IDM()
        {
            // Uses the same session check as FXID, so a signed-out user always gets "device".
            return string.IsNullOrEmpty(AccountID()) ? "device" : "account";
        }

        #endregion

        #region Queries

        public Task<List<AssetBase>> FetchOtherEpisodesForLive(string programId)
        {
            return FetchAssetsAsync("rec/otherepisodes", new Dictionary<string, string> { { "programId", programId } });
        }

        public Task<List<AssetBase>> FetchOtherSeasonsForLive(string programId)
        {
            return FetchAssetsAsync("rec/otherseasons", new Dictionary<string, string> { { "programId", programId } });
        }

        public Task<List<AssetBase>> FetchYmalAssets(string programId, bool isBlocked = true)
        {
            // blocked is sent as the text true or false, and is true when the caller leaves out
            // the argument.
            return FetchAssetsAsync("rec/ymal", new Dictionary<string, string>
            {
                { "programId", programId },
                { "blocked", isBlocked ? "true" : "false" },
            });
        }

        /// <summary>
        /// A rail source "disco://RID/extra/path?params" asks for recommendation RID with the
        /// given parameters; an http(s) URI is fetched as it is.
        /// </summary>
        public Task<List<AssetBase>> FetchDiscoveryAssets(Uri RID)
        {
            if (RID == null)
            {
                return Task.FromResult(new List<AssetBase>());
            }

            // Full http or https URLs skip BuildUrl, so no identity parameters or config options
            // are added to them.
            if (RID.IsAbsoluteUri && (RID.Scheme == Uri.UriSchemeHttp || RID.Scheme == Uri.UriSchemeHttps))
            {
                return FetchAssetsFromUrlAsync(RID.ToString());
            }

            var query = ParseQuery(RID.IsAbsoluteUri ? RID.Query : "");
            var path = "rec/" + (RID.IsAbsoluteUri ? RID.Host + RID.AbsolutePath.TrimEnd('/') : RID.OriginalString.TrimStart('/'));
            return FetchAssetsAsync(path, query);
        }

        /// <summary>
        /// The discovery record of a live event, for its artwork; an empty asset when none is found.
        /// </summary>
        public async Task<AssetBase> FetchDiscoveryImageForEventID(string eventID)
        {
            var assets = await FetchAssetsAsync("event", new Dictionary<string, string> { { "eventId", eventID } });
            // Returns a new empty AssetBase when nothing is found, so callers never get null.
            return assets.FirstOrDefault() ?? new AssetBase();
        }

        public async Task<IAutoSuggestResult> FetchAutosuggestTerms(string startsWith)
        {
            var parameters = new Dictionary<string, string> { { "term", startsWith ?? "" } };
            var config = Config();
            // rid is added only when a config is registered and names an auto-suggest
            // recommendation.
            if (config != null && !string.IsNullOrEmpty(config.AutoSuggestRID))
            {
                parameters["rid"] = config.AutoSuggestRID;
            }

            try
            {
                using (var response = await Http.GetAsync(BuildUrl("autosuggest", parameters)))
                {
                    return await response.ToAutoSuggestResult(startsWith);
                }
            }
            catch (Exception)
            {
                // Network errors and timeouts give an empty suggestion result instead of an
                // exception.
                return new ZenvimexAutoSuggestResult();
            }
        }

        /// <summary>
        /// Searches once and files the results by category: everything, live TV, on demand, and
        /// on demand split into TV and movies. Every category is present, possibly empty.
        /// </summary>
        public async Task<Dictionary<SearchResultCategory, ISearchResultRecord>> FetchSearchResults(SearchTerm searchTerm)
        {
            var term = searchTerm == null ? "" : searchTerm.Term;
            // A null, empty or whitespace term skips the request entirely, so every category comes
            // back empty.
            var assets = string.IsNullOrWhiteSpace(term)
                ? new List<AssetBase>()
                : await FetchAssetsAsync("search", new Dictionary<string, string> { { "term", term } });

            // An item counts as live if it is a live event or linear content; e.g. a linear item
            // of movie type appears only under LIVE_TV, not ON_DEMAND_MOVIES.
            Func<AssetBase, bool> isLive = x => x.isLiveEvent || x.ContentType == ContentItemType.LINEAR;
            Func<AssetBase, bool> isMovie = x => x.ContentType == ContentItemType.MOVIE;

            var results = new Dictionary<SearchResultCategory, ISearchResultRecord>();
            // ON_DEMAND is the complement of LIVE_TV, and MOVIES and TV split it exactly, so each
            // asset appears in ALL plus one or two other lists.
            results[SearchResultCategory.ALL] = new Record(searchTerm, assets);
            results[SearchResultCategory.LIVE_TV] = new Record(searchTerm, assets.Where(isLive));
            results[SearchResultCategory.ON_DEMAND] = new Record(searchTerm, assets.Where(x => !isLive(x)));
            results[SearchResultCategory.ON_DEMAND_MOVIES] = new Record(searchTerm, assets.Where(x => !isLive(x) && isMovie(x)));
            results[SearchResultCategory.ON_DEMAND_TV] = new Record(searchTerm, assets.Where(x => !isLive(x) && !isMovie(x)));
            return results;
        }

        public Task<List<AssetBase>> FetchPopularSearch()
        {
            return FetchAssetsAsync("rec/popular", new Dictionary<string, string>());
        }

        #endregion

        #region Events

        public void PostImplicitEvent(string programId, CD_ACTION_TYPE type, string channelTag, string queryId)
        {
            // Returns at once while the post runs in the background; action is null when no type
            // is given.
            PostEvent(new JObject
            {
                { "event", "implicit" },
                { "action", type == null ? null : type.ToString() },
                { "programId", programId },
                { "channelTag", channelTag },
                { "queryId", queryId },
            });
        }

        public void PostAutoSuggestEvent(string programId, int index, string searchQuery, string term, string field)
        {
            PostEvent(new JObject
            {
                { "event", "autosuggest" },
                { "programId", programId },
                { "index", index },
                { "searchQuery", searchQuery },
                { "term", term },
                { "field", field },
            });
        }

        public void PostStartedViewEvent(string programId, CD_ACTION_TYPE type, string channelTag, DateTime startTime, int contentDuration,
            TimeSpan StartPosition, DateTime EPGStartTime, string adType, string queryId)
        {
            // Times are sent as UTC ISO text, or null for DateTime.MinValue; positions are cut to
            // whole seconds, e.g. 90.7 s becomes 90.
            PostEvent(new JObject
            {
                { "event", "viewStarted" },
                { "action", type == null ? null : type.ToString() },
                { "programId", programId },
                { "channelTag", channelTag },
                { "startTime", ToIso(startTime) },
                { "contentDuration", contentDuration },
                { "startPosition", (long)StartPosition.TotalSeconds },
                { "epgStartTime", ToIso(EPGStartTime) },
                { "adType", adType },
                { "queryId", queryId },
            });
        }

        public void PostProgressViewEvent(string programId, CD_ACTION_TYPE type, string channelTag, DateTime startTime, int contentDuration,
            int viewedDuration, TimeSpan StartPosition, TimeSpan EndPosition, DateTime EPGStartTime, string adType, string queryId)
        {
            // Same fields as the view-started event plus viewedDuration and endPosition, with the
            // same time and position conversions.
            PostEvent(new JObject
            {
                { "event", "viewProgress" },
                { "action", type == null ? null : type.ToString() },
                { "programId", programId },
                { "channelTag", channelTag },
                { "startTime", ToIso(startTime) },
                { "contentDuration", contentDuration },
                { "viewedDuration", viewedDuration },
                { "startPosition", (long)StartPosition.TotalSeconds },
                { "endPosition", (long)EndPosition.TotalSeconds },
                { "epgStartTime", ToIso(EPGStartTime) },
                { "adType", adType },
                { "queryId", queryId },
            });
        }

        #endregion

        #region Requests

        private Task<List<AssetBase>> FetchAssetsAsync(string path, IDictionary<string, string> parameters)
        {
            return FetchAssetsFromUrlAsync(BuildUrl(path, parameters));
        }

        private async Task<List<AssetBase>> FetchAssetsFromUrlAsync(string url)
        {
            try
            {
                using (var response = await Http.GetAsync(url))
                {
                    // A non-success status gives an empty list without reading the body.
                    if (!response.IsSuccessStatusCode)
                    {
                        return new List<AssetBase>();
                    }

                    // Assets are tagged as coming from content discovery, with free state NONE.
                    return await response.ToAssetList(ContentSource.CONTENT_DISCOVERY, AssetFreeState.NONE);
                }
            }
            catch (Exception)
            {
                return new List<AssetBase>();
            }
        }

        private void PostEvent(JObject body)
        {
            // The URL and its identity parameters are built on the calling thread before the
            // background task starts, so they reflect the session at the time of the call.
            var url = BuildUrl("events", new Dictionary<string, string>());
            // Not awaited: callers neither wait for nor see the outcome, and the response is
            // disposed unread.
            Task.Run(async () =>
            {
                try
                {
                    using (var content = new StringContent(body.ToString(Newtonsoft.Json.Formatting.None), Encoding.UTF8, "application/json"))
                    using (await Http.PostAsync(url, content))
                    {
                    }
                }
                catch (Exception)
                {
                    // Viewing events are best effort.
                }
            });
        }

        /// <summary>
        /// The endpoint's base, the path, the caller's parameters, then the identity parameters
        /// and query options (a parameter the caller gave is not replaced).
        /// </summary>
        private string BuildUrl(string path, IDictionary<string, string> parameters)
        {
            // Copies the caller's dictionary so that identity and config values are not written
            // into the caller's object.
            var all = new Dictionary<string, string>(parameters);
            AddIfMissing(all, "hwid", HWID());
            AddIfMissing(all, "fxid", FXID());
            AddIfMissing(all, "aid", AID());
            AddIfMissing(all, "lid", LID());
            AddIfMissing(all, "idm", IDM());

            var config = Config();
            // Config options are added only when a config is registered, and, like the identity
            // values, empty ones are left out.
            if (config != null)
            {
                AddIfMissing(all, "product", config.Product);
                AddIfMissing(all, "dopt", config.DOpt);
                AddIfMissing(all, "dpg", config.DPG.ToString());
            }

            // Entries with null values are dropped, and keys and values are percent-encoded; e.g.
            // a term of "a b" becomes term=a%20b.
            var query = string.Join("&", all
                .Where(x => x.Value != null)
                .Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)));

            var baseUrl = BaseUrl();
            // When there are no parameters at all, the URL has no question mark.
            return baseUrl + path + (query.Length > 0 ? "?" + query : "");
        }

        private static string BaseUrl()
        {
            IContentDiscoveryEndpoint discovery;
            // A registered IContentDiscoveryEndpoint wins; otherwise the general IEndPoint is
            // resolved, and Mvx.Resolve throws if that is not registered either.
            string url = Mvx.TryResolve(out discovery) ? discovery.ServerBase("") : Mvx.Resolve<IEndPoint>().ServerBase("");
            // The slash is added so the path joins after it; a base ending in api becomes api/.
            if (!url.EndsWith("/", StringComparison.Ordinal))
            {
                url += "/";
            }

            return url;
        }

        private static IZenvimexContentDiscoveryConfig Config()
        {
            IZenvimexContentDiscoveryConfig config;
            return Mvx.TryResolve(out config) ? config : null;
        }

        private static string AccountID()
        {
            IZenvimexAuthenticationSession session;
            return Mvx.TryResolve(out session) && session.IsAuthenticated ? session.AccountID : null;
        }

        private static void AddIfMissing(IDictionary<string, string> parameters, string key, string value)
        {
            // The caller's value for a key always wins, and null or empty values are never added.
            if (!parameters.ContainsKey(key) && !string.IsNullOrEmpty(value))
            {
                parameters[key] = value;
            }
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            // Splits on & and then on the first = only; e.g. ?a=1&b&c=x=y gives a=1, b empty and
            // c=x=y. A key repeated later overwrites the earlier one, and + in a value is read as
            // a space.
            foreach (var pair in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                result[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : "";
            }

            return result;
        }

        private static string ToIso(DateTime time)
        {
            // DateTime.MinValue means no time and gives null; other values are converted to UTC
            // and written to the second with a Z suffix.
            return time == DateTime.MinValue ? null : time.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
        }

        #endregion

        /// <summary>
        /// Assets found for a search term in one category.
        /// </summary>
        private class Record : ISearchResultRecord
        {
            public Record(ISearchTerm searchTerm, IEnumerable<AssetBase> assets)
            {
                SearchTerm = searchTerm;
                // The filtered sequence is materialized once, so each category list is fixed when
                // the record is built.
                AssetsFound = assets.ToList();
            }

            public ISearchTerm SearchTerm { get; private set; }
            public IList<AssetBase> AssetsFound { get; private set; }
        }
    }
}
