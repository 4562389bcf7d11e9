/*
 * Recycler adapter for carousel tiles that works in two modes. Without a view holder selector it
 * inflates the template selector's layout itself, wraps it in a StaticCarouselItemViewHolder and
 * fills it by hand from the item at each position. With a selector, creation and binding both go
 * through the base adapter's data-binding path.
 */
namespace Zenvimex.Go.Core.Droid
{
    using Android.Support.V7.Widget;
    using Android.Views;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
    using Phoenix.Core.Carousels;
    using Phoenix.Platform.Droid;
    using MvvmCross.Binding.Droid.BindingContext;

    public class CarouselItemAdapter : PhxBaseCatalogAdapter
    {
        public CarouselItemAdapter(IPhxTemplateSelector templateSelector, IPhxViewHolderSelector viewHolderSelector, IMvxAndroidBindingContext androidBindingContext)
            : base(templateSelector, viewHolderSelector, androidBindingContext)
        {
        }
        
        public CarouselItemAdapter(IPhxTemplateSelector templateSelector, IMvxAndroidBindingContext androidBindingContext)
            : base(templateSelector, null, androidBindingContext)
        {
        }
        
        public CarouselItemAdapter(IPhxTemplateSelector templateSelector)
            : base(templateSelector, null)
        {
        }
        
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (_viewHolderSelector == null)
            {
                // The inflater comes from the parent's context cast to an Activity, so this path
                // expects the RecyclerView to sit in an Activity context; attachToRoot false lets
                // the parent supply layout params without adding the view.
                View itemView = (parent.Context as Android.App.Activity).LayoutInflater.Inflate(_templateSelector.GetItemLayoutId(viewType), parent, false);
                var holder = new StaticCarouselItemViewHolder(itemView);
                OnViewHolderCreated(holder);
                return holder;
            }

            return base.OnCreateViewHolder(parent, viewType);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Dispatch is by holder type rather than by selector, so static holders are filled
            // manually and every other holder falls back to base binding.
            StaticCarouselItemViewHolder tileViewHolder = holder as StaticCarouselItemViewHolder;
            if (tileViewHolder != null)
            {
                IPhxCatalogItemViewModel dataContext = GetItem(position) as IPhxCatalogItemViewModel;
                tileViewHolder.OnBind(dataContext);
            }
            else
            {
                base.OnBindViewHolder(holder, position);
            }
        }
    }
}
