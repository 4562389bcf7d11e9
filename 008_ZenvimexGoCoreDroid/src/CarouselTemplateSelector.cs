/*
 * Maps each catalog view model to one of four view types, and each view type to a layout resource,
 * so the list adapter can pick a row layout. Null or empty catalogs get type 0. Grid, thumbnail
 * and line render hints get type 2, promo and TebletGridPoster hints get type 3, and any other
 * hint gets type 1.
 */
using Zenvimex.Core;
using Phoenix.Platform.Droid;
using Phoenix.Core.Carousels;

namespace Zenvimex.Go.Core.Droid
{
	public class CarouselTemplateSelector : PhxTemplateSelector<IPhxCatalogViewModel>
	{
		override public int GetItemLayoutId(int fromViewType)
		{
			if(fromViewType == 0)
				return Resource.Layout.catalog_empty;
			if(fromViewType == 2)
				return Resource.Layout.catalog_view_bound;
            if(fromViewType == 3)
                return Resource.Layout.catalog_view_bound_promo;
			return Resource.Layout.catalog_view;
		}

		override protected int SelectItemViewType(IPhxCatalogViewModel forItemObject)
		{
			// This is checked before the render hint, so an empty catalog always gets the empty
			// layout whatever its hint is.
			if (forItemObject == null || forItemObject.ItemCount == 0)
				return 0;
			
			int renderModeMapping = 1;
			switch (forItemObject.ItemRenderHint) 
			{
				case PhxCatalogItemRenderMode.GridPoster:
				case PhxCatalogItemRenderMode.GridThumbnail:
				case PhxCatalogItemRenderMode.LineThumbnail:
				case PhxCatalogItemRenderMode.TabletGridThumbnail:
					renderModeMapping = 2;
					break;
				case PhxCatalogItemRenderMode.TebletGridPoster:
				case PhxCatalogItemRenderMode.Promo:
					renderModeMapping = 3;
					break;
				case PhxCatalogItemRenderMode.ChannelTileHidden:
				default:
					renderModeMapping = 1;
					break;
			}
			return renderModeMapping;
		}
	}
}
