using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The holder of a row with nothing to show (an empty catalog): its view is gone, so the row
    /// takes no room and no focus.
    /// </summary>
    public class PhxEmptyViewHolder : MvxRecyclerViewHolder
    {
        public PhxEmptyViewHolder(View itemView, IMvxAndroidBindingContext context)
            : base(itemView, context)
        {
            itemView.Visibility = ViewStates.Gone;
        }
    }
}
