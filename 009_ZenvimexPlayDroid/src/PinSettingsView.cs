/*
 * Hosts the PIN settings screen as a fragment in the settings content frame, with fade animations
 * and no back-stack entry. It follows the view model's ChangePinSuccess through a binding. When
 * the view model sets it true, the setter sends focus back to the settings button through the
 * global navigation controller. A false value is only stored.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Platform;

using Phoenix.Platform.Droid;

using Zenvimex.Core;

namespace Zenvimex.Play.Droid
{
    [MvxFragmentPresentation(
        fragmentContentId: Resource.Id.settings_content_frame
        , addToBackStack: false
        , enterAnimation: Resource.Animation.fade_in
        , exitAnimation: Resource.Animation.fade_out
        , popEnterAnimation: Resource.Animation.fade_in
        , popExitAnimation: Resource.Animation.fade_out
        , fragmentHostViewType: typeof(PlayTVSettingsView)
    )]
    public class PinSettingsView : PhxFragment<PinSettingsViewModel>
    {
        private bool _changePinSuccess = false;
        public bool ChangePinSuccess
        {
            get
            {
                return _changePinSuccess;
            }
            set
            {
                _changePinSuccess = value;
                if (_changePinSuccess)
                {
                    ((IGlobalNavigationController)Mvx.Resolve<IGlobalNavigationController>()).FocusOn(Resource.Id.settings_button);
                }
            }
        }

        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var v = this.BindingInflate(Resource.Layout.PinSettingsView, container, false);

            var set = this.CreateBindingSet<PinSettingsView, PinSettingsViewModel>();

            // The binding pushes view model changes into the ChangePinSuccess setter, which is
            // where the focus move happens. It takes effect once Apply runs.
            set.Bind(this).For(x => x.ChangePinSuccess).To(vm => vm.ChangePinSuccess);

            set.Apply();

            return v;
        }

    }
}
