/*
 * Dialog fragment for DialogPromptViewModel, presented as a transparent, non-fullscreen dialog
 * added to the back stack; the base class helper inflates its view from the Dialog_Prompt layout.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.Core;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    [MvxDialogFragmentPresentation(AddToBackStack = true)]
    [Register(nameof(DialogPromptView))]
    public class DialogPromptView : BaseDialogFragment<DialogPromptViewModel>
    {
        protected override bool Fullscreen => false;
        protected override bool Transparent => true;

        public DialogPromptView() { }
        /// <summary>
        /// Used by the Xamarin.Android runtime to wrap an instance created on the Java side.
        /// </summary>
        protected DialogPromptView(IntPtr handle, Android.Runtime.JniHandleOwnership ownership) : base(handle, ownership) { }

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState) => OnCreateDialogView(inflater, container, savedInstanceState, Resource.Layout.Dialog_Prompt);
    }
}
