/*
 * An Android activity bound to LoadingViewModel that shows the loading layout. On creation it
 * first makes sure the MvvmCross setup has run, then checks whether the navigation service has a
 * main view model. If it has none, the activity finishes itself right after base creation instead
 * of inflating any content.
 */
using Android.App;
using Android.Content.PM;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Platform;
using Zenvimex.Core;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
    [Activity(
        Icon = "@mipmap/icon",
        Theme = "@style/MainTheme",
        Label = "",
        Name = "zenvimex.play.droid.LoadingView",
        ConfigurationChanges = ConfigChanges.FontScale | ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale
            | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation
            | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize
            | ConfigChanges.SmallestScreenSize,
        MainLauncher = false,
        ScreenOrientation = ScreenOrientation.Behind,
        HardwareAccelerated = true
    )]
    public class LoadingView : BaseActivity<LoadingViewModel>
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            // See https://stackoverflow.com/questions/9512953/activity-is-launching-twice-when-coming-from-background
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(this.ApplicationContext).EnsureInitialized();
            // Captured before base.OnCreate runs; a null main view model marks this instance as
            // one left over from an old navigation stack.
            bool removeView = Mvx.Resolve<INavigationService>().MainViewModel == null;

            base.OnCreate(bundle);

            // If this is an activity with an old navigation stack, just close it.
            if (removeView)
            {
                // Returning here skips SetContentView, so a stale instance never inflates the
                // layout.
                Finish();
                return;
            }

            SetContentView(Resource.Layout.LoadingView);
        }
    }
}
