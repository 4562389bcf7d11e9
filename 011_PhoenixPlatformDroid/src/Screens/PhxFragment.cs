using System;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Views.Fragments;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// What the platform's activities ask of their fragments.
    /// </summary>
    public interface IPhxFragment : IMvxFragmentView
    {
        /// <summary>True when the fragment used the Back press.</summary>
        bool OnBackPressed();

        /// <summary>True while Back must do nothing (the fragment may act on the press itself).</summary>
        bool IsBackDisabled();

        void OnUserInteraction();
    }

    /// <summary>
    /// The platform's fragment: takes Back and user interaction from its activity, names the views
    /// a popover anchors to, and may host embedded views (<see cref="Show"/>, see
    /// <see cref="IPhxEmbeddedViewPresenter"/>).
    /// </summary>
    public partial class PhxFragment : MvxFragment, IPhxFragment, IPhxPopoverContainerView
    {
        public PhxFragment()
        {
        }

        protected PhxFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>The MvvmCross activity the fragment is in (its context, inflater and action bar).</summary>
        public MvxAppCompatActivity ParentActivity
        {
            get { return Activity as MvxAppCompatActivity; }
        }

        public virtual bool OnBackPressed()
        {
            return false;
        }

        public virtual bool IsBackDisabled()
        {
            return false;
        }

        public virtual void OnUserInteraction()
        {
        }

        /// <summary>
        /// Shows an embedded view for the request; false when the fragment shows none. A fragment
        /// that hosts embedded views declares <see cref="IPhxEmbeddedViewHost"/> and overrides this.
        /// </summary>
        public virtual bool Show(MvxViewModelRequest request)
        {
            return false;
        }

        /// <summary>The view a popover opened from this page points from; the page's root view by default.</summary>
        public virtual View PopoverSourceView
        {
            get { return View; }
        }

        /// <summary>Where a popover sits against its anchor: below it, left edges aligned, by default.</summary>
        public virtual PhxPopoverDialogPosition DialogPosition
        {
            get { return PhxPopoverDialogPosition.BOTTOM_LEFT; }
        }

        /// <summary>The view a popover of the type anchors to; null for none.</summary>
        public virtual View PopoverAnchorViewForType(PhxPopoverType popoverType)
        {
            return null;
        }
    }

    public class PhxFragment<TViewModel> : PhxFragment
        where TViewModel : class, IMvxViewModel
    {
        public PhxFragment()
        {
        }

        protected PhxFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }
    }
}
