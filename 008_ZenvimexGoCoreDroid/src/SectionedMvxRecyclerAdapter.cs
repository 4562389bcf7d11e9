/*
 * Recycler adapter for lists with section headers. View type 1 is a header, inflated from the
 * header template and held by the base adapter's holder. Any other type is an item row, inflated
 * through the default template and held by a new T whose click and long-click use the adapter's
 * commands. Binding is wrapped so that reusable holders are reset before each bind and notified
 * after it.
 */
using System;
using Android.Views;
using Android.Support.V7.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;

namespace Zenvimex.Go.Core.Droid
{
    public abstract class SectionedMvxRecyclerAdapter<T> : MvxRecyclerAdapter where T : MvxRecyclerViewHolder, IReuseableMvxRecyclerViewHolder, new()
    {
        private int _headerTemplateItemId;
        public SectionedMvxRecyclerAdapter(int defaultTemplateId, int headerTemplateItemId, IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
            ItemTemplateSelector = new MvxDefaultTemplateSelector(defaultTemplateId);
            _headerTemplateItemId = headerTemplateItemId;
        }

        protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            // Only view type 1 uses the header layout, so item templates must not produce type 1.
            if (viewType == 1)
                return bindingContext.BindingInflate(_headerTemplateItemId, parent, false);
            else
                return base.InflateViewForHolder(parent, viewType, bindingContext);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Headers go through the base, which inflates through the override above and so gets
            // the header layout.
            if (viewType == 1)
                return base.OnCreateViewHolder(parent, viewType);
            else
                return CreateItemViewHolder(parent, viewType);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The reset comes before the base binds the new row and AfterBind comes after it, so
            // state from a previous row is cleared first.
            if (holder is IReuseableMvxRecyclerViewHolder)
                (holder as IReuseableMvxRecyclerViewHolder).PrepareForReuse();

            base.OnBindViewHolder(holder, position);

            if (holder is IReuseableMvxRecyclerViewHolder)
                (holder as IReuseableMvxRecyclerViewHolder).AfterBind();
        }


        private RecyclerView.ViewHolder CreateItemViewHolder(ViewGroup parent, int viewType)
        {
            // Each item gets its own binding context on the parent's context and the shared
            // inflater.
            var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder, null);
            // T needs a constructor taking the view and the binding context. It is found at run
            // time, so a missing one fails only when the first item row is created.
            var holder = (T)Activator.CreateInstance(typeof(T), new object[] { InflateViewForHolder(parent, viewType, bindingContext), bindingContext });
            holder.Click = ItemClick;
            holder.LongClick = ItemLongClick;

            return holder;
        }
    }

}
