/*
 * Splits shown MvxFragments between two frames: the first fragment ever shown goes into the master
 * frame, and every later one replaces the contents of the detail frame. The latest master and
 * detail fragments are kept in protected fields for subclasses and cleared in OnDestroy. Fragments
 * that are not MvxFragment go to the base ShowFragment instead.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Cirrious.MvvmCross.Binding.Converters;

using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Views;
using Cirrious.MvvmCross.Exceptions;
using Phoenix.Core;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Android.Support.V4.App;
using Phoenix.Platform.Droid;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;

namespace Phoenix.Platform.Droid
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class PhxSplitActivity : PhxActivity<PhxSplitViewModel>
	{
        /// <summary>
        /// Turns false after the first MvxFragment is shown, so only that fragment is placed in the
        /// master frame.
        /// </summary>
        private bool _firstFragment = true;
        protected IMvxFragmentView _masterFragment = null;
        protected IMvxFragmentView _detailFragment = null;

		protected override void OnDestroy()
		{
            _masterFragment = null;
            _detailFragment = null;
            base.OnDestroy();
		}

		protected override void ShowFragment(IMvxFragmentView fragment, bool addToBackStack = true)
        {
            var fragmentCast = fragment as MvxFragment;
            if (fragmentCast != null)
            {
                var transaction = this.FragmentManager.BeginTransaction();
                int storageFrame = _firstFragment ? Resource.Id.master_frame : Resource.Id.detail_frame;
                _firstFragment = false;
                if (storageFrame == Resource.Id.master_frame)
                    _masterFragment = fragment;
                else
                    _detailFragment = fragment;
                // addToBackStack is not used on this path, so these replacements are not added to
                // the back stack. The tag is the fragment type's name plus Tag.
                // CommitAllowingStateLoss lets the commit go ahead even after the activity's state
                // has been saved.
                transaction.SetCustomAnimations(Resource.Animation.fade_in_ex, Resource.Animation.fade_out_ex,
                                                Resource.Animation.fade_in_ex, Resource.Animation.fade_out_ex)
                           .Replace(storageFrame, fragment as Android.App.Fragment, fragment.GetType().Name + "Tag")
                           .CommitAllowingStateLoss();
             }
             else
                base.ShowFragment(fragment, addToBackStack);
		}
    }
}
