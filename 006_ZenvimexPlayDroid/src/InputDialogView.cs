/*
 * Shows a text-input dialog and passes whatever the user typed to its view model when the
 * keyboard's editor action fires.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Square.Picasso;
using Zenvimex.Play.Core;
using Phoenix.Core;
using Phoenix.Framework;
using Cirrious.CrossCore.Converters;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    public class InputDialogView : BaseDialogFragment<InputDialogViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.dialog_input);
            EditText inputView = view.FindViewById<EditText>(Resource.Id.inputEditText);
            // Runs on an IME action such as Done on the soft keyboard. The text is captured before
            // the keyboard is hidden, and each created view gets its own handler.
            inputView.EditorAction += (sender, e) =>
            {
                ViewModel.CaptureInputCommand.Execute(inputView.Text);
                HideKeyboard(inputView);
            };
            return view;
        }
    }
}
