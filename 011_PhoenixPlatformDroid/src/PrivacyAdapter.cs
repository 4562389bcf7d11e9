/*
 * Recycler adapter for privacy items. It inflates rows from the privacy_item layout and applies
 * the toggle switch style to each row's EnabledSwitch before standard MvvmCross binding.
 */
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;
using Resource = Phoenix.Platform.Droid.Resource;

namespace Phoenix.Platform.Droid
{
    public class PrivacyAdapter : MvxRecyclerAdapter
    {
        public PrivacyAdapter(IMvxAndroidBindingContext context)
            : base(context)
        {
            ItemTemplateId = Resource.Layout.privacy_item;
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var itemView = (holder as Android.Support.V7.Widget.RecyclerView.ViewHolder).ItemView;

            // apply styles
            var switchView = itemView.FindViewById<Android.Widget.Switch>(Resource.Id.EnabledSwitch);
            // Styling runs on every bind, so recycled rows are styled again before base binding
            // applies the new item's data. If the row has no EnabledSwitch, FindViewById returns
            // null and this call fails.
            switchView.Style("style.toggleSwitch");
            
            base.OnBindViewHolder(holder, position);
        }
    }
}
