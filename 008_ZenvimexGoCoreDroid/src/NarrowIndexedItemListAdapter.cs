using System.Collections.Generic;
using Android.Views;
using Android.Support.V7.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core.Carousels;
using Zenvimex.Core.Carousels;

using MvvmCross.Binding.Droid.Views;

namespace Zenvimex.Go.Core.Droid
{
    public class NarrowIndexedItemListAdapter : MvxIndexedItemListAdapter
    {
        public NarrowIndexedItemListAdapter() : base()
        {
        }

        public NarrowIndexedItemListAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        /// <summary>
        /// Narrow layout: each row's header is followed by every one of its items.
        /// </summary>
        protected override void IndexContentList(List<ItemIndex> indexSource)
        {
            // Need to index list of lists:
            // List[i] contains all the items for the ith catalog/row/header
            // ie a flat list of catalogs and all their collections

            // For each header in the top level
            for (int i = 0; i < _contentList.Count; ++i)
            {
                // Store the current row in the index list
                CatalogViewModel currentRow = _contentList[i] as CatalogViewModel;
                // Row titles are the keys for jumping to a section; a repeated title points to the
                // last such row.
                _indexList[currentRow.Title] = indexSource.Count;

                // Add to flat list of catalogs and all collections
                indexSource.Add(new ItemIndex() { ParentIndex = i, ChildIndex = 0, Header = true });
                for (int j = 0; j < currentRow.Items.Count; ++j)
                {
                    indexSource.Add(new ItemIndex() { ParentIndex = i, ChildIndex = j, Header = false });
                }
            }
        }
    }
}
