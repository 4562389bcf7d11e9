using Android.Support.V17.Leanback.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using RecyclerView = Android.Support.V7.Widget.RecyclerView;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The recycler adapter of the platform's catalog lists. The template selector gives each item's
    /// view type, layout and view id; the view holder selector (when there is one) makes each view
    /// type's holder and is handed the item click and long click commands, in that order. Before a
    /// holder takes its item, a holder that is an <see cref="IPhxViewHolder"/> is told of it. Items'
    /// views can be wrapped for a shadow, told of focus changes and scaled on focus.
    /// </summary>
    public class PhxBaseCatalogAdapter : MvxRecyclerAdapter
    {
        protected readonly IPhxTemplateSelector _templateSelector;
        protected readonly IPhxViewHolderSelector _viewHolderSelector;
        protected ShadowOverlayHelper _shadowOverlayHelper;
        protected float _focusScale;
        protected View.IOnFocusChangeListener _focusChangeListener;

        /// <param name="androidBindingContext">The context whose inflater the items use; without one,
        /// the binding inflation that makes the adapter (if any).</param>
        public PhxBaseCatalogAdapter(IPhxTemplateSelector templateSelector, IPhxViewHolderSelector viewHolderSelector, IMvxAndroidBindingContext androidBindingContext = null)
            : base(androidBindingContext ?? MvxAndroidBindingContextHelpers.Current())
        {
            _templateSelector = templateSelector;
            _viewHolderSelector = viewHolderSelector;
            ItemTemplateSelector = templateSelector;
        }

        /// <summary>
        /// A focused item's view grows by this factor (tiles made by the adapter).
        /// </summary>
        public void SetFocusScale(float focusScale)
        {
            _focusScale = focusScale;
        }

        /// <summary>
        /// The listener is told when an item's view gains or loses the focus.
        /// </summary>
        public void SetFocusChangeListener(View.IOnFocusChangeListener listener)
        {
            _focusChangeListener = listener;
        }

        /// <summary>
        /// Each item view made afterwards is wrapped in a shadow container, which takes the focus for
        /// it (the item shows the container's state).
        /// </summary>
        public void SetShadowHelper(ShadowOverlayHelper shadowOverlayHelper)
        {
            _shadowOverlayHelper = shadowOverlayHelper;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            var view = InflateViewForHolder(parent, viewType, itemBindingContext);
            if (_shadowOverlayHelper != null)
            {
                view.DuplicateParentStateEnabled = true;
                view.Focusable = false;
                var container = _shadowOverlayHelper.CreateShadowOverlayContainer(parent.Context);
                container.Wrap(view);
                container.Focusable = true;
                view = container;
            }

            var holder = _viewHolderSelector?.CreateViewHolder(viewType, view, itemBindingContext, ItemClick, ItemLongClick)
                ?? CreateDefaultViewHolder(view, itemBindingContext);
            OnViewHolderCreated(holder);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = GetItem(position);
            (holder as IPhxViewHolder)?.BeforeBind(item);
            var viewId = _templateSelector?.GetItemId(item) ?? View.NoId;
            if (viewId != View.NoId)
            {
                holder.ItemView.Id = viewId;
            }

            if (holder is IMvxRecyclerViewHolder)
            {
                base.OnBindViewHolder(holder, position);
            }
        }

        /// <summary>
        /// The holder of a view type that the view holder selector does not make (or of every view
        /// type without a selector).
        /// </summary>
        protected virtual RecyclerView.ViewHolder CreateDefaultViewHolder(View view, MvxAndroidBindingContext itemBindingContext)
        {
            return new MvxRecyclerViewHolder(view, itemBindingContext) { Click = ItemClick, LongClick = ItemLongClick };
        }

        /// <summary>
        /// Called for every holder made, by this adapter or a subclass: its view gets the focus
        /// change listener.
        /// </summary>
        protected virtual void OnViewHolderCreated(RecyclerView.ViewHolder holder)
        {
            if (_focusChangeListener != null)
            {
                holder.ItemView.OnFocusChangeListener = _focusChangeListener;
            }
        }
    }
}
