/*
 * An Android activity for PlayTVForceUpdateViewModel that finishes itself when the navigation
 * service has no main view model and otherwise shows the force-update layout. While in the
 * foreground it registers itself with the Android presenter as host for prompt and dialog prompt
 * view models. It removes that registration when paused, so those view models are hosted here only
 * between OnResume and OnPause.
 */
using Android.App;
using Android.Content.PM;
using Zenvimex.Play.Core;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.CrossCore;
using Phoenix.Core;
using Zenvimex.Core;
using Cirrious.MvvmCross.Droid.Platform;
using Phoenix.Platform.Droid;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// The listed configuration changes are handled by the activity itself, so Android does not
    /// recreate it when, for example, orientation or locale changes.
    /// </summary>
    [Activity(
        Icon = "@mipmap/icon",
        Theme = "@style/MainTheme",
        Label = "",
        Name = "zenvimex.play.droid.PlayTVForceUpdateView",
        ConfigurationChanges = ConfigChanges.FontScale | ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale
            | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation
            | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize
            | ConfigChanges.SmallestScreenSize,
        MainLauncher = false,
        ScreenOrientation = ScreenOrientation.Behind,
        HardwareAccelerated = true
    )]
    public class PlayTVForceUpdateView : BaseActivity<PlayTVForceUpdateViewModel>
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            // See https://stackoverflow.com/questions/9512953/activity-is-launching-twice-when-coming-from-background
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(this.ApplicationContext).EnsureInitialized();
            bool removeView = Mvx.Resolve<INavigationService>().MainViewModel == null;

            base.OnCreate(bundle);

            // If this is an activity with an old navigation stack, just close it.
            if (removeView)
            {
                Finish();
                return;
            }

            SetContentView(Resource.Layout.PlayTVForceUpdateView);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The cast throws InvalidCastException if the resolved presenter is not a
            // PhxAndroidPresenter.
            var presenter = (PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
            presenter.RegisterViewModelAtHost<PromptViewModel>(this);
            presenter.RegisterViewModelAtHost<DialogPromptViewModel>(this);
        }

        protected override void OnPause()
        {
            base.OnPause();

            var presenter = (PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>();
            presenter.UnRegisterViewModelAtHost<PromptViewModel>(this);
            presenter.UnRegisterViewModelAtHost<DialogPromptViewModel>(this);
        }
    }
}
