/*
 * Hides the host activity's search button while the fragment is resumed and shows it again on
 * pause. Each change runs before the base call. Hosts that are not ISearchActivity, or that have
 * no search button, are left as they are.
 */
using Android.Support.V7.App;
using Android.Views;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Go.Core.Droid
{
    public abstract class BaseNoSearchFragment<T> : PhxFragment<T>, IPhxFragment where T : class, IMvxViewModel, IPhxViewModel
    {
        public override void OnResume()
        {
            if (Activity is ISearchActivity)
                if ((Activity as ISearchActivity).SearchButton != null)
                    (Activity as ISearchActivity).SearchButton.Visibility = ViewStates.Gone;
            base.OnResume();
        }

        public override void OnPause()
        {
            if (Activity is ISearchActivity)
                if((Activity as ISearchActivity).SearchButton != null)
                    (Activity as ISearchActivity).SearchButton.Visibility = ViewStates.Visible;
            base.OnPause();
        }
    }
}
