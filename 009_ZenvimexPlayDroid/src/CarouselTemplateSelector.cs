using Phoenix.Core.Carousels;
using Zenvimex.Core.Carousels;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// The Play app's row selector: a recommendations row that has cards gets its own row, whose
    /// carousel holds the cards itself; other rows are chosen as the catalog's rows are.
    /// </summary>
    public class CarouselTemplateSelector : Zenvimex.Go.Core.Droid.CarouselTemplateSelector
    {
        const int RecommendationsViewType = 4;

        public override int GetItemLayoutId(int fromViewType)
        {
            if (fromViewType == RecommendationsViewType)
            {
                return Resource.Layout.catalog_view_recommendations;
            }

            return base.GetItemLayoutId(fromViewType);
        }

        protected override int SelectItemViewType(IPhxCatalogViewModel forItemObject)
        {
            var viewType = base.SelectItemViewType(forItemObject);
            if (viewType != 0 && (forItemObject as CatalogViewModel)?.RenderMode == PhxCatalogRenderMode.RECOMMENDATIONS_CAROUSEL)
            {
                return RecommendationsViewType;
            }

            return viewType;
        }
    }
}
