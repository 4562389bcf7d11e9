/*
 * Launcher activity that starts App Center analytics and crash reporting, locks landscape
 * orientation, and hands off to MainView once the base splash triggers its first navigation. On
 * that navigation it records behaviour flags. When launched with a positive "source" extra, it
 * also registers the guided worker for the app-setup flow. A launcher-created instance that is not
 * the task root finishes at once. The loading overlay is paused and resumed along with the
 * activity.
 */
using Android.OS;
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Widget;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using OBSAFEN.Core;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Zenvimex.Play.Droid
{
    /// <summary>
    /// NoHistory and ExcludeFromRecents keep the splash out of the back stack and the recent-tasks
    /// list after hand-off. SingleTask launch mode allows only one instance.
    /// </summary>
    [Activity(Label = "@string/app_name", Name = "zenvimex.play.droid.SplashView", MainLauncher = true, LaunchMode = LaunchMode.SingleTask, ExcludeFromRecents = true, HardwareAccelerated = true, Theme = "@style/StartupTheme", NoHistory = true)]
    public class SplashView : PhxSplashView
    {
        private LoadingOverlay _loadingOverlay;

        public SplashView() : base(Resource.Layout.SplashView)
        {

        }

        protected override void OnCreate(Bundle bundle)
        {
            // Started before base.OnCreate, so analytics and crash capture are active during
            // splash setup.
            AppCenter.Start("APP_CENTER_APP_SECRET",
                     typeof(Analytics), typeof(Crashes));
            
            // Set before base.OnCreate; TriggerFirstNavigate passes the same value on to MainView.
            RequestedOrientation = ScreenOrientation.SensorLandscape;

            base.OnCreate(bundle);

            ////Workaround for Lollipop multiple launch of Splash screen issue
            //// https://forums.xamarin.com/discussion/36365/android-mvvmcross-games-apps-start-several-times
            if (!IsTaskRoot)
            {
                var intentAction = Intent.Action;
                if (Intent.HasCategory(Intent.CategoryLauncher) && intentAction != null && intentAction.Equals(Intent.ActionMain))
                {
                    // Finish closes this duplicate instance, and the return skips the rest of
                    // setup.
                    Finish();
                    return;
                }
            }
        }

        protected override void TriggerFirstNavigate()
        {
            var behav = Mvx.Resolve<IPhxBehaviours>();
            behav.SetBoolBehaviourForKey("analytics_started", true);

            // A missing intent or an absent "source" extra reads as 0, so the guided setup is not
            // registered.
            if ((Intent != null) && (Intent.GetIntExtra("source", 0) > 0))
            {
                behav.SetBoolBehaviourForKey("guided_login", true);
                // Registers GuidedSetupFlowWorker as the IAppSetupFlowWorker for the
                // "APPSETUPFLOW" flow.
                Mvx.Resolve<IFlowFactory>().RegisterFlowWorker<IAppSetupFlowWorker, GuidedSetupFlowWorker>("APPSETUPFLOW");
            }

            var intent = new Intent(this, typeof(MainView));
            // The orientation enum is sent as an int, since intent extras carry primitive values.
            intent.PutExtra("orientation", (int)(RequestedOrientation));
            StartActivity(intent);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The overlay is looked up again on every resume and may be missing, which is why it
            // is null-checked here and in OnPause.
            _loadingOverlay = FindViewById<LoadingOverlay>(Resource.Id.splash_layout);

            if (_loadingOverlay != null)
            {
                _loadingOverlay.OnResume();
            }

        }
        protected override void OnPause()
        {
            base.OnPause();
           
            if (_loadingOverlay != null)
            {
                _loadingOverlay.OnPause();
            }
        }

    }
}
