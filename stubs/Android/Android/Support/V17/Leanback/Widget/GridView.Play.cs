// Stand-in for Xamarin.Android's Leanback BaseGridView, the members the Play app's grids call: a
// selection with a task run on the selected item's holder, and the initial prefetch count (kept).
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Android.Support.V17.Leanback.Widget
{
    public abstract partial class BaseGridView
    {
        public int InitialPrefetchItemCount { get; set; }

        /// <summary>Selects the item, then runs the task (if any) on its holder (if it is shown).</summary>
        public void SetSelectedPosition(int position, ViewHolderTask task)
        {
            SetSelectedPosition(position);
            var holder = FindViewHolderForAdapterPosition(position);
            if (task != null && holder != null)
            {
                task.Run(holder);
            }
        }
    }

    public abstract partial class ViewHolderTask : Java.Lang.Object
    {
        public abstract void Run(RecyclerView.ViewHolder viewHolder);
    }
}
