/*
 * Creates row holders for the catalog list. View type 0, the empty-catalog layout, gets a plain
 * empty holder. Every other type gets a CarouselViewHolder wired to the click and long-click
 * commands.
 */
using System.Windows.Input;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Platform.Droid;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Views;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    public class CatalogListViewHolderSelector : IPhxViewHolderSelector
    {
        public RecyclerView.ViewHolder CreateViewHolder(int viewType, View view, MvxAndroidBindingContext itemBindingContext, params ICommand[] commands)
        {
            if(viewType == 0)
            {
                return new PhxEmptyViewHolder(view, itemBindingContext);
            }
            else
            {
                // Expects at least two commands, click first and long click second.
                return new CarouselViewHolder (view, itemBindingContext) {
                    Click = commands [0], LongClick = commands [1]
                };
            }

        }
    }
}
