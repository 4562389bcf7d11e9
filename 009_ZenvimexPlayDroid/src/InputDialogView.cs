/*
 * Shows a text-input dialog fragment that is added to the back stack. When the field's editor
 * action fires, it sends the typed text to the view model's CaptureInputCommand and then hides the
 * keyboard.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zenvimex.Core;
using MvvmCross.Droid.Views.Attributes;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [MvxDialogFragmentPresentation(AddToBackStack = true)]
    [Register("InputDialogView")]

    public class InputDialogView : BaseDialogFragment<InputDialogViewModel>
    {
		public InputDialogView() { }
		protected InputDialogView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.InputDialogView);

			var inputView = view.FindViewById<EditText>(Resource.Id.text_capture_input);

			//Enter key handling to excute the request
			inputView.EditorAction += (sender, e) => {
				// Any editor action from the field submits, because the action id is not checked;
				// the text is read at that moment.
				ViewModel.CaptureInputCommand.Execute(inputView.Text);
				HideKeyboard(inputView);
			};

			return view;
		}
    }
}
