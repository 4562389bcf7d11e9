/*
 * Wraps the user catalog API for the signed-in user. Every public call returns an empty response,
 * an empty document or false when the session isn't authenticated. Catalog lookups in the context
 * store, and sync token invalidations after a save or remove, all run under one async lock, so
 * those made through this service don't overlap. The network calls run outside the lock, and each
 * is raced against a timeout from the setup bundle via AwaitAPIWithTimeout.
 */
using Zenvimex.API.Authentication;
using Phoenix.Core;
using Phoenix.Core.Authentication;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Zenvimex.API;

namespace Zenvimex.Core
{
	/// <summary>
	/// A service wrapping the user catalog web API
	/// </summary>
	public class ZenvimexUserCatalogService : IUserCatalogService, IApplicationLifecycleCallbacks
	{
		private readonly IZenvimexAuthenticationSession _authSession;
		private readonly IZenvimexAPIService _zenvimexApi;
		private readonly IUserCatalogContextStore _userCatalogContextStore;
		private readonly IApplicationProperties _applicationProperties;
		/// <summary>
		/// Guards the context store's catalog tokens and is held only around store reads and
		/// invalidations.
		/// </summary>
		private AsyncLock _syncTokensLock;

		public ZenvimexUserCatalogService(IZenvimexAuthenticationSession authSession, IZenvimexAPIService api, IUserCatalogContextStore userCatalogContextStore, IApplicationProperties applicationProperties)
		{
			_authSession = authSession;
			_zenvimexApi = api;
			_userCatalogContextStore = userCatalogContextStore;
			_applicationProperties = applicationProperties;
			_syncTokensLock = new AsyncLock();
		}

		public async Task<UserCatalogDataResponse> FetchSyncTokens()
		{
			if (!_authSession.IsAuthenticated)
			{
				return new UserCatalogDataResponse();
			}

			return await AwaitAPIWithTimeout(_zenvimexApi.FetchUserCatalogSyncTokens(), new UserCatalogDataResponse());
		}

		public async Task<XDocument> FetchUserCatalogXDocumentAsync(Uri customAction, CancellationToken cancellationToken)
		{
			XDocument treeResponse = new XDocument();
			if (!_authSession.IsAuthenticated)
			{
				return treeResponse;
			}

			var sourceParams = _userCatalogContextStore.ParseSourceUri(customAction);

			UserCatalog userCatalog = null;

			using (var @lock = await _syncTokensLock.LockAsync())
			{
				userCatalog = await _userCatalogContextStore.TryGetUserCatalog(sourceParams.CatalogName, sourceParams.SiteId);
				// No stored catalog for that name and site means there is no token to send, so the
				// empty document is returned without calling the API.
				if (userCatalog == null)
				{
					return treeResponse;
				}
			}

			// No default is passed, so on timeout this returns null rather than the empty document
			// created above.
			return await AwaitAPIWithTimeout(_zenvimexApi.FetchUserCatalogCategoryXDocumentAsync(customAction, userCatalog.Token, cancellationToken));
		}

		public async Task<bool> IsAssetInCatalog(AssetBase asset, string catalogName)
		{
			if (!_authSession.IsAuthenticated || asset == null)
			{
				return false;
			}

			// Live events and LINEAR content map to the live site id; everything else maps to the
			// VOD site id.
			bool isLinear = asset.isLiveEvent || asset.ContentType == ContentItemType.LINEAR;
			string siteId = isLinear ? _applicationProperties.LiveSiteID : _applicationProperties.VODSiteID;
			UserCatalog userCatalog = null;
			using (var @lock = await _syncTokensLock.LockAsync())
			{
				userCatalog = await _userCatalogContextStore.TryGetUserCatalog(catalogName, siteId);
				if (userCatalog == null)
				{
					return false;
				}
			}

			// The query passes the asset's ShowId, not its Id, and any non-empty result counts as
			// present.
			var assetInCatalog = await AwaitAPIWithTimeout(_zenvimexApi.FetchShowAssetsInUserCatalog(asset.ShowId, userCatalog));
			return assetInCatalog != null && assetInCatalog.Count > 0;
		}

		public async Task<UserCatalogDataResponse> SaveAssetToCatalog(AssetBase asset, string catalogName)
		{
			if (!_authSession.IsAuthenticated || asset == null)
			{
				return new UserCatalogDataResponse();
			}

			bool isLinear = asset.isLiveEvent || asset.ContentType == ContentItemType.LINEAR;
			UserCatalogAsset userCatalogAsset = new UserCatalogAsset
			{
				Id = asset.Id,
				ShowId = asset.ShowId,
				IsLinear = isLinear,
				Completion = asset.Completion,
				CatalogName = catalogName
			};

			var response = await AwaitAPIWithTimeout(_zenvimexApi.SaveAssetToUserCatalog(userCatalogAsset), new UserCatalogDataResponse());
			// Only a response carrying sync tokens triggers invalidation. A timed-out call returns
			// the empty default and leaves the stored tokens untouched.
			if (response != null && response.SyncTokens != null && response.SyncTokens.Count > 0)
			{
				using (var @lock = await _syncTokensLock.LockAsync())
				{
					//invalidate sync tokens
					await _userCatalogContextStore.InvalidateSyncTokens(response.SyncTokens);
				}
			}

			return response;
		}

		public async Task<UserCatalogDataResponse> RemoveAssetFromCatalog(AssetBase asset, string catalogName)
		{
			if (!_authSession.IsAuthenticated || asset == null)
			{
				return new UserCatalogDataResponse();
			}

			bool isLinear = asset.isLiveEvent || asset.ContentType == ContentItemType.LINEAR;
			// Removal sends only the show id, site type and catalog name, unlike a save, which
			// also sends Id and Completion.
			UserCatalogAsset userCatalogAsset = new UserCatalogAsset
			{
				ShowId = asset.ShowId,
				IsLinear = isLinear,
				CatalogName = catalogName
			};

			var response = await AwaitAPIWithTimeout(_zenvimexApi.RemoveAssetFromUserCatalog(userCatalogAsset), new UserCatalogDataResponse());
			if(response != null && response.SyncTokens != null && response.SyncTokens.Count > 0)
			{
				using (var @lock = await _syncTokensLock.LockAsync())
				{
					//invalidate sync tokens
					await _userCatalogContextStore.InvalidateSyncTokens(response.SyncTokens);
				}
			}

			return response;
		}

		protected async Task<T> AwaitAPIWithTimeout<T>(Task<T> apiTask, T defaultValue = default(T))
		{
			// The timeout is read from the setup bundle on every call. Zero or a negative value
			// waits for the API with no limit.
			int timeout = ((IZenvimexSetupBundle)await _zenvimexApi.FetchSetupBundleAsync()).UserCatalogAPIRequestTimeoutInMS;

			if(timeout > 0)
			{
				CancellationTokenSource timeoutCancellationTokenSource = new CancellationTokenSource();

				// Example: with 5000 ms and an API call taking 7 s, the delay wins and
				// defaultValue is returned while apiTask keeps running unobserved. If the API
				// answers first, the delay is cancelled.
				if (apiTask == await Task.WhenAny(apiTask, Task.Delay(timeout, timeoutCancellationTokenSource.Token)))
				{
					timeoutCancellationTokenSource.Cancel();
					return await apiTask;
				}
				else
				{
					return await Task.FromResult(defaultValue);
				}
			}
			else
			{
				return await apiTask;
			}
		}

		/// <summary>
		/// The lifecycle callbacks do nothing here; because they are virtual, subclasses may
		/// override them.
		/// </summary>
		public virtual async Task OnApplicationInitialiseAsync()
		{
		}

		public virtual async Task OnApplicationStartAsync()
		{
		}

		public virtual async Task OnApplicationResumeAsync()
		{
		}

		public virtual async Task OnApplicationPauseAsync()
		{
		}

		public virtual async Task OnApplicationStopAsync()
		{
		}
	}
}
