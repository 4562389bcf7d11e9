/*
 * Hosts the PIN change screen as a dialog fragment that is not fullscreen, is transparent and is
 * added to the back stack. It inflates the ChangePinView layout and, once the activity is created,
 * attaches the dialog's digit typing to its view model.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Zenvimex.Core;
using MvvmCross.Droid.Views.Attributes;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    [MvxDialogFragmentPresentation(AddToBackStack = true)]
    [Register("ChangePinView")]
    public class ChangePinView : BaseDialogFragment<ChangePinViewModel>
    {
        protected override bool Fullscreen => false;

        protected override bool Transparent => true;

        public ChangePinView() { }

        protected ChangePinView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Placed after the base call, so digit handling is attached only once the base setup
            // has run.
            Dialog.TypeDigitsInto(ViewModel);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
			return OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.ChangePinView);
        }
    }
}
