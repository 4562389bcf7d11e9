using Phoenix.Core.Carousels;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// The Play app's tile selector: a recommendation of the TV's recommendations service gets its
    /// own view type (which the rows' adapter gives a RecommendationItemViewHolder) and card; other
    /// tiles are chosen as the catalog's tiles are.
    /// </summary>
    public class CarouselTileItemTemplateSelector : Zenvimex.Go.Core.Droid.CarouselTileItemTemplateSelector
    {
        public override int GetItemLayoutId(int fromViewType)
        {
            if (fromViewType == (int)CarouselItemViewType.Recommendation)
            {
                return Resource.Layout.carousel_item_recommendation;
            }

            return base.GetItemLayoutId(fromViewType);
        }

        protected override int SelectItemViewType(IPhxCatalogItemViewModel forItemObject)
        {
            if (forItemObject is RecommendationCatalogItemViewModel)
            {
                return (int)CarouselItemViewType.Recommendation;
            }

            return base.SelectItemViewType(forItemObject);
        }
    }
}
