// Stand-in for MvvmCross 5 (MvvmCross.Droid.Support.V7.RecyclerView): MvxRecyclerAdapter, the adapter
// of a bound item list: each item's view is inflated with bindings from its template (chosen by the
// template selector) and takes the item as its data context; a collection that notifies its changes
// updates the list.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }

        /// <summary>The layout of the template selector's default template.</summary>
        int ItemTemplateId { get; set; }

        IMvxTemplateSelector ItemTemplateSelector { get; set; }

        ICommand ItemClick { get; set; }

        ICommand ItemLongClick { get; set; }
    }

    public class MvxRecyclerAdapter : Android.Support.V7.Widget.RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        private IEnumerable _itemsSource;
        private INotifyCollectionChanged _observedSource;
        private IMvxTemplateSelector _itemTemplateSelector = new MvxDefaultTemplateSelector();

        /// <summary>An adapter made while a layout inflates with bindings takes that inflation's context.</summary>
        public MvxRecyclerAdapter()
            : this(MvxAndroidBindingContextHelpers.Current())
        {
        }

        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext;
        }

        protected MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>The context whose layout inflater the items' contexts use.</summary>
        protected IMvxAndroidBindingContext BindingContext { get; }

        public ICommand ItemClick { get; set; }

        public ICommand ItemLongClick { get; set; }

        [MvxSetToNullAfterBinding]
        public virtual IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set { SetItemsSource(value); }
        }

        public virtual IMvxTemplateSelector ItemTemplateSelector
        {
            get { return _itemTemplateSelector; }
            set
            {
                if (!ReferenceEquals(_itemTemplateSelector, value))
                {
                    _itemTemplateSelector = value ?? new MvxDefaultTemplateSelector();
                    NotifyDataSetChanged();
                }
            }
        }

        public int ItemTemplateId
        {
            get { return ItemTemplateSelector.ItemTemplateId; }
            set
            {
                ItemTemplateSelector.ItemTemplateId = value;
                NotifyDataSetChanged();
            }
        }

        public override int ItemCount => _itemsSource == null ? 0 : _itemsSource.Cast<object>().Count();

        public virtual object GetItem(int position)
        {
            return _itemsSource is IList list ? list[position] : _itemsSource.Cast<object>().ElementAt(position);
        }

        public override int GetItemViewType(int position)
        {
            return ItemTemplateSelector.GetItemViewType(GetItem(position));
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext)
            {
                Click = ItemClick,
                LongClick = ItemLongClick,
            };
        }

        /// <summary>The view type's template, inflated with bindings in the item's context.</summary>
        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            return bindingContext.BindingInflate(ItemTemplateSelector.GetItemLayoutId(viewType), parent, false);
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            ((IMvxRecyclerViewHolder)holder).DataContext = GetItem(position);
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
            (holder as IMvxRecyclerViewHolder)?.OnAttachedToWindow();
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            (holder as IMvxRecyclerViewHolder)?.OnDetachedFromWindow();
            base.OnViewDetachedFromWindow(holder);
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            (holder as IMvxRecyclerViewHolder)?.OnViewRecycled();
            base.OnViewRecycled(holder);
        }

        /// <summary>Takes the new items (following their changes when they notify) and redraws the list.</summary>
        protected virtual void SetItemsSource(IEnumerable value)
        {
            if (ReferenceEquals(_itemsSource, value))
            {
                return;
            }

            if (_observedSource != null)
            {
                _observedSource.CollectionChanged -= OnItemsSourceCollectionChanged;
            }

            _itemsSource = value;
            _observedSource = value as INotifyCollectionChanged;
            if (_observedSource != null)
            {
                // This is a plain event subscription, so the collection keeps this adapter
                // reachable until ItemsSource changes. MvvmCross subscribes weakly, which leaves
                // the adapter free to be collected.
                _observedSource.CollectionChanged += OnItemsSourceCollectionChanged;
            }

            NotifyDataSetChanged();
        }

        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    NotifyItemRangeInserted(e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    NotifyItemRangeRemoved(e.OldStartingIndex, e.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Move:
                    NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    NotifyItemRangeChanged(e.NewStartingIndex, e.NewItems.Count);
                    break;
                default:
                    NotifyDataSetChanged();
                    break;
            }
        }
    }
}
