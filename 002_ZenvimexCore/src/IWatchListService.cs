/*
 * Asynchronous watch-list contract. It records a completion fraction per asset, lists recently
 * watched items, resolves show assets and next episodes, and checks for and clears expired
 * entries. It also receives application lifecycle callbacks.
 */
using System.Threading.Tasks;
using Phoenix.Core;
using System.Collections.ObjectModel;

namespace Zenvimex.Core
{
	public interface IWatchListService : IApplicationLifecycleCallbacks
	{
		Task<bool> UpdateCompletionAsync(AssetBase asset, double completion);
        Task<ObservableCollection<AssetBase>> GetRecentlyWatchedItemsAsync(bool isLinear, int limit);
		Task<double> CompletionForAssetAsync(AssetBase asset);
        Task<AssetBase> GetRecentWatchedAssetForShowAssetAsync(AssetBase asset);
		Task<bool> IsCleaningRequired();
		Task<bool> ClearExpiredAssetsAsync();
        Task<AssetBase> GetShowAsset(AssetBase asset);
        Task<AssetBase> GetNextEpisodeFromWatchListDB(AssetBase previousAsset);
        Task<bool> CalculateAndStoreNextEpisode(AssetBase currentAsset);
	}
}
