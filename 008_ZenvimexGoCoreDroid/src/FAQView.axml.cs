/*
 * Inflates the FAQ layout and fills its recycler list from the view model's FAQ items. The list is
 * rebuilt whenever FAQItems raises a change. OnCreateView has to run first, because SetupFAQList
 * looks up the list inside rootView. OnDestroy detaches the property listener.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Zenvimex.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views.Attributes;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Droid.Controls;

namespace Zenvimex.Go.Core.Droid
{
	[MvxFromDroidViewModel]
	[MvxFragment(MvxContainer.Root, nameof(Resource.Id.content_frame), true)]
	[Register(nameof(FAQView))]
	public class FAQView : BaseSettingsFragment<FAQViewModel>
	{
		private View rootView;
		private MvxPropertyChangedListener viewModelListener;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

			// Inflating through the binding context lets bindings declared in the layout attach to
			// this fragment. No parent is passed, so the view is not attached here.
			rootView = this.BindingInflate(Resource.Layout.faq_view, null);

			viewModelListener = new MvxPropertyChangedListener(ViewModel);
			// The listener reacts only to change notifications, so the explicit call below is what
			// shows the items already present when the view is created.
			viewModelListener.Listen(() => ViewModel.FAQItems, SetupFAQList);

			SetupFAQList();

			return rootView;
        }

		public override void OnDestroy()
		{
			// The null check covers a fragment destroyed before OnCreateView set up the listener.
			if (viewModelListener != null)
				viewModelListener.Clear();

			base.OnDestroy();
		}

		/// <summary>
		/// Each call builds a new adapter and sends row expand taps to the view model's toggle
		/// command. It then attaches the adapter to the FAQList recycler with a separator
		/// decoration for every row except the last, and binds ItemsSource to FAQItems.
		/// </summary>
		private void SetupFAQList()
		{
			var adapter = new FAQItemAdapter(BindingContext as IMvxAndroidBindingContext);
			adapter.ExpandClick = ViewModel.ToggleExpandChannelCommand;

			var faqList = rootView.FindViewById<MvxRecyclerView>(Resource.Id.FAQList);
			faqList.Adapter = adapter;
			faqList.AddItemDecoration(new DecoratorNoLastSeparator(Resource.Id.SeparatorView));

			var set = this.CreateBindingSet<FAQView, FAQViewModel>();
			set.Bind(adapter).For(v => v.ItemsSource).To(vm => vm.FAQItems);
			set.Apply();
		}
	}
}
