/*
 * Holds one carousel row of the catalog list and sizes it before each bind. An empty catalog
 * collapses the row to zero height. A non-empty one gets a bottom margin, and the inner horizontal
 * list gets a height worked out from one representative tile. That height is a fixed dimension for
 * RecentlyWatchedOnTv catalogs; otherwise it comes from EstimatedHeightForCatalog, which asks
 * ViewHolderUtils for the tile's dimension resource or its absolute height. The holder also passes
 * display invalidation on to the inner list and reports where that list sits inside its parent.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Platform.Droid;
using Phoenix.Core.Carousels;
using Phoenix.Core;
using Zenvimex.Core.Carousels;
using System.Linq;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Content;

namespace Zenvimex.Go.Core.Droid
{
	public class CarouselViewHolder : MvxRecyclerViewHolder, IPhxViewHolder, ICellDisplayer
	{	
		/// <summary>
		/// This is the inner horizontal list, found by id in the row layout. Every sizing and
		/// display call goes through it, so the code assumes the layout contains
		/// Resource.Id.carousel.
		/// </summary>
		private CatalogItemRecyclerView _carousel;
		public CarouselViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
			_carousel = itemView.FindViewById<CatalogItemRecyclerView>(Resource.Id.carousel);
        }
        
        /// <summary>
        /// This is the entry point for an untyped data context. Anything other than a
        /// CatalogViewModel leaves the row's layout untouched.
        /// </summary>
        public void BeforeBind(object dataContext)
        {
            if (dataContext is CatalogViewModel vmParam)
                BeforeBind(vmParam);
        }

        void BeforeBind (CatalogViewModel catalogViewModel)
        {
			if(catalogViewModel.ItemCount == 0)
			{
				// Zero height and no margin hide an empty catalog row while it stays in the list.
				RelativeLayout.LayoutParams viewParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0);
				viewParams.BottomMargin = 0;
				this.ItemView.LayoutParameters = viewParams;
			}
			else
			{
				RelativeLayout.LayoutParams viewParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				viewParams.BottomMargin = (int)this._carousel.Resources.GetDimension(Resource.Dimension.carousel_margin_bottom);
				this.ItemView.LayoutParameters = viewParams;

				int absoluteHeight = AbsoluteHeightForCatalog(catalogViewModel);

				// The height is written only when it differs, so a recycled holder rebound to a
				// catalog of the same height keeps its layout params as they are.
				if(_carousel.LayoutParameters.Height != absoluteHeight)
					_carousel.LayoutParameters.Height = absoluteHeight;
				
				// A recycled holder keeps its old scroll offset, so each non-empty catalog is
				// reset to its first item.
				_carousel.ScrollToPosition(0);
			}
        }

        int AbsoluteHeightForCatalog (CatalogViewModel catalogViewModel )
		{
			int estimatedHeight = 0;
			if (catalogViewModel == null)
				return estimatedHeight;

			switch (catalogViewModel.CatalogType) 
			{
				case PhxCatalogType.RecentlyWatchedOnTv:
					estimatedHeight = System.Convert.ToInt32(this._carousel.Context.Resources.GetDimension(Resource.Dimension.carousel_recently_watched_tv_height));
					break;
				default:
					estimatedHeight = EstimatedHeightForCatalog(catalogViewModel);
					break;
			}

			return estimatedHeight;
        }

        public static int EstimatedHeightForCatalog (CatalogViewModel catalogViewModel)
		{
			int estimatedHeight = 0;

			if (catalogViewModel.ItemCount == 0)
				return estimatedHeight;

			// With the introduction of the Atom carousel we use the ChannelTile size instead of the AtomTile size for calculations to cap the heights
			// This Channel Tile may be hidden, and because it is often 0 it is ignored in the fallback rule.
			var aNonEmptyChannelTile = catalogViewModel.Items.FirstOrDefault(x => x.RenderMode == PhxCatalogItemRenderMode.ChannelTile);
			// Fallback order: the first ChannelTile, then the first ChannelTileHidden, then simply
			// the first item. The ItemCount check above guards the Items[0] index.
			if (aNonEmptyChannelTile == null)
			{
				aNonEmptyChannelTile = catalogViewModel.Items.FirstOrDefault(x => x.RenderMode == PhxCatalogItemRenderMode.ChannelTileHidden);
				if (aNonEmptyChannelTile == null)
				{
					aNonEmptyChannelTile = catalogViewModel.Items[0];
				}
			}

			// First attempt to establish the absolute tile height using the TemplateSelector, which
			// is hidden behind a static method because Xamarin do not allow an instance method (needed as
			// we require TemplatesSelectors as per request with 2x selectors.
			var tileHeightFromTemplateSelector = ViewHolderUtils.DimenIdHeightForTile(aNonEmptyChannelTile);

			// A positive resource id means a dimension is declared for the tile, and it is
			// converted to whole pixels. Otherwise the utility's absolute tile height is used.
			if (tileHeightFromTemplateSelector > 0)
				estimatedHeight = System.Convert.ToInt32(Android.App.Application.Context.Resources.GetDimension(tileHeightFromTemplateSelector));
			else 
				estimatedHeight = ViewHolderUtils.AbsoluteHeightForTile(aNonEmptyChannelTile);

			return estimatedHeight;
		}
        #region ICellDisplayer implementation

        public void InvalidateVisibleDisplay()
        {
            ((ICellDisplayer)this._carousel)?.InvalidateVisibleDisplay();
        }

		/// <summary>
		/// Returns only the inner list's top-left corner in its parent's coordinates, with right
		/// and bottom set to 0. If the list has no ViewGroup parent, the result is an empty rect.
		/// </summary>
		public Rect InsetsForDisplay ()
		{
			Rect rect = new Rect();
			_carousel.GetDrawingRect(rect);
			var parent = _carousel.Parent as ViewGroup;
			if (parent != null)
			{
                parent.OffsetDescendantRectToMyCoords(this._carousel, rect);
                return new Rect(rect.Left, rect.Top, 0, 0);
			}
		    
		    return new Rect();

		}

        #endregion
    }
}
