/*
 * Extends IContinueWatchingService with an async fetch of recently watched assets, given a linear
 * flag and a limit.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
	public interface ILocalContinueWatchingService : IContinueWatchingService
	{
		Task<ObservableCollection<AssetBase>> GetRecentlyWatchedItemsAsync(bool isLinear, int limit);
	}
}
