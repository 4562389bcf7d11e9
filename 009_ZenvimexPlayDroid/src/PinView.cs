/*
 * Shows the PIN entry screen for PinViewModel as a transparent, non-fullscreen dialog fragment
 * that the MvvmCross presentation attribute puts on the back stack. Once the activity exists, it
 * connects the dialog's digit input to the view model.
 */
using System;
using Android.Widget;
using Android.Views;
using Zenvimex.Core;
using MvvmCross.Droid.Views.Attributes;
using Android.Runtime;

namespace Zenvimex.Play.Droid
{
	[Register("PinView")]
	[MvxDialogFragmentPresentation(AddToBackStack = true)]
	public class PinView : BaseDialogFragment<PinViewModel>
	{
		protected override bool Fullscreen => false;

		protected override bool Transparent => true;

		public PinView()
		{
		}

		/// <summary>
		/// Used by the Xamarin runtime when it wraps an existing Java-side instance.
		/// </summary>
		protected PinView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public override void OnActivityCreated(Android.OS.Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			// Runs after the base call, so the dialog set up by the base lifecycle is in place
			// before digits are wired to the view model.
			Dialog.TypeDigitsInto(ViewModel);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			return OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.pin_view);
		}
	}
}
