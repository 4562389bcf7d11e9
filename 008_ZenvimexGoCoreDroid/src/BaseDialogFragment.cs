/*
 * Generic base for selection dialogs: a PhxDialogFragment whose view model is a
 * DialogSelectionViewModel over TSelectionType, adding only the default and JNI handle
 * constructors.
 */
using System;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using Android.Support.V4.App;
using Android.OS;
using Zenvimex.Core;
using Zenvimex.Core.ViewModels;

namespace Zenvimex.Go.Core.Droid
{
    public abstract class BaseDialogFragment<TViewModel, TSelectionType>
        : PhxDialogFragment<TViewModel>
        where TViewModel : DialogSelectionViewModel<TSelectionType>
    {
        protected BaseDialogFragment()
        {
        }

        protected BaseDialogFragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
