using Android.App;
using Android.OS;
using Android.Content.PM;
using Zenvimex.Core;
using MvvmCross.Platform;
using MvvmCross.Droid.Platform;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
  [Activity(
     Icon = "@mipmap/icon",
     Theme = "@style/MainTheme",
     Label = "",
     Name = "zenvimex.play.droid.LoadingView",
     ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen |
                            ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation |
                            ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode |
                            ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale,
     MainLauncher = false,
     ScreenOrientation = ScreenOrientation.Behind,
     HardwareAccelerated = true
    )]
  public class LoadingView : BaseActivity<LoadingViewModel>
  {
    /// <summary>
    /// Closes itself when navigation has no main view model, otherwise shows the loading layout.
    /// </summary>
    protected override void OnCreate(Bundle bundle)
    {
      // Make sure setup has run before resolving services.
      MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
      // Read before base.OnCreate so the check reflects state before this activity's view model is
      // created; a null MainViewModel means the app was started here without the normal setup
      // flow.
      var setupRequired = Mvx.Resolve<IPhxNavigationService>().MainViewModel == null;
      base.OnCreate(bundle);

      if (setupRequired)
      {
        // Base OnCreate has already run, so Finish is safe here; returning skips inflating a
        // layout for a screen that closes at once.
        this.Finish();
        return;
      }

      SetContentView(Resource.Layout.activity_loading);
    }
  }
}
