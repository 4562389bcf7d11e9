/*
 * Maps catalog items to RecyclerView view types, and view types to layouts. Promo items get view
 * type 1000 and the promo layout, while every other type, including the banner and poster codes
 * and 0, uses the plain catalog layout.
 */
namespace Zenvimex.Go.Core.Droid
{
    using Phoenix.Core.Carousels;
    using Phoenix.Platform.Droid;

    public class CarouselTileItemTemplateSelector : PhxTemplateSelector<IPhxCatalogItemViewModel>
    {
        private const int VIEW_TYPE_TILE_SIZE_TYPE_OFFSET = 99;
        public const int VIEW_TYPE_PROMOTION = 1000;

        public override int GetItemLayoutId(int fromViewType)
        {
            if (fromViewType == VIEW_TYPE_PROMOTION)
            {
                return Resource.Layout.catalog_item_promo;
            }

            return Resource.Layout.catalog_item;
        }

        protected override int SelectItemViewType(IPhxCatalogItemViewModel forItemObject)
        {
            if (forItemObject != null)
            {
                if (forItemObject.RenderMode == PhxCatalogItemRenderMode.Banner || forItemObject.RenderMode == PhxCatalogItemRenderMode.Poster)
                {
                    // Banner and poster use their enum value plus 99 as separate view types, so an
                    // enum value of 2 gives 101, and they are recycled apart although they share
                    // one layout.
                    return (int) forItemObject.RenderMode + VIEW_TYPE_TILE_SIZE_TYPE_OFFSET;
                }

                if (forItemObject.RenderMode == PhxCatalogItemRenderMode.Promo)
                {
                    return VIEW_TYPE_PROMOTION;
                }
            }
            return 0;
        }
    }
}
