/*
 * Sets up the vertical list of carousels. It reads the binding and scroll attributes, then wires a
 * catalog list adapter that uses CarouselTemplateSelector for row layouts and
 * CatalogListViewHolderSelector for row holders. It also installs its own recycled view pool.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.Views;
using Android.Views;
using Phoenix.Platform.Droid;
using Android.Graphics;
using Android.Widget;

namespace Zenvimex.Go.Core.Droid
{
    [Register("Zenvimex.Go.Core.Droid.CatalogListRecyclerView")]
	public class CatalogListRecyclerView : BaseCatalogRecyclerView
    {
        protected CatalogListRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CatalogListRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public CatalogListRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
	        bool itemBound = true;
			bool gestureEnabled = true;

	        var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.RecyclerView);
	        try
	        {
				itemBound = a.GetBoolean(Resource.Styleable.RecyclerView_MvxBinding, true);
				// ScrollEnabled defaults to true. It is applied as NestedScrollingEnabled and does
				// not block scrolling outright.
				gestureEnabled = a.GetBoolean(Resource.Styleable.RecyclerView_ScrollEnabled, true);
	        }
	        finally
	        {
		        a.Recycle();
	        }
	        
	        NestedScrollingEnabled  = gestureEnabled;

	        SetAdapter(new PhxCatalogListAdapter(new CarouselTemplateSelector(), new CatalogListViewHolderSelector()));

	        SetLayoutManager(new LinearLayoutManager(Context));

	        // RecyclerView appears to suffer a leak for each 0 and 1 object, surreptitiously creates superfluous views if >10 views call for he same item.
	        // 10 view cap unlikely to hit, so clear down type 0 and 1 views until issue found/resolved
	        RecyclerView.RecycledViewPool pool = new RecyclerView.RecycledViewPool();
	        // View types 0 and 1 are the empty and plain catalog layouts from
	        // CarouselTemplateSelector, and each is capped at 10 spare views. Types 2 and 3 keep
	        // the pool's default limit.
	        pool.SetMaxRecycledViews(0, 10);
	        pool.SetMaxRecycledViews(1, 10);
	        SetRecycledViewPool(pool);
        }
    }

}
