namespace Zenvimex.Core
{
    /// <summary>
    /// Empty tile the page bundle places after a portrait tile so multi-row layouts line up.
    /// </summary>
    public partial class CarouselFillerTileViewModel : CarouselTileViewModelBase
    {
        public CarouselFillerTileViewModel()
        {
        }

        /// <summary>
        /// A filler shows no asset, so it has no progress.
        /// </summary>
        protected override void UpdateTileProgress()
        {
        }
    }
}
