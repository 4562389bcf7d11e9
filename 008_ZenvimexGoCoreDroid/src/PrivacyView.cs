/*
 * Shows the privacy settings screen by inflating a bound layout and adding a separator decoration
 * to its recycler list of privacy items.
 */
using Android.OS;
using Phoenix.Core;
using MvvmCross.Droid.Views;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Phoenix.Platform.Droid;
using DecoratorNoLastSeparator = Phoenix.Platform.Droid.DecoratorNoLastSeparator;

namespace Zenvimex.Go.Core.Droid
{
	public class PrivacyView : BaseSettingsFragment<PrivacyViewModel>
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			var view = this.BindingInflate(Resource.Layout.privacy_view, null);

			var viewlist = view.FindViewById<MvxRecyclerView>(Resource.Id.PrivacyItemList);
			// The decorator is given the id of the separator view inside each list item.
			viewlist.AddItemDecoration(new DecoratorNoLastSeparator(Resource.Id.sep));

			return view;
		}
	}
}
