namespace Phoenix.Core
{
    /// <summary>
    /// Tells the toolbar that the asset it titles has changed from <see cref="OldAssetId"/> to
    /// <see cref="Asset"/>.
    /// </summary>
    public partial class PhxToolbarTitleStateUpdateEvent
    {
        public PhxToolbarTitleStateUpdateEvent(long oldAssetId, IPhxAsset asset)
        {
            OldAssetId = oldAssetId;
            Asset = asset;
        }

        public long OldAssetId { get; private set; }

        public IPhxAsset Asset { get; private set; }
    }
}
