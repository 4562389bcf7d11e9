/*
 * Selectors for image list mode. Each item's view type is its RenderMode as an int. The image list
 * mode gets the poster layout and every other mode gets the tv layout. Each holder is a plain
 * MvxRecyclerViewHolder with no command wiring.
 */
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Android.Support.V7.Widget;
using System.Windows.Input;

using MvvmCross.Binding.Droid.Views;
using Android.Views;
using Zenvimex.Core.Carousels;
using Android.Widget;
using Zenvimex.Core;

namespace Zenvimex.Go.Core.Droid
{
    public class ImageListItemTemplateSelector : PhxTemplateSelector<IPhxCatalogItemViewModel>
    {
        /// <summary>
        /// All render modes other than the image list mode share the tv layout, so another mode
        /// needs its own branch here to get a different layout.
        /// </summary>
        public override int GetItemLayoutId(int fromViewType)
        {
            if (fromViewType == (int)PhxListItemViewType.PhxListItemViewTypeImageList)
                return Resource.Layout.mvx_image_list_item_poster;
            else
                return Resource.Layout.mvx_image_list_item_tv;
        }

        protected override int SelectItemViewType(IPhxCatalogItemViewModel forItemObject)
        {
            return (int)forItemObject.RenderMode;
        }
    }

    public class ImageListViewHolderSelector : IPhxViewHolderSelector
    {
        public Android.Support.V7.Widget.RecyclerView.ViewHolder CreateViewHolder(int viewType, View view, MvxAndroidBindingContext itemBindingContext, params ICommand[] commands)
        {
            return new MvxRecyclerViewHolder(view, itemBindingContext);
        }
    }
}
