/*
 * Dialog that keeps keyboard or remote focus in step with the view model's SelectionLock flag.
 * When the lock is on, focus moves to the dismiss button; when it is off, focus moves to the
 * device list.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Zenvimex.Core;
using Phoenix.Platform.Droid;
using Phoenix.Core.Authentication;

namespace Zenvimex.Play.Droid
{
	public class DeviceReplaceView : BaseDialogFragment<DeviceReplaceViewModel>
	{
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = OnCreateDialogView(inflater, container, savedInstanceState, 
				Resource.Layout.DeviceReplaceView);

			_replaceList = view.FindViewById(Resource.Id.DeviceReplaceView_DeviceList);
			_dismissButton = view.FindViewById(Resource.Id.DeviceReplaceView_Dismiss);

			// The binding is applied after both views are found, so the first value from the view
			// model can already move focus.
			var bindingSet = this.CreateBindingSet<DeviceReplaceView, DeviceReplaceViewModel>();
			bindingSet.Bind(this).For(x => x.SelectionLock).To(vm => vm.SelectionLock);
			bindingSet.Apply();

			return view;
		}

		bool _selectionLock;
		public bool SelectionLock 
		{
			get 
			{
				return _selectionLock;
			}
			// The setter runs on every assignment, even if the value has not changed, so setting
			// the same value requests focus again. Before the view is created, the value is only
			// stored.
			set
			{
				_selectionLock = value;
				if (_selectionLock && _dismissButton != null)
					_dismissButton.RequestFocus();
				else if (! _selectionLock && _replaceList != null)
					_replaceList.RequestFocus();
			}
		}

		View _replaceList;
		View _dismissButton;
	}
}
