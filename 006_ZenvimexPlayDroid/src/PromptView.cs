/*
 * Prompt dialog whose option list scrolls to the option index bound from the view model's
 * FocusOption.
 */
using Android.App;
using Android.OS;
using Android.Support.V17.Leanback.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Zenvimex.Core;
using Phoenix.Platform.Droid;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
	public class PromptView : BaseDialogFragment<PromptViewModel>
	{
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.PromptView);

			_selectionList = view.FindViewById<VerticalCarouselGridView>(Resource.Id.PromptView_SelectionList);

			// The binding is applied after the list is found, so the first bound value can scroll
			// it.
			var bindingSet = this.CreateBindingSet<PromptView, PromptViewModel>();
			bindingSet.Bind(this).For(x => x.FocusOption).To(vm => vm.FocusOption);
			bindingSet.Apply();

			return view;
		}

		int _focusOption;
		public int FocusOption 
		{
			get 
			{
				return _focusOption;
			}
			set
			{
				_focusOption = value;
				if (_selectionList != null)
				{
					// Scrolling is posted 50 ms later. The delayed action reads _focusOption when
					// it runs, so the latest value is used. If the list is not yet created, the
					// value is only stored.
					_selectionList.PostDelayed(() =>
					   {
						  _selectionList.ScrollToPosition(_focusOption); 
					   }, 50);
				}
			}
		}

		VerticalCarouselGridView _selectionList;
	}
}
