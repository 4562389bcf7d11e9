/*
 * Sectioned recycler adapter for search results. When the selected category is AllCategories, it
 * flattens grouped results into one list of title headers, each followed by its assets; otherwise
 * it shows the items as given. GetItemViewType reports assets as 0 and anything else, such as
 * those headers, as 1. Each bind first clears the row's lock icon, then for entitlement items asks
 * the authentication session asynchronously whether to show it.
 */
using Zenvimex.API.Authentication;
using Zenvimex.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform;
using Phoenix.Core;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenvimex.Go.Core.Droid;
using MvvmCross.Binding.Droid.Views;

namespace Zenvimex.Go.Core.Droid
{
	public class SearchResultMvxRecyclerAdapter : SectionedMvxRecyclerAdapter<SearchResultMvxRecyclerViewHolder>
    {
		private readonly IZenvimexAuthenticationSession _authSession;

		/// <summary>
		/// Read only when ItemsSource is assigned, so changing it afterwards does not rearrange the
		/// current list.
		/// </summary>
		public SearchResultCategory SelectedSearchResultCategory
		{
			get;
			set;
		}

		public SearchResultMvxRecyclerAdapter(int defaultTemplateId, int headerTemplateItemId, IMvxAndroidBindingContext bindingContext)
            : base(defaultTemplateId, headerTemplateItemId, bindingContext)
        {
			_authSession = Mvx.Resolve<IZenvimexAuthenticationSession>();
        }

		public override int GetItemViewType(int position)
		{
			// ElementAt walks the sequence up to position, so lookups cost more further down the
			// list.
			return (ItemsSource as IEnumerable<object>).ElementAt(position) is AssetBase ? 0 : 1;
		}

		public override async void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
		{
			base.OnBindViewHolder(holder, position);
			// Only entitlement items on this holder type get the lock; other rows have it
			// cleared.
			var searchHolder = holder as SearchResultMvxRecyclerViewHolder;
			// Clears lock state left over from the row this recycled holder showed before.
			if(searchHolder != null)
				searchHolder.ShowKeyIcon = false;
			if(searchHolder != null && GetItem(position) is EntitlementBase)
			{
				var showKeyIcon = await _authSession.ShowEntitlementLockAsync(GetItem(position) as EntitlementBase);
				// The await can outlast the binding. Applying the result only while the holder
				// still shows the same position keeps another row's lock state off a recycled
				// holder.
				if(searchHolder.AdapterPosition == position)
					searchHolder.ShowKeyIcon = showKeyIcon;
			}

		}

		protected override void SetItemsSource(IEnumerable value)
		{
			if(SelectedSearchResultCategory == SearchResultCategory.AllCategories)
			{
				// Groups assets into sections. For example, two sections of 3 and 2 assets become
				// 7 entries: header, 3 assets, header, 2 assets.
				var sectionedList = Mvx.Resolve<IMvxValueConverter<IEnumerable<AssetBase>, List<SearchSection>>>().Convert((IEnumerable<AssetBase>)value, typeof(List<SearchSection>), null, null);
				var arrangedList = new List<object>();
				foreach(SearchSection currentSection in sectionedList)
				{
					// A title-only SearchSection serves as the header row, which GetItemViewType
					// reports as type 1.
					arrangedList.Add(new SearchSection { Title = currentSection.Title });
					arrangedList.AddRange(currentSection.Items as List<AssetBase>);
				}
				base.SetItemsSource(arrangedList);
			}
			else
			{
				base.SetItemsSource(value);
			}
		}
	}
}
