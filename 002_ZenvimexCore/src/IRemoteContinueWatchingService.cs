/*
 * Extends IContinueWatchingService with an async fetch of the assets embedded in a user catalog
 * carousel, for a source URI and limit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zenvimex.Core
{
	public interface IRemoteContinueWatchingService : IContinueWatchingService
	{
		Task<List<AssetBase>> FetchUserCatalogCarouselEmbeddedAssets(System.Uri source, int limit);
	}
}
