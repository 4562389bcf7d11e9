using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The adapter of a catalog row's tiles: a tile whose view type the view holder selector does
    /// not make gets a <see cref="PhxCatalogItemViewHolder"/>, bound to the tile, clicked with the
    /// item commands and grown by the focus scale.
    /// </summary>
    public class PhxCatalogItemAdapter : PhxBaseCatalogAdapter
    {
        public PhxCatalogItemAdapter(IPhxTemplateSelector templateSelector, IPhxViewHolderSelector viewHolderSelector = null, IMvxAndroidBindingContext androidBindingContext = null)
            : base(templateSelector, viewHolderSelector, androidBindingContext)
        {
        }

        protected override RecyclerView.ViewHolder CreateDefaultViewHolder(View view, MvxAndroidBindingContext itemBindingContext)
        {
            return new PhxCatalogItemViewHolder(view, itemBindingContext, _focusScale) { Click = ItemClick, LongClick = ItemLongClick };
        }
    }
}
