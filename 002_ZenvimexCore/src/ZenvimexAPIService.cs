/*
 * Wraps a headend request factory so that callers get typed results: setup bundles, client config,
 * home and kids page bundles, detailed assets, user-catalog operations, live TV bundles and menu
 * items. Most methods follow the same path: they build an IDataRequest from Headend, may adjust it
 * with With... calls, send it with GetAsync at a chosen log level, and turn the response into a
 * model through an extension method. The cached setup bundle is the shared state.
 * FetchSetupBundleAsync fills it under SetupBundleLock, the reprocess methods clear or rebuild it,
 * and GetSetupBundleAsync, FetchClientConfig, FetchMenuItems and the kids methods read it. Several
 * methods give back an empty bundle, an empty string, null or false when a response is missing or
 * unsuccessful.
 */
using Zenvimex.API;
using Zenvimex.API.Authentication;
using Phoenix.Core;
using MvvmCross.Platform;
using Polly;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using PCLStorage;
using OBSAFEN;
using System.Diagnostics;
using Newtonsoft.Json;

namespace Zenvimex.Core
{
	/// <summary>
	/// Serves both service interfaces from one instance, so a single cached setup bundle and lock
	/// back both.
	/// </summary>
	public class ZenvimexAPIService : IZenvimexAPIService, IAPIService
	{
		/// <summary>
		/// Source of every request this service sends; the service never builds an HTTP request
		/// itself.
		/// </summary>
		private IZenvimexAPIFactory Headend { get; set; }
		/// <summary>
		/// Null until the first fetch and again after a reprocess clears it. A bundle with
		/// UsingFallback set is a built-in default that the next FetchSetupBundleAsync call
		/// replaces with a downloaded one.
		/// </summary>
		private ISetupBundle SetupBundle { get; set; }
		private IApplicationProperties ApplicationProperties { get; set; }
		/// <summary>
		/// Holds the result of the latest FetchHomeBundleAsync call and is overwritten on every
		/// call.
		/// </summary>
		private PageBundle HomeBundle { get; set; }
		/// <summary>
		/// Used only by RandomEnumValue in the code shown here.
		/// </summary>
		private Random RandomService { get; set; }
	    private long UniqueAssetId { get; set; }

		public ZenvimexAPIService(IZenvimexAPIFactory headend, IApplicationProperties appProperties)
		{
			Headend = headend;
			// The seed is the clock tick count cast to int, so two instances created within the
			// same tick produce the same sequence.
			RandomService = new Random((int)DateTime.Now.Ticks);
			// The lock is created in the constructor so that it exists before any fetch or
			// reprocess call can take it.
			SetupBundleLock = new AsyncLock();
			ApplicationProperties = appProperties;
		}

	    /// <summary>
	    /// Never touches the network. It returns the cached bundle or builds a fresh fallback, and
	    /// it does not store that fallback, so each call builds a new one until a fetch stores a
	    /// real bundle.
	    /// </summary>
	    public async Task<ISetupBundle> GetSetupBundleAsync()
	    {
            ISetupBundle bundle = SetupBundle;
            if (bundle == null)
            {
                bundle = new ZenvimexSetupBundle().WithFallback();
            }

            return await Task.FromResult(bundle);
        }

        private AsyncLock SetupBundleLock { get; set; }

        public async Task<ISetupBundle> FetchSetupBundleAsync()
        {
            // Serialises concurrent fetches. A caller that arrives while a fetch is running waits,
            // then finds the stored bundle and skips its own request unless that bundle is still
            // the fallback.
            using (var releaser = await SetupBundleLock.LockAsync())
            {
                // A real cached bundle is returned unchanged. It is replaced only after a
                // reprocess method sets SetupBundle to null.
                if (SetupBundle == null || SetupBundle.UsingFallback)
                {
                    // The configuration request is the default. The "v1_setup_bundle" behaviour
                    // flag swaps in the setup-bundle request, and the same flag sends
                    // ReprocessSetupBundleAsync down the zip path.
                    IDataRequest dataRequest = Headend.CreateConfigurationRequest();
                    if (Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("v1_setup_bundle"))
                    {
                        dataRequest = Headend.CreateSetupBundleRequest();
                    }
                    if (ApplicationProperties.SupportsOffline)
                    {
                        // Only applies when the application reports offline support; otherwise the
                        // request is sent unchanged.
                        dataRequest.ConfigureOfflineCache();
                    }
                    // The request is started here but awaited only after the old bundle is
                    // expired, so the expiry work overlaps the network call.
                    Task<HttpResponseMessage> responseTask = dataRequest.GetAsync(LogLevel.Debug);

                    // make sure expiry dates are flushed
                    if (SetupBundle != null)
                    {
                        SetupBundle.Expire();
                    }

                    var responsebundle = await responseTask.ToProcessedSetupBundle();
                    SetupBundle = responsebundle;
					// Processing can yield null, for example on a failed response. Storing a
					// fallback then means SetupBundle is never null once this method returns.
					if (SetupBundle == null )
					{
						SetupBundle = new ZenvimexSetupBundle().WithFallback();
					}
                }
            }

            return await Task.FromResult(SetupBundle) ;
        }

        /// <summary>
        /// This was added because there is an issue in the setup bundle cache where the bundle doesn't
        /// exist or is broken. When that happens, this method fetches the setup bundle, and re-creates
        /// the cached version.
        /// </summary>
        public async Task<ISetupBundle> ReprocessSetupBundleAsync()
        {
            // The same behaviour flag used in FetchSetupBundleAsync picks the reprocess path, so
            // the rebuild matches the kind of request that produced the cache.
            if (Mvx.Resolve<IPhxBehaviours>().BoolBehaviourForKey("v1_setup_bundle"))
            {
                return await ReprocessZipSetupBundleAsync();
            }

            return await ReprocessJSONSetupBundleAsync();
        }

        private async Task<ISetupBundle> ReprocessZipSetupBundleAsync()
        {
            // The cache special folder is where the zip path expects to find "setup.zip".
            var searchPath = Mvx.Resolve<ISpecialFoldersService>().GetOrCreateSpecialFolderPath(SpecialFolderType.Cache);
            var searchFolder = await FileSystem.Current.GetFolderFromPathAsync(searchPath);

            // A disk rebuild is only tried when a real bundle is cached. With no bundle or a
            // fallback, the method goes straight to clearing and refetching.
            if (SetupBundle != null && !SetupBundle.UsingFallback)
            {
                // When "setup.zip" is present, the bundle is rebuilt from that file under the lock
                // and returned without a network request.
                if (await searchFolder.CheckExistsAsync("setup.zip") == ExistenceCheckResult.FileExists)
                {
                    using (var releaser = await SetupBundleLock.LockAsync())
                    {
                        var setupFile = await searchFolder.GetFileAsync("setup.zip");
                        this.SetupBundle = new ZenvimexSetupBundle().Convert(setupFile, typeof(ZenvimexSetupBundle)) as ZenvimexSetupBundle;
                    }
                    return SetupBundle;
                }
            }

            // Clearing to null forces FetchSetupBundleAsync into its fetch branch. Otherwise it
            // would just return the bundle that is already cached.
            using (var releaser = await SetupBundleLock.LockAsync())
            {
                this.SetupBundle = null;
            }

            // FetchSetupBundleAsync takes SetupBundleLock itself, so it must be called while this
            // method does not hold the lock. AsyncLock is not shown to be reentrant, and taking the lock
            // first could deadlock.
            var responsebundle = await FetchSetupBundleAsync();

            using (var releaser = await SetupBundleLock.LockAsync())
            {
                this.SetupBundle = responsebundle;
            }

            return responsebundle;
        }

        /// <summary>
        /// The JSON path never reads from disk. It always clears the cached bundle and downloads a
        /// new one.
        /// </summary>
        private async Task<ISetupBundle> ReprocessJSONSetupBundleAsync()
        {
            using (var releaser = await SetupBundleLock.LockAsync())
            {
                this.SetupBundle = null;
            }

            return await FetchSetupBundleAsync();
        }

        public async Task<string> FetchCacheVersionAsync()
        {
            // This call sits outside the try, so an exception raised while sending the request
            // reaches the caller; only reading and parsing are guarded.
            HttpResponseMessage response = await Headend.CreateCacheVersionRequest().GetAsync(LogLevel.Warning);
            try
            {
                // Null, non-success, missing element and any exception while reading the XML all
                // give the empty string. On success the value of the first "version" element found
                // anywhere in the document is returned.
                if (response != null && response.IsSuccessStatusCode)
                {
                    XElement e = (await response.ReadToXDocumentAsync()).Descendants("version").FirstOrDefault();
                    if (e != null)
                    {
                        return await Task.FromResult(e.ValueOrDefault(""));
                    }
                }
            }
            catch (Exception)
            {
            }

            return await Task.FromResult("");
        }

        public async Task<ZenvimexClientConfig> FetchClientConfig()
        {
            ZenvimexClientConfig config = null;
            try
            {
                // The cast assumes every setup bundle, the fallback included, implements
                // IZenvimexSetupBundle. If it doesn't, the exception is swallowed below and null
                // is returned.
                IZenvimexSetupBundle setupBundle = (IZenvimexSetupBundle)await GetSetupBundleAsync();
                if (String.IsNullOrEmpty(setupBundle.ClientConfigApiEndpoint))
                {
                    return null;
                }
                // Any exception while requesting or converting is caught below, and the method
                // then returns null.
                config = await Headend.CreateClientConfigRequest(setupBundle).GetAsync(LogLevel.Warning).ToZenvimexClientConfig();
            }
            catch (Exception)
            {
            }
            return await Task.FromResult(config);
        }

        public async Task<PageBundle> FetchHomeBundleAsync(
            CancellationToken cancellationToken,
            Func<IDataRequest, IDataRequest> requestModifier = null)
        {
            var bundleRequest = Headend.CreateDataBundleRequest();
            // The modifier may return a new request object or change the given one. Whichever it
            // returns is what gets sent.
            if (requestModifier != null)
            {
                bundleRequest = requestModifier(bundleRequest);
            }
            HttpResponseMessage httpResponse = await bundleRequest.GetAsync(LogLevel.Warning);
            // Cancellation is checked only once, after the response arrives. A null response or a
            // cancelled token gives an empty bundle with IsUniqueShowFilterEnabled left at its
            // default.
            if (httpResponse != null && !cancellationToken.IsCancellationRequested)
            {
                ZenvimexAPIHomeBundleResponse response = await httpResponse.ToZenvimexAPIHomeBundleResponse(cancellationToken, false);
                // Only CarouselViewModel entries are kept, in their original order. Any other
                // content types in the response are dropped.
                List<CarouselViewModel> homeBundle = response.Content.Where(x => x is CarouselViewModel)
                                                                     .Select(x => (CarouselViewModel)x).ToList();
                HomeBundle = new PageBundle {IsUniqueShowFilterEnabled = true, Items = new ObservableCollection<CarouselViewModel>(homeBundle) };
            }
            else
            {
                HomeBundle = new PageBundle { Items = new ObservableCollection<CarouselViewModel>()};
            }

            return await Task.FromResult(HomeBundle);
        }

	    public async Task<AssetBase> FetchDetailedAssetAsync(AssetBase asset, object errorSender = null)
	    {
	        // The request task is not awaited here, so the null check tests the task itself. The
	        // response is awaited inside ToZenvimexAsset.
	        var response = Headend.CreateDetailedAssetRequest(asset).GetAsync(LogLevel.Info);
	        return response != null ? await response.ToZenvimexAsset(errorSender) : null;
	    }

	    public async Task<bool> SendFeedbackAsync(string email, string message, string loginToken)
		{
			HttpResponseMessage response = await Headend.CreateFeedbackRequest(email, message, loginToken).GetAsync(LogLevel.Warning);
			return await Task.FromResult(response != null && response.IsSuccessStatusCode);
		}

        public async Task<bool> SendPromptActionAsync(string prompt, string action)
        {
            HttpResponseMessage response = await Headend.CreatePromptActionRequest(prompt, action).GetAsync(LogLevel.Warning);
            return await Task.FromResult(response != null && response.IsSuccessStatusCode);
        }

		public async Task<AssetBase> FetchAsset(string assetId, ContentSource source, object errorSender = null)
		{
		    // The one asset id fills both Id and ProgramId, so the detailed request can use either
		    // field.
		    return await FetchDetailedAssetAsync(new AssetBase {Id = assetId, ProgramId = assetId, ContentProvider = source}, errorSender);
		}

	    public async Task<AssetBase> FetchAssetWithEventID(string assetId, string eventId, ContentSource source, bool assetIsLive = false, object errorSender = null)
	    {
            return await FetchDetailedAssetAsync(new AssetBase { Id = assetId, ProgramId = assetId, ContentProvider = source, EventId = eventId, isLiveEvent = assetIsLive }, errorSender);
	    }

        public async Task<AssetBase> FetchShowAsset(string showId, ContentSource source, object errorSender = null)
        {
            // Only ShowId is set. The detailed request therefore has no asset Id or ProgramId for
            // a show lookup.
            return await FetchDetailedAssetAsync(new AssetBase { ShowId = showId, ContentProvider = source }, errorSender);
        }

        public async Task<List<AssetBase>> FetchUserCatalogCarouselEmbeddedAssets(Uri source, int limit, string syncToken)
        {
            var request = Headend.CreateUserCatalogDataRequest().WithUri(source)
                .WithSyncToken(syncToken);
            // A limit of zero or less leaves the request without a limit.
            if (limit > 0)
            {
                request.WithLimit(limit);
            }

            return await request.GetAsync(LogLevel.Info).ToContentGroupAssetItems();
        }

	    public async Task<List<UserCatalogAsset>> FetchShowAssetsInUserCatalog(string showId, UserCatalog userCatalog)
		{
	        // The task chain is built first and awaited on return. The request is sent once
	        // GetAsync runs, and the list conversion waits for the response.
	        var result = Headend.CreateUserCatalogDataRequest()
	            .WithShowId(showId, userCatalog)
				.GetAsync(LogLevel.Info)
				.ToZenvimexUserCatalogAssetList();

	        return await result;
		}

        public async Task<List<UserCatalogAsset>> FetchUserCatalogAssetCollection(UserCatalog userCatalog, int limit)
        {
            var request = Headend.CreateUserCatalogDataRequest().WithUserCatalog(userCatalog);
            // As in the embedded-assets fetch, a non-positive limit sends the request with no
            // limit.
            if (limit > 0)
            {
                request.WithLimit(limit);
            }

            return await request.GetAsync(LogLevel.Info).ToZenvimexUserCatalogAssetList();
        }

	    public async Task<UserCatalogDataResponse> SaveAssetToUserCatalog(UserCatalogAsset asset)
		{
            // Save and delete share one request builder and differ only in the
            // UserCatalogMethodType passed.
            return await Headend.CreateUserCatalogDataRequest()
                .WithUserCatalogAsset(asset, UserCatalogMethodType.Save).GetAsync(LogLevel.Info).ToUserCatalogDataResponse();
		}

        public async Task<UserCatalogDataResponse> FetchUserCatalogSyncTokens()
        {
            return await Headend.CreateUserCatalogDataRequest().WithSyncTokensContent()
                .GetAsync(LogLevel.Info).ToUserCatalogDataResponse();
        }

        public async Task<TreeResponse> FetchUserCatalogCategoryTreeResponse(
            Uri customAction,
            string syncToken, 
            CancellationToken cancellationToken)
        {
            // The custom action URI replaces the request address, and the sync token goes with it.
            // The tree conversion gets the cancellation token.
            var response = await Headend.CreateUserCatalogDataRequest().WithUri(customAction)
                .WithSyncToken(syncToken)
                .GetAsync(LogLevel.Warning).ToZenvimexAPITreeResponse(cancellationToken);

            return response;
        }

        public async Task<XDocument> FetchUserCatalogCategoryXDocumentAsync(
            Uri customAction,
            string syncToken,
            CancellationToken cancellationToken)
        {
            return await Headend.CreateUserCatalogDataRequest().WithUri(customAction)
                .WithSyncToken(syncToken)
                .GetAsync(LogLevel.Warning).
                ReadToXDocumentAsync();
        }

        public async Task<UserCatalogDataResponse> RemoveAssetFromUserCatalog(UserCatalogAsset asset)
		{
            return await Headend.CreateUserCatalogDataRequest()
                .WithUserCatalogAsset(asset, UserCatalogMethodType.Delete)
                .GetAsync(LogLevel.Info).ToUserCatalogDataResponse();
		}

		public async Task<XDocument> FetchHomeBundleXDocumentAsync(CancellationToken token)
		{
			// Unlike FetchHomeBundleAsync, this returns the raw XML with no carousel filtering and
			// no empty-bundle handling.
			HttpResponseMessage response = await Headend.CreateDataBundleRequest().GetAsync(LogLevel.Warning);
			return await response.ReadToXDocumentAsync();
		}

		public async Task<XDocument> FetchKidsBundleXDocumentAsync(CancellationToken token)
		{
		    var authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();
            // Awaiting FetchSetupBundleAsync goes to the network only when nothing real is cached.
            // Only channels that are both kids and live are kept: with A (kids, live), B (kids,
            // not live) and C (not kids, live), the codes are ["A"].
            IEnumerable<string> validChannels = ((IZenvimexSetupBundle) await FetchSetupBundleAsync()).ChannelManager.Channels.Where(x => x.IsKids && x.IsLive).Select(x => x.Code);
            if (authSession.IsAuthenticated)
            {
                // Signed-in users are limited to their entitlements, so ["A","D"] intersected with
                // ["D","E"] gives ["D"]. Intersect also drops duplicate codes. Anonymous users get
                // every kids live channel.
                validChannels = validChannels.Intersect(authSession.Entitlements);
            }
            HttpResponseMessage response = await Headend.CreateKidsDataBundleRequest(validChannels).GetAsync(LogLevel.Warning);
			return await response.ReadToXDocumentAsync();
		}

	    public async Task<PageBundle> FetchKidsCollection(CancellationToken cancellationToken)
	    {
            var authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();
            IEnumerable<string> validChannels = ((IZenvimexSetupBundle)await FetchSetupBundleAsync()).ChannelManager.Channels.Where(x => x.IsKids && x.IsLive).Select(x => x.Code);
            if (authSession.IsAuthenticated)
            {
                validChannels = validChannels.Intersect(authSession.Entitlements);
            }

            // Cancellation is checked before the request and again after the response. A cancel at
            // either point falls through to the empty bundle at the end.
            if (!cancellationToken.IsCancellationRequested)
	        {
	            HttpResponseMessage response = await Headend.CreateKidsDataBundleRequest(validChannels).GetAsync(LogLevel.Warning);
                if (!cancellationToken.IsCancellationRequested)
	            {
	                var modelResponse = await response.ToZenvimexAPIHomeBundleResponse(cancellationToken, true);
	                var modelCarouselResponse = modelResponse.Content.Where(x => x is CarouselViewModel)
	                    .Select(x => (CarouselViewModel) x).ToList();

	                foreach (CarouselViewModel viewModel in modelCarouselResponse)
	                {
	                    // Each kept carousel is flagged as a kids carousel before it is handed
	                    // back.
	                    viewModel.IsKidsCarousel = true;
	                }
	                
	                return new PageBundle
	                {
	                    Items = new ObservableCollection<CarouselViewModel>(modelCarouselResponse)
	                };
	            }
	        }

            return new PageBundle
            {
                Items = new ObservableCollection<CarouselViewModel>()
            };
	    }

		public async Task<ZenvimexLiveTVBundle> FetchLiveTVBundle(string filter = null, string postcode = null, string regioncode = null)
		{
            // The three optional filters are passed straight to the request factory, and any of
            // them may be null.
            Task<HttpResponseMessage> response = Headend.CreateLiveBundleRequest(filter, postcode, regioncode).GetAsync(LogLevel.Warning);
			return await response.ToLiveTVBundle();
		}

		/// <summary>
		/// Draws a random member of TEnum and redraws by recursion until the acceptance test
		/// passes. With no restriction values, the first draw is returned.
		/// </summary>
		TEnum RandomEnumValue<TEnum>(params TEnum[] restrictToValues)
		{
		    var types = (TEnum[]) Enum.GetValues(typeof (TEnum));
		    // The upper bound of Next is exclusive, so every index from 0 to Length - 1 can be
		    // drawn.
		    var index = RandomService.Next(0, types.Length);
			if (restrictToValues.TakeWhile(x => Enum.Equals(types[index], x)).Count() > 0 || restrictToValues.Length == 0)
			{
                return types[index];
			}

		    return RandomEnumValue(restrictToValues);
		}

        private static string UUID;
		public async Task<ObservableCollection<MenuItem>> FetchMenuItems(MenuLocation menuLocation)
		{
            // A fetch happens only when nothing is cached. A cached fallback bundle is used as is,
            // and its menu items are filtered.
            if (SetupBundle == null)
            {
                await FetchSetupBundleAsync();
            }

            // A new collection is built on every call, holding only the items whose MenuLocation
            // matches the one requested.
            return new ObservableCollection<MenuItem>(SetupBundle.MenuItems.Where(x => x.MenuLocation == menuLocation));
		}

        int[] movies = new int[]
        {
            1126939, 1109021, 1087642, 1087647, 1098950, 1090382, 1104652, 1089619, 1090388, 1077128, 1075496,
            1096528, 1075486, 1078809, 1055022, 1051786, 1113726, 965094, 1089623, 1098961, 1101333, 1109028,
            1112311, 1098955, 1110635, 1114551, 1114553, 1101400, 1112327, 1092075, 1084445, 1096558, 1078811,
            107258, 1016827, 1096539, 1018422, 1077137, 1111714, 1075348, 1083395, 1077017, 1078114, 1080585,
            1104697, 1087651, 1061736, 1096540, 1075494, 1058250, 1061772, 1087646, 1049839, 1051843, 1126944,
            1051870, 1127522, 951122, 1049836, 1024213, 1072687, 1126938, 1126941, 1069085, 1061729, 1065623,
            1051844, 105904, 1075492, 1051564, 1126951, 1055017, 947853, 917732, 926123, 926876, 948848, 891934,
            957422, 911245, 911365, 917857, 919849, 926132, 926947, 965122, 911260, 948816, 927868, 917859,
            907586, 926114, 1059034, 947737, 917731, 926122, 911360, 911902, 927162, 968496
        };

        int[] tvshow = new int[]
        {
            915139, 897245, 1051854, 871005, 1092906, 864890, 1031669, 997033, 997036, 997022, 997028, 997032, 997035,
            997024, 997031, 1012163, 1077437, 1078410, 1090371, 1091398, 1077499, 1079720, 1077441, 1089629, 1079732,
            1091402, 1035758, 1072029, 1077502, 1091334, 1077445, 1089634, 1079459, 1092909, 1065656, 1090360, 1091384,
            1077457, 1089636, 1079673, 1065662, 1078409, 1090364, 1091395, 1070105, 1077498, 1079712, 1077438, 1089628,
            1078462, 1079725, 1091401, 1077500, 1091331, 1077442, 1089631, 1079737, 1065654, 1090359, 1091336, 1095848,
            1077446, 1089635, 1079476, 1065657, 1078405, 1090363, 1091392, 1034302, 1077487, 1089637, 1079692, 968073,
            959737, 928030, 932340, 895152, 941863, 1027831, 1031659, 928976, 953242, 920507, 1024188, 1031466, 913618,
            929412, 1031435, 1073634, 849092, 932612, 939695, 948116, 1031668, 871307, 938602, 1119204, 967120, 1069216,
            912280
        };
    }
}
