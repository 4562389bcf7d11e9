/*
 * Turns a content group's assets into catalog item view models, one per asset, by asking the
 * recommendations service. The conversion work is synchronous; the async overrides only wrap the
 * results in completed tasks. The service is optional.
 */
using Phoenix.Core.Carousels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Zenvimex.Core.Carousels
{
    public class RecommendationsContentGroupCatalogItemConverter : PhxObjectListConverter<CanvasContentGroup, IPhxCatalogItemViewModel>
    {
        protected readonly IRecommendationsService _recommendationsService;

        public RecommendationsContentGroupCatalogItemConverter()
        {
            // TryResolve leaves the field null when no service is registered, and then every item
            // converts to null.
            MvvmCross.Platform.Mvx.TryResolve(out _recommendationsService);
        }

        public override Task<IEnumerable<IPhxCatalogItemViewModel>> ConvertAsync(CanvasContentGroup raw)
        {
            return Task.FromResult(Convert(raw));
        }

        public override Task<IPhxCatalogItemViewModel> ConvertItemAsync(CanvasContentGroup raw, int position)
        {
            return Task.FromResult(ConvertItem(raw, position));
        }

        public override IPhxCatalogItemViewModel ConvertItem(CanvasContentGroup raw, int position)
        {
            // position must be a valid index into AssetItems.
            var asset = raw.AssetItems[position];

            return CatalogItemForAsset(asset, raw);
        }

        public override IEnumerable<IPhxCatalogItemViewModel> Convert(CanvasContentGroup raw)
        {
            List<IPhxCatalogItemViewModel> result = new List<IPhxCatalogItemViewModel>();

            // A null or empty AssetItems list yields an empty list, not null.
            if (raw.AssetItems != null && raw.AssetItems.Count > 0)
            {
                result =
                    raw.AssetItems.Select(
                        arg =>
                            CatalogItemForAsset(arg, raw)).ToList();
            }

            return result;
        }

        private IPhxCatalogItemViewModel CatalogItemForAsset(AssetBase asset, CanvasContentGroup contentGroup)
        {
            if (_recommendationsService != null)
            {
                return _recommendationsService.GetCatalogItemViewModelForAsset(asset);
            }
            return null;
        }
    }
}
