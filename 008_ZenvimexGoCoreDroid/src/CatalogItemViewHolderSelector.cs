/*
 * Picks the bound view holder for a view type: type 1000 from the tile template selector gets the
 * promo holder, every other type gets BoundCarouselItemViewHolder, and the commands argument goes
 * unused.
 */
namespace Zenvimex.Go.Core.Droid
{
    using Android.Support.V7.Widget;
    using Android.Views;
    using MvvmCross.Binding.Droid.BindingContext;
    using Phoenix.Platform.Droid;
    using System.Windows.Input;

    public class CatalogItemViewHolderSelector : IPhxViewHolderSelector
	{
		public RecyclerView.ViewHolder CreateViewHolder(int viewType, View view, MvxAndroidBindingContext itemBindingContext, params ICommand[] commands)
		{
		    if (viewType == CarouselTileItemTemplateSelector.VIEW_TYPE_PROMOTION)
		    {
		        return new BoundPromoCarouselItemViewHolder(view, itemBindingContext);
            }

            return new BoundCarouselItemViewHolder(view, itemBindingContext);
		}
	}
}
