/*
 * Gives a list of recommended assets for a limit, and maps an asset to a catalog item view model.
 */
using System.Collections.Generic;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core
{
    public interface IRecommendationsService
    {
    	List<AssetBase> GetRecommendationsAssets(int limit);
    	IPhxCatalogItemViewModel GetCatalogItemViewModelForAsset(AssetBase asset);
    }
}
