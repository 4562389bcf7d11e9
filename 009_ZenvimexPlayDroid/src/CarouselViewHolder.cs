/*
 * View holder for one carousel row. Its constructor finds the inner horizontal grid, limits it to
 * a single row, caps how many recycled views its pool keeps per view type, and adds horizontal
 * spacing between items, read from a dimension resource.
 */
using Android.Views;
using Android.Runtime;
using Phoenix.Platform.Droid;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;
using Android.Support.V7.Widget;

namespace Zenvimex.Play.Droid
{
	public class CarouselViewHolder : MvxRecyclerViewHolder
	{
		private HorizontalCarouselGridView _horizontalGridView;

		public CarouselViewHolder (View itemView, IMvxAndroidBindingContext context) : base (itemView, context)
		{
            _horizontalGridView = itemView.FindViewById<HorizontalCarouselGridView>(Resource.Id.gridView);
            _horizontalGridView.SetNumRows(1);


            // Per view type caps on the inner grid's recycled pool: types 4, 5 and 6 keep up to 10
            // views, types 0 to 3, 7 and 8 keep up to 8.
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(0, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(1, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(2, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(3, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(4, 10);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(5, 10);
        
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(6, 10);

            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(7, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(8, 8);

            var space = itemView.Context.Resources.GetDimensionPixelSize(Resource.Dimension.asset_horizontal_spacing);
            _horizontalGridView.AddItemDecoration(new PhxHorizontalCarouselItemSpacer(space, 0, 0, 0));
		}
	}
}
