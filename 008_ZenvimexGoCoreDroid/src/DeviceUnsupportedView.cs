/*
 * Prompt screen for an unsupported device, using the shared prompt layout. Back finishes the
 * activity instead of running the dialog's back command. Destroying the fragment kills the app's
 * whole process.
 */
using Android.OS;
using Android.Views;
using Zenvimex.Core;
using MvvmCross.Binding.Droid.BindingContext;
using Phoenix.Core;

namespace Zenvimex.Go.Core.Droid
{
    public class DeviceUnsupportedView : DialogSelectionView<DeviceUnsupportedViewModel, IPromptOption>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.prompt_view, null);
              
            return view;
        }
        public override void OnDestroy()
        {
            // Kills the process before the base teardown, so nothing after this line in the app
            // runs.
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
