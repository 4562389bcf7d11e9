/*
 * Hosts the screen shown when the app resumes, and keeps asking its view model to retry the
 * connection while it is in the foreground. OnCreate makes sure MvvmCross is set up, then closes
 * at once if navigation has no main view model. Otherwise it loads the layout and refreshes the
 * connection type. OnCreate also builds a countdown timer that OnResume starts and OnPause
 * cancels. While the timer runs, each expiry re-arms it and executes ForceConnectionRetryCommand.
 */
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Support.V7.Widget;
using Cirrious.CrossCore;
using Zenvimex.Core;

using Phoenix.Core;
using Phoenix.Platform.Apps;
using Android.Content.PM;
using Android.OS;
using Android.Views.InputMethods;
using Cirrious.MvvmCross.Droid.Platform;
using Android.Graphics;
using Android.Content;
using Zenvimex.Play.Core;
using Java.Interop;
using Cirrious.MvvmCross.Plugins.Messenger;
using OTTClient;
using Phoenix.Platform.Droid;
using Android.Views.Animations;
using Android.Animation;
using Cirrious.MvvmCross.Droid.Views;
using Phoenix.Droid;
using Android.Support.V17.Leanback.Widget;
using Zenvimex.Play.AppShared;
using Cirrious.MvvmCross.ViewModels;
using Zenvimex.Play.Phoenix.Droid.Analytics;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// The activity handles the listed configuration changes itself instead of being recreated.
    /// ScreenOrientation.Behind takes the orientation of the activity beneath it.
    /// </summary>
    [Activity(Icon = "@mipmap/icon", 
              Theme = "@style/MainTheme", 
              Label = "",
              MainLauncher = false,
              Name = "zenvimex.play.droid.AppResumeView",
              HardwareAccelerated = true,
              ScreenOrientation = ScreenOrientation.Behind,
              ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale)]
    public class AppResumeView : BaseActivity<AppResumeViewModel>
    {
        private const int FORCE_RETRY_DELAY_MS = 4000;

        private PhxCountdownActionTimer _retryTimer;

        private LoadingOverlay _loadingOverlay;

        protected override void OnCreate(Bundle bundle)
        {
			// Making sure that the MVX and everything has been initialised if the app is launched while not ready before.
			MvxAndroidSetupSingleton.EnsureSingletonAvailable (ApplicationContext).EnsureInitialized ();

			// This is read before base.OnCreate so the decision rests on navigation state from
			// before this view is set up; a null MainViewModel means there is no screen to resume
			// back to.
			bool backstackEmpty = Mvx.Resolve<INavigationService>().MainViewModel == null;

			base.OnCreate (bundle);

			if (backstackEmpty) {
				// Android skips OnResume and OnPause after Finish in OnCreate, so the timer and
				// overlay used there are only touched once they have been created below.
				Finish();
				return;
			}

			SetContentView (Resource.Layout.AppResumeView);
			_loadingOverlay = FindViewById<LoadingOverlay>(Resource.Id.loading_overlay_view);

            PhxDroidPlatformProperties droidProps = Mvx.Resolve<IPlatformProperties>() as PhxDroidPlatformProperties;
			droidProps.CheckAndUpdateConnectionType ();
            // FORCE_RETRY_DELAY_MS is passed for both timing arguments; the timer is only started
            // in OnResume.
            _retryTimer = new PhxCountdownActionTimer(HandleRetry, FORCE_RETRY_DELAY_MS, FORCE_RETRY_DELAY_MS, "AppResumeForceRetry");
        }

        private void HandleRetry(){
            // Cancelling and restarting re-arms the countdown before the command runs, so retries
            // keep repeating every cycle until OnPause cancels the timer.
            _retryTimer.Cancel();
            _retryTimer.Start();
            ViewModel.ForceConnectionRetryCommand.Execute();
        }

        protected override void OnResume() {
            ((PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>()).RegisterViewModelAtHost<PromptViewModel>(this);
            _retryTimer.Start();
            _loadingOverlay.OnResume();
            base.OnResume();
		}

		protected override void OnPause() {
            ((PhxAndroidPresenter)Mvx.Resolve<IMvxAndroidViewPresenter>()).UnRegisterViewModelAtHost<PromptViewModel>(this);
            _retryTimer.Cancel();
            _loadingOverlay.OnPause();
			base.OnPause();
		}
    }
}
