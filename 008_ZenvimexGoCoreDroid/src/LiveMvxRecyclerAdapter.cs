/*
 * Extends the MvvmCross recycler adapter with extra item commands for expand, play and IQ actions.
 * Each view holder gets its own binding context and all five commands when it is created. Holders
 * that support reuse are reset before every bind and notified after it.
 */
using System.Windows.Input;
using Android.Content.Res;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace Zenvimex.Go.Core.Droid
{
	public class LiveMvxRecyclerAdapter : MvxRecyclerAdapter
	{
        //Hook onto ItemTemplate along with View>ItemClick
        private ICommand _expandItemClick;
        /// <summary>
        /// Read only in OnCreateViewHolder, so setting it later leaves already created holders with
        /// the earlier command.
        /// </summary>
        public ICommand ExpandItemClick
        {
            get { return _expandItemClick; }
            set { _expandItemClick = value; }
        }

        private ICommand _playItemClick;
        public ICommand PlayItemClick
        {
            get { return _playItemClick; }
            set { _playItemClick = value; }
        }

        private ICommand _iqItemClick;
        public ICommand IQItemClick
        {
            get { return _iqItemClick; }
            set { _iqItemClick = value; }
        }

        public LiveMvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // PrepareForReuse runs before the base bind so that a recycled holder drops its
            // previous item's state before the new data context arrives.
            if (holder is IReuseableMvxRecyclerViewHolder) (holder as IReuseableMvxRecyclerViewHolder).PrepareForReuse();
            // Tell MvvmCross to (maybe) update the ViewModel
            base.OnBindViewHolder(holder, position);

            if (holder is IReuseableMvxRecyclerViewHolder) (holder as IReuseableMvxRecyclerViewHolder).AfterBind();
        }

        public override global::Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent,
            int viewType)
        {
            // A new binding context for each holder, built on the parent's context and the
            // adapter's inflater holder, starting with no data context.
            var safeContext = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder, null);
            return new LiveMvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, safeContext), safeContext)
            {
                Click = ItemClick,
                LongClick = ItemLongClick,
                ExpandItemClick = ExpandItemClick,
                PlayItemClick = PlayItemClick,
                IQItemClick = IQItemClick
            };
        }

    }
}
