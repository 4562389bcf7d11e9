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
    public class WideIndexedItemListAdapter : MvxIndexedItemListAdapter
    {
        public WideIndexedItemListAdapter() : base()
        {
        }

        public WideIndexedItemListAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        /// <summary>
        /// Wide layout: each row's header is followed by its items starting at index 2, so the
        /// first two items never get their own entry.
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
                // Row titles are the keys for jumping to a section. A repeated title points to the
                // last such row, and a row that is not a CatalogViewModel throws here.
                _indexList[currentRow.Title] = indexSource.Count;

                // Add to flat list of catalogs and all collections
                indexSource.Add(new ItemIndex() { ParentIndex = i, ChildIndex=0, Header=true });
                // A row with two or fewer items adds only its header.
                for (int j = 2; j < currentRow.Items.Count; ++j)
                {
                    indexSource.Add(new ItemIndex() { ParentIndex = i, ChildIndex = j, Header = false });
                }
            }
        }
    }
}
