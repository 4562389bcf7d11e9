/*
 * Sizes a data-bound catalog tile just before binding: when the data context is a catalog item
 * view model, the item view is resized for that item's render mode, and any other context leaves
 * the size untouched.
 */
namespace Zenvimex.Go.Core.Droid
{
    using Android.Support.V7.Widget;
    using Android.Views;
    using Phoenix.Core.Carousels;
    using Phoenix.Platform.Droid;
    using MvvmCross.Binding.Droid.BindingContext;

    public class BoundCarouselItemViewHolder : PhxCatalogItemViewHolder, IPhxViewHolder
	{
	    public BoundCarouselItemViewHolder(View itemView, IMvxAndroidBindingContext context)
	        : base(itemView, context ,0f)
	    {
	    }
        
        public virtual void BeforeBind(object dataContext)
	    {
	        IPhxCatalogItemViewModel viewModel = dataContext as IPhxCatalogItemViewModel;
	        if (viewModel != null)
	        {
                ViewHolderUtils.SizeViewForItem(base.ItemView, viewModel);
	        }
	    }
	}
}
