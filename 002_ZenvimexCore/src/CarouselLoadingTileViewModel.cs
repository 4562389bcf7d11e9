namespace Zenvimex.Core
{
    /// <summary>
    /// Placeholder tile shown while a carousel of the page bundle is still loading.
    /// </summary>
    public partial class CarouselLoadingTileViewModel : CarouselTileViewModelBase
    {
        public CarouselLoadingTileViewModel()
        {
        }

        /// <summary>
        /// A loading tile shows no asset, so it has no progress.
        /// </summary>
        protected override void UpdateTileProgress()
        {
        }
    }
}
