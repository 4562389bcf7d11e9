/*
 * Builds a content group whose assets come from the recommendations service. Fetch shallow-clones
 * the base group and replaces its items with recommendations requested using the group's Limit.
 */
using Phoenix.Core.Carousels;

namespace Zenvimex.Core.Carousels
{
    public class RecommendationsDataSource : ContentGroupDataSource
    {
        private readonly IRecommendationsService _recommendationsService;

        public RecommendationsDataSource(CanvasContentGroup defaultContentGroup) : base(defaultContentGroup)
        {
            MvvmCross.Platform.Mvx.TryResolve(out _recommendationsService);
        }

        public override CanvasContentGroup Fetch()
        {
            var canvasContentGroup = _baseData.ShallowClone();
            // Without a service, the clone keeps the base group's items.
            if (_recommendationsService != null)
            {
                canvasContentGroup.AssetItems = _recommendationsService.GetRecommendationsAssets(canvasContentGroup.Limit);
            }

            // Listeners see the group through OnFetch before it is returned.
            OnFetch(canvasContentGroup);

            return canvasContentGroup;
        }
    }
}
