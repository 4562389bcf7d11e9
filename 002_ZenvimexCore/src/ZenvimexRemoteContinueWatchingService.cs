/*
 * Keeps continue-watching progress in a remote user catalog and keeps that catalog's sync tokens
 * fresh. Reads and writes depend on a setup bundle fetched on demand. They also need a user
 * catalog, looked up from the context store under _syncTokensLock, whose token authorises the API
 * calls. FetchAndSetNextSyncTokenRefresh refreshes the sync tokens and then reschedules itself
 * through the time service. It runs on RefreshAsync, on alarms tagged WATCHLIST_TAG, and after
 * authentication changes or token renewals. Pausing the application removes the pending alarm and
 * blocks new ones until resume schedules the next check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Zenvimex.API.Authentication;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using Phoenix.Core.Carousels;
using Newtonsoft.Json;
using Zenvimex.API;

namespace Zenvimex.Core
{
	public class ZenvimexRemoteContinueWatchingService : BaseContinueWatchingService, IRemoteContinueWatchingService, IApplicationLifecycleCallbacks
	{
		/// <summary>
		/// Lower bound for the sync-token interval. The bundle's
		/// UserCatalogUpdateSyncTokenIntervalInMS is raised to at least 30,000 ms, then reduced by
		/// 1.
		/// </summary>
		const int MINIMUM_SYNC_TOKEN_UPDATE_MS = 30 * 1000;
		/// <summary>
		/// An auth or token-renewal event within 10,000 ms of the previous one only reschedules the
		/// check instead of fetching at once.
		/// </summary>
		const int MINIMUM_AUTH_REFRESH_THROTTLE_MS = 10 * 1000;
		/// <summary>
		/// Tag on every alarm this class sets, removes or checks. HandleSyncTokenUpdate ignores
		/// alarms carrying any other tag.
		/// </summary>
		const string WATCHLIST_TAG = "ContinueWatchList_Tag";

		readonly IUserCatalogContextStore _userCatalogContextStore;
		readonly MvxSubscriptionToken _mvxUserCatalogSyncTokens;
		readonly MvxSubscriptionToken _authChangedToken;
		readonly MvxSubscriptionToken _loginTokenChangedToken;
		/// <summary>
		/// Cached setup bundle. It is null until InitialiseIfRequired first runs, and is replaced
		/// once it reports Expired.
		/// </summary>
		IZenvimexSetupBundle setupBundle;
		readonly ITimeService _timeService;
		readonly IUserCatalogService _userCatalogService;
		readonly IApplicationProperties _applicationProperties;

		/// <summary>
		/// Time of the last sync-token fetch. DateTime.MinValue means none yet, so the next
		/// FetchAndSetNextSyncTokenRefresh fetches at once.
		/// </summary>
		DateTime _lastSyncTokensUpdate;
		/// <summary>
		/// Serialises sync-token scheduling, the backgrounded flag, and user catalog lookups
		/// against token invalidation in the context store.
		/// </summary>
		AsyncLock _syncTokensLock;
		/// <summary>
		/// Time of the last auth-based refresh request, compared in AuthBasedSyncTokenRefresh
		/// against the 10-second throttle.
		/// </summary>
		DateTime _lastAuthRenewUpdate;
		/// <summary>
		/// While this is true, ScheduleNextSyncTokenUpdate sets no alarm.
		/// </summary>
		bool _applicationBackgrounded;

		public ZenvimexRemoteContinueWatchingService (IZenvimexAuthenticationSession authSession, IMvxMessenger hub, IZenvimexAPIService api, 
										 IUserCatalogContextStore userCatalogContextStore, IApplicationProperties applicationProperties,
											ITimeService timeService, IUserCatalogService userCatalogService)
			: base (api, authSession, hub)
		{
			_userCatalogContextStore = userCatalogContextStore;
			_applicationProperties = applicationProperties;
			_timeService = timeService;
			_userCatalogService = userCatalogService;
			_lastSyncTokensUpdate = DateTime.MinValue;
			_lastAuthRenewUpdate = DateTime.MinValue;
			_syncTokensLock = new AsyncLock ();
			// The tokens are kept in fields because MvvmCross ends a subscription once its token
			// is garbage collected. The auth and login-token handlers run on thread pool threads.
			_mvxUserCatalogSyncTokens = MessageHub.Subscribe<AlarmMessage>(HandleSyncTokenUpdate);
			_authChangedToken = hub.SubscribeOnThreadPoolThread<AuthenticationChangeMessage>(HandleAuthChanged);
			_loginTokenChangedToken = hub.SubscribeOnThreadPoolThread<LoginTokenChangeMessage>(HandleLoginTokenChanged);
		}

		/// <summary>
		/// Returns null when the asset's content is not supported for its channel.
		/// UpdateCompletionAsync then skips saving.
		/// </summary>
		async Task<ContinueWatchingCompletionRecord> CreateCompletionRecord(AssetBase asset, double completion = 0, int duration = 0)
		{
			await InitialiseIfRequired();

			var channel = setupBundle.ChannelManager.GetChannelForAsset(asset);
			if (!IsContentSupported(asset, channel))
			{
				return null;
			}

			// Must use object style serialisation to preserve enum types
			var converter = new AssetBase();
			var rawAsset = (XElement)converter.Convert(asset, typeof(XElement), null, null);

			var record = new ContinueWatchingCompletionRecord
			{
				AssetId = asset.Id,
				ShowId = asset.ShowId,
				Completion = completion,
				RawAsset = rawAsset.ToString()
			};

			return record;
		}

		/// <summary>
		/// Non-live, non-linear assets map to the VOD site, while linear channels and live events
		/// map to the live site. The site Id picks which user catalog is read.
		/// </summary>
		string GetAppSiteId(AssetBase asset)
		{
			if (!asset.isLiveEvent && asset.ContentType != ContentItemType.LINEAR)
			{
				return _applicationProperties.VODSiteID;
			}
			else
			{
				return _applicationProperties.LiveSiteID;
			}
		}

		/// <summary>
		/// Callers run this before reading setupBundle, which supplies the sync interval, the
		/// catalog name and the completion threshold.
		/// </summary>
		async Task InitialiseIfRequired()
		{
			// Renew if the setup bundle is expired.
			if ((setupBundle == null) || (setupBundle.Expired))
			{
				setupBundle = (IZenvimexSetupBundle)await ZenvimexApi.FetchSetupBundleAsync();
			}
		}

		/// <summary>
		/// Runs the sync-token check directly. It fetches only if the throttle interval has passed
		/// since the last fetch.
		/// </summary>
		public override async Task RefreshAsync()
		{
			await FetchAndSetNextSyncTokenRefresh();
		}

		#region Authentication and subscription changes

		/// <summary>
		/// A true NewValue starts an auth-based refresh. Otherwise the pending sync alarm is
		/// removed.
		/// </summary>
		void HandleAuthChanged(AuthenticationChangeMessage authMessage)
		{
			if (authMessage.NewValue)
			{
				AuthBasedSyncTokenRefresh();
			}
			else
			{
				_timeService.RemoveAlarmsWithTag(WATCHLIST_TAG);
			}
		}

		void HandleLoginTokenChanged(LoginTokenChangeMessage tokenMessage)
		{
			// We only care about token renewals, not logins or timing out.
			if (!string.IsNullOrEmpty(tokenMessage.OldValue) && !string.IsNullOrEmpty(tokenMessage.NewValue) && (tokenMessage.OldValue != tokenMessage.NewValue))
			{
				// Example: null to "abc" is a login and "abc" to "" is a timeout, so both are
				// ignored, while "abc" to "def" triggers a refresh.
				AuthBasedSyncTokenRefresh();
			}
		}

		void AuthBasedSyncTokenRefresh()
		{
			TimeSpan timeSinceUpdateRequest = DateTime.UtcNow - _lastAuthRenewUpdate;
			// The timestamp is updated on every call, so a stream of events each within 10 s of
			// the last keeps deferring to the scheduled check.
			_lastAuthRenewUpdate = DateTime.UtcNow;

			// Force an immediate refresh if it has been long enough since the last one
			if (timeSinceUpdateRequest.TotalMilliseconds > MINIMUM_AUTH_REFRESH_THROTTLE_MS)
			{
				// Resetting to MinValue makes the elapsed time in FetchAndSetNextSyncTokenRefresh
				// exceed any threshold, which forces a fetch.
				_lastSyncTokensUpdate = DateTime.MinValue;
				InitialiseSyncTokens();
			}
			// Otherwise, just wait until the normal sync token check occurs
			else
			{
				// Pushes the alarm a full interval ahead, under the lock. With an interval setting
				// of 10,000 ms the delay is max(30,000, 10,000) - 1 = 29,999 ms.
				Task.Run(async () =>
					{
						using (await _syncTokensLock.LockAsync())
						{
							double throttleMS = Math.Max(MINIMUM_SYNC_TOKEN_UPDATE_MS, setupBundle.UserCatalogUpdateSyncTokenIntervalInMS) - 1;
							ScheduleNextSyncTokenUpdate(throttleMS);
						}
					}
				);
			}
		}

		#endregion

		#region Sync token management 

		/// <summary>
		/// Runs the check on the thread pool without awaiting it, so the caller returns at once.
		/// </summary>
		void InitialiseSyncTokens()
		{
			Task.Run(async () =>
				{
					await FetchAndSetNextSyncTokenRefresh();
				}
			);
		}

		/// <summary>
		/// Fetches tokens when at least the threshold has elapsed since the last fetch. Otherwise
		/// it makes sure an alarm is pending for the remaining time.
		/// </summary>
		async Task FetchAndSetNextSyncTokenRefresh()
		{
			await InitialiseIfRequired();

			using (await _syncTokensLock.LockAsync())
			{
				// Example: an interval of 60,000 ms gives a threshold of 59,999, and any interval
				// below 30,000 gives 29,999.
				double syncThrottleMS = Math.Max(MINIMUM_SYNC_TOKEN_UPDATE_MS, setupBundle.UserCatalogUpdateSyncTokenIntervalInMS) - 1;
				var currenttime = DateTime.UtcNow;
				var elapsedInMS = currenttime.Subtract(_lastSyncTokensUpdate).TotalMilliseconds;
				if (elapsedInMS >= syncThrottleMS)
				{
					// The timestamp is set before the fetch, so a failed fetch still counts and is
					// not retried until the next interval.
					_lastSyncTokensUpdate = DateTime.UtcNow;

					// Fetch the latest refresh tokens
					var catalogData = await _userCatalogService.FetchSyncTokens();
					if ((catalogData != null) && (catalogData.Success))
					{
						// Only a successful response replaces the tokens in the context store. In
						// every case the next fetch is then scheduled.
						await _userCatalogContextStore.InvalidateSyncTokens(catalogData.SyncTokens);
					}

					// Schedule the next refresh
					ScheduleNextSyncTokenUpdate(syncThrottleMS);
				}
				else
				{
					// Reschedules only when no alarm with the tag is pending, so an existing alarm
					// is left in place.
					if (!_timeService.IsAlarmScheduled(WATCHLIST_TAG))
					{
						// The delay is the remaining interval. A threshold of 29,999 with the last
						// fetch 10,000 ms ago gives 19,999 ms, and small or negative results are
						// raised to 3,000 ms.
						ScheduleNextSyncTokenUpdate (syncThrottleMS - DateTime.UtcNow.Subtract (_lastSyncTokensUpdate).TotalMilliseconds);
					}
				}
			}
		}

		/// <summary>
		/// Replaces any pending sync alarm with one set delayMS from now. It does nothing while
		/// backgrounded, and OnApplicationResumeAsync schedules instead.
		/// </summary>
		void ScheduleNextSyncTokenUpdate(double delayMS)
		{
			if (!_applicationBackgrounded)
			{
				// Timer resolution not guaranteed less than 3 seconds so apply arbitrary lower bound
				var alarmTimeMS = Math.Max(delayMS, 3*1000);

				_timeService.RemoveAlarmsWithTag(WATCHLIST_TAG);
				_timeService.SetAlarmAt(DateTime.UtcNow.AddMilliseconds(alarmTimeMS), tag: WATCHLIST_TAG);
			}
		}

		/// <summary>
		/// Alarms with other tags are ignored. A matching alarm runs the sync check on the thread
		/// pool.
		/// </summary>
		void HandleSyncTokenUpdate(AlarmMessage message)
		{
			if (message.Tag != WATCHLIST_TAG)
			{
				return;
			}

			Task.Run(async () =>
				{
					await FetchAndSetNextSyncTokenRefresh();
				}
			);
		}			

		#endregion

		/// <summary>
		/// Returns null when unauthenticated or when no user catalog exists for the catalog name
		/// and site parsed from source. Otherwise it returns the API result, which may itself be
		/// null.
		/// </summary>
		public async Task<List<AssetBase>> FetchUserCatalogCarouselEmbeddedAssets(Uri source, int limit)
		{
			await InitialiseIfRequired();

			if (!AuthSession.IsAuthenticated)
			{
				return null;
			}

			UserCatalog userCatalog = null;
			UserCatalogSourceParameter sourceParams = _userCatalogContextStore.ParseSourceUri(source);

			using (await _syncTokensLock.LockAsync())
			{
				// The catalog token read here authorises the API call below. Taking the lock keeps
				// the lookup from overlapping sync-token invalidation.
				userCatalog = await _userCatalogContextStore.TryGetUserCatalog(sourceParams.CatalogName, sourceParams.SiteId);
				if (userCatalog == null)
				{
					return null;
				}
			}

			var result = await ZenvimexApi.FetchUserCatalogCarouselEmbeddedAssets(source, limit, userCatalog.Token);
		
			// Return last watched channel
			if (result != null)
			{
				// The first linear channel or live event in the result becomes LastWatchedChannel.
				// If there is none, the previous value stays.
				var lastWatchedChannel = result.FirstOrDefault(arg => arg.ContentType == ContentItemType.LINEAR || arg.isLiveEvent);
				if (lastWatchedChannel != null)
				{
					LastWatchedChannel = lastWatchedChannel;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null when unauthenticated, for a null asset or a missing ShowId, or when no
		/// catalog is found. The returned object is the passed asset itself, changed in place, with
		/// episode completion copied from the continue-watching catalog.
		/// </summary>
		public async override Task<AssetBase> FetchShowAsset(AssetBase asset)
		{
			await InitialiseIfRequired();

			if (!AuthSession.IsAuthenticated || asset == null || string.IsNullOrEmpty(asset.ShowId))
			{
				return null;
			}

			UserCatalog userCatalog = null;

			using (await _syncTokensLock.LockAsync())
			{
				userCatalog = await _userCatalogContextStore.TryGetUserCatalog(setupBundle.ContinueWatchingCatalogName, GetAppSiteId (asset));
				if (userCatalog == null)
				{
					return null;
				}
			}

			// update the local asset (and its child assets) with the most up-to-date data available
			AssetBase showAsset = asset;
			// Movies and assets with the default content type keep their current children. All
			// other types get fresh show metadata.
			if (asset.ContentType != default(ContentItemType) && asset.ContentType != ContentItemType.MOVIE)
			{
				var showMetadataResponse = await ZenvimexApi.FetchShowAsset(asset.ShowId, ContentSource.SWITCH);
				if (showMetadataResponse != null)
				{
					// Drops earlier seasons: for SeasonNumber 3, children in seasons 1 and 2 are
					// removed and season 3 onward is kept, then flattened into ChildAssets.
					showMetadataResponse.ChildAssets.RemoveAll(a => a.SeasonNumber < showAsset.SeasonNumber);
					showAsset.ChildAssets = showMetadataResponse.FlattenToListOfAssets().ToList();
				}
			}

			// Completion is copied from catalog entries whose Id matches the asset or one of its
			// children. Assets without a match keep their values.
			var catalogData = await ZenvimexApi.FetchShowAssetsInUserCatalog(showAsset.ShowId,userCatalog);
			if (catalogData != null)
			{
				if (catalogData.Any())
				{	
					if (catalogData.Exists(x => x.Id == showAsset.Id))
					{
						showAsset.Completion = catalogData.First(x => x.Id == showAsset.Id).Completion;
					}
					if (showAsset.ChildAssets.Count > 0)
					{
						foreach (var childAsset in showAsset.ChildAssets)
						{
							var cdAsset = catalogData.FirstOrDefault(x => x.Id == childAsset.Id);
							if (cdAsset != null)
							{
								childAsset.Completion = cdAsset.Completion;
							}
						}
					}
				}
			}
			return showAsset;
		}

		/// <summary>
		/// Gets the next episode asset (if any) for the supplied episode. This method assumes that
		/// every episode in the list will have the same ShowId. If no next episode can be found,
		/// a null will be returned.
		/// </summary>
		/// <param name="previousAsset">Asset to find next episode for.</param>
		/// <returns>Next episode.</returns>
		public async override Task<AssetBase> GetNextEpisode(AssetBase previousAsset)
		{
			if (previousAsset == null)
			{
				return null;
			}

			// get the show
			var showAsset = await FetchShowAsset(previousAsset);
			AssetBase nextEpisode = null;
			if (showAsset != null)
			{
				// Looks up the episode after previousAsset.Id in the refreshed show.
				nextEpisode = GetNextEpisodeAsset(showAsset, previousAsset.Id);
			}

			// A result with an empty Id or a different ShowId is discarded, and null is returned.
			if (nextEpisode != null && !(String.IsNullOrEmpty(nextEpisode.Id)) && nextEpisode.ShowId == previousAsset.ShowId)
			{
				return nextEpisode;
			}

			return null;
		}

		/// <summary>
		/// Completion is written onto the asset before the save, so the asset keeps the new value
		/// even if the save fails.
		/// </summary>
		public async override Task<bool> SaveAsset(AssetBase asset, double completion)
		{
			await InitialiseIfRequired();

			if (!AuthSession.IsAuthenticated || asset == null)
			{
				return false;
			}

			asset.Completion = completion;

			// Saves into the catalog named by the setup bundle, and success comes from the service
			// result.
			var result = await _userCatalogService.SaveAssetToCatalog(asset, setupBundle.ContinueWatchingCatalogName);
			return result.Success;
		}

		/// <summary>
		/// Returns the most recent watched asset in the user catalog for a given asset (or episode for asset).
		/// </summary>
		/// <param name="asset">Show asset (or episode asset)</param>
		/// <returns>Most recently watched asset.</returns>
		public async override Task<AssetBase> GetRecentWatchedAssetForShowAssetAsync(AssetBase asset)
		{
			// Proceeds only for assets that have a ShowId and the default content type. Anything
			// else returns null.
			if (string.IsNullOrEmpty(asset.ShowId))
			{
				return null;
			}
			if (asset.ContentType != default(ContentItemType))
			{
				return null;
			}

			await InitialiseIfRequired ();

			UserCatalog userCatalog = null;

			using (await _syncTokensLock.LockAsync())
			{
				userCatalog = await _userCatalogContextStore.TryGetUserCatalog(setupBundle.ContinueWatchingCatalogName, GetAppSiteId (asset));
				if (userCatalog == null)
				{
					return null;
				}
			}

			UserCatalogAsset catalogEpisodeRecord = null;
			var catalogData = await ZenvimexApi.FetchShowAssetsInUserCatalog(asset.ShowId, userCatalog);
			if (catalogData != null)
			{
				if (catalogData.Any()) 
				{					
					// Uses the first catalog record flagged as the current episode.
					catalogEpisodeRecord = catalogData.FirstOrDefault(a => a.CurrentEpisode);
				}
			}

			AssetBase nextEpisode = null;

			var assetEpisodes = asset.FlattenToListOfAssets();

			if (catalogEpisodeRecord != null)
			{
				// Below the bundle's ConsiderAssetComplete threshold, the user resumes that same
				// episode. At or above it, the episode after it is chosen. A resumed Id missing
				// from the flattened asset gives null.
				if (catalogEpisodeRecord.Completion < setupBundle.ConsiderAssetComplete)
				{
					// Check if the user is resuming an asset
					nextEpisode = assetEpisodes.FirstOrDefault(x => x.Id == catalogEpisodeRecord.Id);
				}
				else
				{
					nextEpisode = GetNextEpisodeAsset(asset, catalogEpisodeRecord.Id);
				}
			}

			return nextEpisode;
		}

		public async override Task<List<AssetBase>> FetchCatalogData(PhxCatalogType catalogType, Uri source, int limit)
		{
			var channels = new List<AssetBase>();

			// Four catalog types load the embedded carousel assets and may return null. Any other
			// type returns the empty list.
			switch (catalogType)
			{
				case PhxCatalogType.LAST_WATCHED_UC:
				case PhxCatalogType.UNKNOWN:
				case PhxCatalogType.LIVETV:
				case PhxCatalogType.TYPE_USER_LIST:
					channels = await FetchUserCatalogCarouselEmbeddedAssets(source, limit);
					break;
			}

			return channels;
		}

		/// <summary>
		/// Returns the completion for the specified asset directly from the remote continue watching service.
		/// This will be a time consuming call.
		/// </summary>
		/// <param name="asset">Asset to find completion for.</param>
		/// <returns>Completion value.</returns>
		public override async Task<double> CompletionForAssetAsync(AssetBase asset)
		{
			// Zero is returned for a null or non-catalog asset, a missing catalog, or no matching
			// record, so it cannot be told apart from no progress.
			if ((asset == null) || (!asset.CatalogEnabled))
			{
				return 0;
			}

			await InitialiseIfRequired();

			UserCatalog userCatalog = null;

			using (await _syncTokensLock.LockAsync())
			{
				userCatalog = await _userCatalogContextStore.TryGetUserCatalog(setupBundle.ContinueWatchingCatalogName, GetAppSiteId (asset));
				if (userCatalog == null)
				{
					return 0;
				}
			}

			UserCatalogAsset catalogWatchedlistAsset = null;
			// Looks up the asset among its show's catalog entries by Id.
			var catalogData = await ZenvimexApi.FetchShowAssetsInUserCatalog(asset.ShowId, userCatalog);
			if (catalogData != null)
			{
				if (catalogData.Any())
				{
					catalogWatchedlistAsset = catalogData.FirstOrDefault(a => a.Id == asset.Id);
				}
			}

			double completion = 0;
			if (catalogWatchedlistAsset != null)
			{
				completion = catalogWatchedlistAsset.Completion;
			}

			return completion;
		}

		public override async Task<bool> UpdateCompletionAsync( AssetBase asset, double completion)
		{
			if (!AuthSession.IsAuthenticated || (asset == null) || (!asset.CatalogEnabled))
			{
				return false;
			}

			bool status = false;
			// CreateCompletionRecord also loads the setup bundle and returns null for unsupported
			// content. In that case nothing is saved and status stays false.
			ContinueWatchingCompletionRecord completionRecord = await CreateCompletionRecord(asset, completion, asset.Duration);
			if (completionRecord != null)
			{
				try
				{
					// An exception from the save leaves status false.
					status = await SaveAsset(asset, completion);
				}
				catch (Exception) { }
			}

			// Post a Continue Watching Completion message
			if (status)
			{
				// The completion message is posted only after a successful save.
				await SendContinueWatchingCompletionMessage(completionRecord);
			}
			// Linear channels and live events become LastWatchedChannel whatever the save result,
			// and LastUpdate uses local time.
			if (asset.ContentType == ContentItemType.LINEAR || asset.isLiveEvent)
			{
				asset.LastUpdate = DateTime.Now; //For the carousel sort/filter
				LastWatchedChannel = asset;
			}
			return status;
		}

		/// <summary>
		/// Returns showAsset unchanged if it is null, not catalog-enabled, or childless, or if no
		/// catalog is found. Otherwise it sets Completion on each flattened asset that has a
		/// catalog entry with a matching Id.
		/// </summary>
		public async override Task<AssetBase> UpdateProgressCompletionForShowAsset(AssetBase showAsset)
		{
			if ((showAsset == null) || (!showAsset.CatalogEnabled))
			{
				return showAsset;
			}

			if ((showAsset.ChildAssets==null) || (showAsset.ChildAssets.Count==0))
			{
				return showAsset;
			}

			await InitialiseIfRequired();

			UserCatalog userCatalog = null;

			using (await _syncTokensLock.LockAsync())
			{
				userCatalog = await _userCatalogContextStore.TryGetUserCatalog(setupBundle.ContinueWatchingCatalogName, GetAppSiteId (showAsset));
				if (userCatalog == null)
				{
					return showAsset;
				}
			}

			var catalogData = await ZenvimexApi.FetchShowAssetsInUserCatalog(showAsset.ShowId, userCatalog);
			if (catalogData != null)
			{
				if (catalogData.Any())
				{ 					
					var flattenedAssets = showAsset.FlattenToListOfAssets().ToList ();
					foreach (var item in flattenedAssets) {
						var cdasset = catalogData.FirstOrDefault (x => x.Id == item.Id);
						if (cdasset != null) {
							item.Completion = cdasset.Completion;
						}
					}
				}
			}

			return showAsset;
		}

		#region Application lifecycle callbacks

		/// <summary>
		/// Taking the lock lets a sync check in progress finish its scheduling before the flag is
		/// set and the alarm is removed.
		/// </summary>
		public async override Task OnApplicationPauseAsync()
		{
			using (await _syncTokensLock.LockAsync())
			{
				_applicationBackgrounded = true;
				_timeService.RemoveAlarmsWithTag(WATCHLIST_TAG);
			}
		}

		/// <summary>
		/// Clears the flag and schedules the next check 30,000 ms later rather than fetching at
		/// once.
		/// </summary>
		public async override Task OnApplicationResumeAsync()
		{
			using (await _syncTokensLock.LockAsync())
			{
				_applicationBackgrounded = false;
				ScheduleNextSyncTokenUpdate(MINIMUM_SYNC_TOKEN_UPDATE_MS);
			}
		}

		#endregion

		/// <summary>
		/// Does no work and reports false.
		/// </summary>
		public override Task<bool> CalculateAndStoreNextEpisode(AssetBase asset)
		{
			return Task.FromResult(false);
		}
	}
}
