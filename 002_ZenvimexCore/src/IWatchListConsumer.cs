/*
 * Session consumer that can also store the next episode for a given asset, returning a bool
 * result.
 */
using System.Threading.Tasks;
using Zenvimex.Core.ViewModels.Player.v2;

namespace Zenvimex.Core
{
    public interface IWatchListConsumer : IZenvimexAssetPlayerSessionConsumer
    {
        Task<bool> StoreNextEpisodeForAsset(AssetBase asset);
    }
}
