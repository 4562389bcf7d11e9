/*
 * Adapter that flattens a list of catalog rows into one scrolling list of row headers and row
 * items. The base adapter's source holds ItemIndex entries built by a subclass's IndexContentList,
 * which also maps each row title to the flat position of its header. GetItem turns an entry back
 * into the row or one of its items. Header positions get an IndexedItemHeaderMvxViewHolder wired
 * to the click commands. A row that raises an Items change causes the whole index to be rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Support.V7.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core.Carousels;
using Zenvimex.Core.Carousels;

using MvvmCross.Binding.Droid.Views;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// Points at a row for a header, or at Items[ChildIndex] of that row for a tile.
    /// </summary>
    public struct ItemIndex
    {
        public int ParentIndex { get; set; }
        public int ChildIndex { get; set; }
        public bool Header { get; set; }
    }

    public abstract class MvxIndexedItemListAdapter : MvxRecyclerAdapter
    {
        protected List<IPhxCatalogViewModel> _contentList;
        protected Dictionary<string, int> _indexList;

        protected abstract void IndexContentList(List<ItemIndex> indexSource);

        public MvxIndexedItemListAdapter()
            : base()
        {
        }

        public MvxIndexedItemListAdapter(IMvxAndroidBindingContext bindingContext)
            : base(bindingContext)
        {
        }

        /// <summary>
        /// Returns the flat position of the header for a row title, or -1 if no row has that title.
        /// Example: rows A with 2 items and B, indexed one entry per item, give A 0 and B 3.
        /// </summary>
        public int GetPositionForIndex(string index)
        {
            int pos;
            bool isSet = _indexList.TryGetValue(index, out pos);
            if (isSet)
                return pos;
            else
                return -1;
        }

        public override int GetItemViewType(int position)
        {
            // The base adapter's item is the ItemIndex entry, not the view model.
            if (((ItemIndex)base.GetItem(position)).Header)
                return (int)PhxListItemViewType.PhxListItemViewTypeHeader;
            else
                return (int)PhxListItemViewType.PhxListItemViewTypeTile;
        }

        public override object GetItem(int position)
        {
            ItemIndex itemIndex = (ItemIndex)base.GetItem(position);
            if (itemIndex.Header)
                return _contentList[itemIndex.ParentIndex];
            else
            {
                // Tile entries need their row to be a CatalogViewModel.
                CatalogViewModel col = _contentList[itemIndex.ParentIndex] as CatalogViewModel;
                return col.Items[itemIndex.ChildIndex];
            }
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            ((IMvxRecyclerViewHolder)holder).DataContext = GetItem(position);
        }

        protected override Android.Views.View InflateViewForHolder(Android.Views.ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            if (viewType == (int)PhxListItemViewType.PhxListItemViewTypeHeader)
                return bindingContext.BindingInflate(Resource.Layout.mvx_indexed_list_header, parent, false);
            else
                return bindingContext.BindingInflate(Resource.Layout.mvx_indexed_list_item, parent, false);
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            // if viewType is header
            if (viewType == (int)PhxListItemViewType.PhxListItemViewTypeHeader)
            {
                // Each header holder gets its own binding context over the shared inflater.
                var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
                return new IndexedItemHeaderMvxViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext)
                {
                    Click = ItemClick,
                    LongClick = ItemLongClick,
                };
            }

            return base.OnCreateViewHolder(parent, viewType);
        }

        protected override void SetItemsSource(System.Collections.IEnumerable value)
        {
            _indexList = new Dictionary<string, int>();

            var indexSource = new List<ItemIndex>();
            var source_enumerable = value as IEnumerable<IPhxCatalogViewModel>;
            // A null source, or a source of another type, leaves an empty list.
            if (value == null || source_enumerable == null)
            {
                base.SetItemsSource(indexSource);
            }
            else
            {
                _contentList = source_enumerable.ToList();
                if (_contentList == null)
                    base.SetItemsSource(indexSource);
                else
                {
                    // A row's items load after the rows: the index is built again when they come.
                    foreach (var row in _contentList.OfType<System.ComponentModel.INotifyPropertyChanged>())
                    {
                        // Removing the handler before adding it keeps one handler per row, since
                        // OnRowChanged sets the same rows again.
                        row.PropertyChanged -= OnRowChanged;
                        row.PropertyChanged += OnRowChanged;
                    }
                    IndexContentList(indexSource);
                    base.SetItemsSource(indexSource);
                }
            }
        }

        void OnRowChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only an Items change triggers a rebuild, and it rebuilds the whole index and source.
            if (e.PropertyName == nameof(CatalogViewModel.Items))
                SetItemsSource(_contentList);
        }
    }
}
