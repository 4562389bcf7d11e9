using System.Threading.Tasks;

namespace Zenvimex.Core
{
    public partial class BasePlayTileViewModel
    {
        protected virtual bool ShouldUpdateProgressForRecentWatchedTiles()
        {
            throw new System.NotImplementedException();
        }
        public virtual AssetBase Asset { get; set; }
        public virtual void UpdateTileFields(AssetBase asset, Channel channelForTile = null, bool isRecentlyWatchedOrChannelTile = false, bool isOtherEpisodesTile = false, bool isPresentingInKidsView = false, bool replace = true, IZenvimexSetupBundle setupBundle = null)
        {
            throw new System.NotImplementedException();
        }
        protected virtual Task ExecuteSelection(CarouselTileViewModel tile)
        {
            throw new System.NotImplementedException();
        }
        protected virtual Task ExecutePlayCommand(CarouselTileViewModel tile)
        {
            throw new System.NotImplementedException();
        }
        protected virtual Task ExecuteDeleteCommandAsync()
        {
            throw new System.NotImplementedException();
        }
        public virtual void Cleanup()
        {
            throw new System.NotImplementedException();
        }
        public virtual void CleanupAssetSubscriptions()
        {
            throw new System.NotImplementedException();
        }
        protected virtual void UpdateTileProgress()
        {
            throw new System.NotImplementedException();
        }
    }
}
