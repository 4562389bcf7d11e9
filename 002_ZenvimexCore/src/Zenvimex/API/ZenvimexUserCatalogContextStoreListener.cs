/*
 * Translates a sync-token change into two messenger messages on a background task: a
 * catalog-change message listing the affected catalog types, then a SyncTokensChangeMessage
 * carrying both token lists. The setup bundle supplies the watchlist and continue-watching catalog
 * names; it is fetched on first use and then kept.
 */
using System.Collections.Generic;
using System.Linq;

using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

using Phoenix.Core;
using Phoenix.Core.Carousels;
using Zenvimex.Core;

namespace Zenvimex.API
{
	public class ZenvimexUserCatalogContextStoreListener : IUserCatalogContextStoreListener
	{
        private readonly IMvxMessenger _messenger;
        private readonly IApplicationProperties _applicationProperties;
        private IZenvimexSetupBundle _setupBundle;

		public ZenvimexUserCatalogContextStoreListener(IMvxMessenger messenger, IApplicationProperties applicationProperties)
		{
            _messenger = messenger;
            _applicationProperties = applicationProperties;
        }

		/// <summary>
		/// Raises the sync tokens change event.
		/// </summary>
		/// <param name="newTokens">New tokens.</param>
		/// <param name="changedTokens">Changed tokens.</param>
		public void OnSyncTokensChange(List<UserCatalog> newTokens, List<UserCatalog> changedTokens)
		{
            PhxTask.RunOnBackground(async () =>
            {
                if (_setupBundle == null)
                {
                    var setupBundle = await Mvx.Resolve<IZenvimexAPIService>().FetchSetupBundleAsync();
                    _setupBundle = (IZenvimexSetupBundle)setupBundle;
                }

                var changedCatalogTypes = new List<PhxCatalogType>();

                if (changedTokens.Any(t => t.Name == _setupBundle.WatchListCatalogName))
                    changedCatalogTypes.Add(PhxCatalogType.Watchlist);

                // Continue-watching tokens are split by site: the VOD site marks ContinueWatching
                // and the live site marks Watched, so one change can add both.
                if (changedTokens.Any(t => t.Name == _setupBundle.ContinueWatchingCatalogName && t.SiteId == _applicationProperties.VODSiteID))
                    changedCatalogTypes.Add(PhxCatalogType.ContinueWatching);

                if (changedTokens.Any(t => t.Name == _setupBundle.ContinueWatchingCatalogName && t.SiteId == _applicationProperties.LiveSiteID))
                    changedCatalogTypes.Add(PhxCatalogType.Watched);

                // Published even when no type matched, in which case the array is empty; the
                // catalog message always goes out before the token message.
                _messenger.Publish(new PhxCatalogChangeMessage(this, PhxCatalogChangeReason.ExternalSync, changedCatalogTypes.ToArray()));
                _messenger.Publish(new SyncTokensChangeMessage(this, newTokens, changedTokens));
			});
		}
	}
}
