/*
 * Extends the catalog item view model with a channel image and a content-blocked message, both
 * bindable properties that raise change notification through SetProperty.
 */
using Phoenix.Core;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class EpisodeCatalogItemViewModel : CatalogItemViewModel
    {
        private ImageInfo _channelImage;
        private IFormattedText _contentBlockedMessage;

        public ImageInfo ChannelImage
        {
            get => _channelImage;
            set => this.SetProperty(ref _channelImage, value);
        }

        public IFormattedText ContentBlockedMessage
        {
            get => _contentBlockedMessage;
            set => this.SetProperty(ref _contentBlockedMessage, value);
        }

        public EpisodeCatalogItemViewModel(AssetBase asset) : base(asset)
        {
        }
    }
}
