/*
 * Contract that creates a RecyclerView view holder for a view type from the view and an item
 * binding context.
 */
using System.Windows.Input;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Phoenix.Platform.Droid
{
    public interface IPhxViewHolderSelector
    {
        /// <summary>
        /// Because commands is a params array, callers may pass any number of commands or none.
        /// </summary>
        RecyclerView.ViewHolder CreateViewHolder(int viewType, View view, MvxAndroidBindingContext itemBindingContext, params ICommand[] commands);
    }
}
