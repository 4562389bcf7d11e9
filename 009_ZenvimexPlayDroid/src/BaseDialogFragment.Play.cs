using System;
using Android.Runtime;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// The constructors of 006's BaseDialogFragment that the Play app's dialogs call.
    /// </summary>
    public abstract partial class BaseDialogFragment<T>
    {
        protected BaseDialogFragment()
        {
        }

        protected BaseDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
