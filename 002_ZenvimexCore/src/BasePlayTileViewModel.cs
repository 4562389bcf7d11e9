using System.Threading.Tasks;

namespace Zenvimex.Core
{
    /// <summary>
    /// Carousel tile that can be played from the tile and, where the asset can be downloaded,
    /// offers a download button. Tiles holding content of their own (downloads) delete it in
    /// <see cref="ExecuteDeleteCommandAsync"/>.
    /// </summary>
    public partial class BasePlayTileViewModel : CarouselTileViewModel
    {
        private bool _showDownloadButton;

        public BasePlayTileViewModel()
        {
        }

        public bool ShowDownloadButton
        {
            get { return _showDownloadButton; }
            set { SetProperty(ref _showDownloadButton, value); }
        }

        /// <summary>
        /// Deletes what the tile holds on the device. A plain play tile holds nothing, so there is
        /// nothing to delete.
        /// </summary>
        protected virtual Task ExecuteDeleteCommandAsync()
        {
            return Task.CompletedTask;
        }
    }
}
