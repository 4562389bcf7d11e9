/*
 * Prepares each carousel row's view holder by finding its horizontal grid view, forcing it to one
 * row, enlarging the grid's recycled-view pool per view type, and adding an item decoration that
 * pads only the row's two ends.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using DallinEvans.MvvmCross.Droid.MvxRecyclerView;

using Zenvimex.Core;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    public class CarouselViewHolder : MvxRecyclerViewHolder
    {
        HorizontalCarouselGridView _horizontalGridView;

        public CarouselViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            _horizontalGridView = itemView.FindViewById<HorizontalCarouselGridView>(Resource.Id.horizontal_grid_view);

            _horizontalGridView.SetNumRows(1);

            // SetMaxRecycledViews takes a view type and then a cap, so view types 0 to 8 and 12
            // each get a pool limit of 8 or 10 scrolled-off views kept for reuse.
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(0, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(1, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(2, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(3, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(4, 10);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(5, 10);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(6, 10);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(7, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(8, 8);
            _horizontalGridView.GetRecycledViewPool().SetMaxRecycledViews(12, 8);

            int carouselPadding = itemView.Context.Resources.GetDimensionPixelSize(Resource.Dimension.grid_item_spacing);
            // Edge space is the grid_item_spacing dimension and middle, top and bottom are 0, so
            // only the first item's left side and the last item's right side get padding.
            _horizontalGridView.AddItemDecoration(new HorizontalCarouselItemSpacer(carouselPadding, 0, 0, 0));
        }

        public void OnAttached()
        {

        }

        public void OnDetached()
        {

        }
    }
}
