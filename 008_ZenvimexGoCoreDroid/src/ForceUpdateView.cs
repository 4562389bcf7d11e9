/*
 * Prompt screen that requires an update, using the shared prompt layout. Back only finishes the
 * activity, and the view model's back command is never reached. Destroying the fragment kills the
 * app process, so closing the screen ends the app.
 */
using Android.OS;
using Android.Views;
using Zenvimex.Core;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    public class ForceUpdateView : DialogSelectionView<ForceUpdateViewModel, IPromptOption>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.prompt_view, null);
              
            return view;
        }
        public override void OnDestroy()
        {
            // The process ends here, before the base teardown.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            base.OnDestroy();
        }
        public override bool OnBackPressed()
        {
            Activity.Finish();
            return true;
        }
        public override bool IsBackDisabled()
        {
            return false;
        }
    }
}
