/*
 * Abstract launcher splash activity. On creation it calls the subclass's SetupMobileCenter and
 * fixes orientation by screen size. It also finishes at once if the launch duplicates an app that
 * is already running. When the base class triggers first navigation, it waits half a second and
 * registers the application as push-notification delegate if it implements that interface. It then
 * handles any notification that launched the app, and either opens MainView or shows the Google
 * Play services error dialog, whose dismissal finishes the activity.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Util;
using Android.Gms.Common;

using Phoenix.Core;
using Phoenix.Platform.Droid;

using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

using Zenvimex.Go.Core.Droid;

namespace Zenvimex.Go.Core.Droid
{
    [Activity(Label = "@string/app_name", MainLauncher = true, HardwareAccelerated = true, Theme = "@style/StartupTheme"
            , NoHistory = true, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen
                | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation
                | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize
                | ConfigChanges.FontScale, ResizeableActivity = false)]
    public abstract class ZenvimexSplashView : PhxSplashView, IDialogInterfaceOnDismissListener
    {
        private bool _setup = false;

        public ZenvimexSplashView() : base(Resource.Layout.splash)
        {
           
        }

        protected override void OnCreate(Bundle bundle)
        {            
            SetupMobileCenter();

            // The 600 dp threshold means a device with a smallest width of 720 dp gets sensor
            // landscape, while one with 360 dp gets sensor portrait.
            if (this.Resources.Configuration.SmallestScreenWidthDp >= 600)
                RequestedOrientation = ScreenOrientation.SensorLandscape;
            else
                RequestedOrientation = ScreenOrientation.SensorPortrait;

            base.OnCreate(bundle);

            // A launcher MAIN intent arriving when this activity is not the task root means the
            // task already holds activities beneath it. So this launch ends here instead of
            // starting the app over.
            if (!IsTaskRoot
                && (this.Intent.HasCategory(Intent.CategoryLauncher))
                && (this.Intent.Action != null && this.Intent.Action.Equals(Intent.ActionMain)))
            {
                Finish();
                return;
            }
        }  

        protected override void TriggerFirstNavigate()
        {
            // The dialog is shown through RunOnUiThread because the continuation is not tied to
            // the UI thread.
            Task.Delay(500).ContinueWith(
                task =>
                {
                    if (Application is IPhxPushNotificationAppDelegate)
                        Mvx.RegisterSingleton<IPhxPushNotificationAppDelegate>(Application as IPhxPushNotificationAppDelegate);

                    HandleTriggerNotification();

                    GoogleApiAvailability googleAPIAvailability = GoogleApiAvailability.Instance;

                    int playStatus = googleAPIAvailability.IsGooglePlayServicesAvailable(this);
                    if (playStatus != ConnectionResult.Success)
                    {
                        RunOnUiThread(() =>
                        {
                            // Request code 0 and no cancel listener are passed. Dismissing the
                            // dialog calls OnDismiss on this activity, which finishes it.
                            Dialog errorDialogue = googleAPIAvailability.GetErrorDialog(this, playStatus, 0, null);
                            errorDialogue.SetOnDismissListener(this);
                            errorDialogue.Show();
                        });
                    }
                    else
                        NavigateToMainView();
                }
            );
        }

        protected virtual void HandleTriggerNotification()
        {
            var extrasBundle = this.Intent.Extras;
            if (extrasBundle != null && !extrasBundle.IsEmpty)
            {
                // Missing extras fall back to id -1 and an empty tag. The notification is then
                // cleared and the handler is told it was opened.
                int notificationID = extrasBundle.GetInt("action_notification_id", -1);
                string notificationTag = extrasBundle.GetString("action_notification_tag", string.Empty);

                PhxDroidPushNotificationService.ClearNotification(notificationID, notificationTag);

                // The handler is resolved from the Mvx container at call time, so it must be
                // registered before navigation is triggered.
                IPhxPushNotificationHandler handler = Mvx.Resolve<IPhxPushNotificationHandler>();
                handler.OnOpened(Intent.ToNotificationResponse());
            }
        }

        private void NavigateToMainView()
        {
            // This flag records that MainView was launched, so that OnStop swaps in an empty
            // layout.
            _setup = true;

            var intent = new Intent(this, typeof(MainView));
            // The orientation chosen in OnCreate is passed to MainView as an int extra.
            intent.PutExtra("orientation", (int)RequestedOrientation);
            StartActivity(intent);

            // Passing zero for both animations suppresses the transition.
            OverridePendingTransition(0, 0);
        }

        protected override void OnStop()
        {
            base.OnStop();

            // A stop before navigation keeps the splash layout.
            if (_setup)
                SetContentView(Resource.Layout.empty_view);
        }

        public void OnDismiss(IDialogInterface dialog)
        {
            Finish();
        }

        protected abstract void SetupMobileCenter();
    }
}
