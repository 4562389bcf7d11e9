/*
 * Base for settings pages, built on the no-search fragment. Starting puts the view model's
 * navigation title into the host's action bar. Back runs the close command and reports the press
 * as handled.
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
    public abstract class BaseSettingsFragment<T> : BaseNoSearchFragment<T>, IPhxFragment where T : class, IMvxViewModel, IPhxViewModel
    {

        /// <summary>
        /// The cast assumes the host implements INavigationActivity.
        /// </summary>
        public override void OnStart()
        {
            (Activity as INavigationActivity).SetActionBarTitle(ViewModel.NavigationTitle);
            base.OnStart();
        }

        public override void OnStop()
        {
            // The page's title goes with it: the main screen shows its menu's header again.
            (Activity as MainView)?.UpdateHeaderDisplay();
            base.OnStop();
        }

        public override bool OnBackPressed()
        {
            ViewModel.CloseCommand.Execute();
            return true;
        }
    }
}
