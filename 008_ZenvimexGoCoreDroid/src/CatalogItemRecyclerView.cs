/*
 * Builds a horizontal carousel list from layout attributes. It reads an optional item template id
 * plus binding and padding values, and turns the paddings into a spacing decoration. Bound lists
 * get a PhxCatalogItemAdapter with a view-holder selector, and unbound lists get a
 * CarouselItemAdapter. In both cases a given template id replaces the per-tile template selector.
 * A horizontal linear layout manager then prefetches a fixed number of items.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.Views;
using Phoenix.Platform.Droid;
using Android.Graphics;
using Zenvimex.Core;
using Android.Support.V4.View;

namespace Zenvimex.Go.Core.Droid
{
    [Register("Zenvimex.Go.Droid.CatalogItemRecyclerView")]
	public class CatalogItemRecyclerView : BaseCatalogRecyclerView
    {
	    #region Constants

	    /// <summary>
	    /// This is used as the layout manager's initial prefetch count when the list is nested
	    /// inside the vertical catalog list.
	    /// </summary>
	    public const int ESTIMATED_NUMBER_VISIBLE_ITEMS = 8;

	    #endregion
	    

	    #region Constructor
	    protected CatalogItemRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CatalogItemRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public CatalogItemRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
	        int itemTemplateId = 0;
			bool itemBound = true;
			bool shadows = false;
			int paddingLeft = 0;
			int paddingTop = 0;
			int paddingRight = 0;
			int paddingBottom = 0;
			int itemPaddingLeft = 0;
			int itemPaddingTop = 0;
			int itemPaddingRight = 0;
			int itemPaddingBottom = 0;
			
			itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);


			// Recycling in the finally block releases the typed array even if one of the reads
			// throws.
			var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.RecyclerView);
			try
			{
				itemBound = a.GetBoolean(Resource.Styleable.RecyclerView_MvxBinding, true);
				shadows = a.GetBoolean(Resource.Styleable.RecyclerView_Shadows, false);
				paddingLeft = a.GetDimensionPixelSize(Resource.Styleable.RecyclerView_CatalogPaddingLeft, 0);
				paddingTop = a.GetDimensionPixelSize(Resource.Styleable.RecyclerView_CatalogPaddingTop, 0);
				paddingRight = a.GetDimensionPixelSize(Resource.Styleable.RecyclerView_CatalogPaddingRight, 0);
				paddingBottom = a.GetDimensionPixelSize(Resource.Styleable.RecyclerView_CatalogPaddingBottom, 0);
				itemPaddingLeft = a.GetDimensionPixelSize(Resource.Styleable.RecyclerView_CatalogItemPaddingLeft, 0);
				itemPaddingTop = a.GetDimensionPixelSize(Resource.Styleable.RecyclerView_CatalogItemPaddingTop, 0);
				itemPaddingRight = a.GetDimensionPixelSize(Resource.Styleable.RecyclerView_CatalogItemPaddingRight, 0);
				itemPaddingBottom = a.GetDimensionPixelSize(Resource.Styleable.RecyclerView_CatalogItemPaddingBottom, 0);
			}
			finally
			{
				a.Recycle();
			}

			// Outer and item padding are added together for the left, top and bottom values, and
			// the two item side paddings are summed for the middle value. For example, paddingLeft
			// 16 with item left 4 and item right 4 passes 20 and 8.
			AddItemDecoration(new PhxHorizontalCarouselItemSpacer(paddingLeft + itemPaddingLeft, itemPaddingLeft + itemPaddingRight, paddingTop + itemPaddingTop, paddingBottom + itemPaddingBottom));
			
			PhxBaseCatalogAdapter adapter = null;

			// A template id of 0 means no template attribute was set, so the tile template
			// selector chooses a layout per item.
			if (itemBound)
			{
				if (itemTemplateId == 0)
					adapter = new PhxCatalogItemAdapter(new CarouselTileItemTemplateSelector(), new CatalogItemViewHolderSelector());
				else
					adapter = new PhxCatalogItemAdapter(new PhxSimpleTemplateSelector(itemTemplateId), new CatalogItemViewHolderSelector());
			}
			else
			{
				if (itemTemplateId == 0)
					adapter = new CarouselItemAdapter(new CarouselTileItemTemplateSelector());
				else
					adapter = new CarouselItemAdapter(new PhxSimpleTemplateSelector(itemTemplateId));
			}
	        
	        SetAdapter(adapter);
			 
	        // Items are laid out horizontally, not reversed, matching a left-to-right carousel.
	        var layoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false);
	        layoutManager.InitialPrefetchItemCount = ESTIMATED_NUMBER_VISIBLE_ITEMS;
	        SetLayoutManager(layoutManager);
        }
	    #endregion
        
    }
}
