using System;
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class EpisodeContentGroupCatalogItemConverter : CanvasContentGroupCatalogItemConverter
    {
        /// <summary>
        /// Episode number that SetSelected compares against; only the constructor sets it.
        /// </summary>
        private int _selectedEpisode;

        public EpisodeContentGroupCatalogItemConverter(IZenvimexSetupBundle setupBundle, int selectedEpisode)
            : base(setupBundle)
        {
            _selectedEpisode = selectedEpisode;
        }

        // build episode catalog item view model
        protected override IPhxCatalogItemViewModel CreateCatalogItemViewModel(AssetBase asset)
        {
            return new EpisodeCatalogItemViewModel(asset);
        }

        // set line 1 to season/episode and episode name
        protected override void SetLine1(CatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup, Channel channel)
        {
            // If the meta part is "S1 E2" and EpisodeTitle is null or empty, Title "Pilot" is used
            // instead, giving "S1 E2 Pilot".
            itemViewModel.Line1 = asset.SeasonEpisodeMeta() + " " + (String.IsNullOrEmpty(asset.EpisodeTitle) ? asset.Title : asset.EpisodeTitle);
        }

        // set channel and package additional values
        protected override void SetAdditional(IPhxCatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup, Channel channel)
        {
            // The base values are set first, and the episode values are added only when the item
            // is an EpisodeCatalogItemViewModel.
            base.SetAdditional(itemViewModel, asset, contentGroup, channel);
            var episodeItemViewModel = itemViewModel as EpisodeCatalogItemViewModel;
            if (episodeItemViewModel != null)
            {
                // A null channel leaves ChannelImage unchanged, but the blocked message is still
                // set.
                if (channel != null)
                {
                    episodeItemViewModel.ChannelImage = channel.LargeImage;
                }
                episodeItemViewModel.ContentBlockedMessage = _setupBundle.AppCopyManager.GetCopy(ZenvimexAppCopy.CONTENT_IS_PACKAGE_PROTECTED_MESSAGE);
            }
        }

        // set selected
        protected override void SetSelected(IPhxCatalogItemViewModel itemViewModel, AssetBase asset, CanvasContentGroup contentGroup)
        {
            var episodeItemViewModel = itemViewModel as EpisodeCatalogItemViewModel;
            if (episodeItemViewModel != null)
            {
                // Selected is assigned on every call, so an item whose number differs is
                // explicitly cleared.
                episodeItemViewModel.Selected = asset.EpisodeNumber == _selectedEpisode;
            }
        }
    }
}
