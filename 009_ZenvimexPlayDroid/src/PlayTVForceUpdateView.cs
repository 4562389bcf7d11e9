using Android.App;
using Android.OS;
using Android.Content.PM;
using Zenvimex.Play.Core;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using Phoenix.Core;

namespace Zenvimex.Play.Droid
{
  [Activity(
     Icon = "@mipmap/icon",
     Theme = "@style/MainTheme",
     Label = "",
     Name = "zenvimex.play.droid.PlayTVForceUpdateView",
     ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen |
                            ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation |
                            ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode |
                            ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.FontScale,
     MainLauncher = false,
     ScreenOrientation = ScreenOrientation.Behind,
     HardwareAccelerated = true
  )]
  public class PlayTVForceUpdateView : BaseActivity<PlayTVForceUpdateViewModel>
  {
    /// <summary>
    /// Forced-update screen; closes instead of showing if the app was not set up.
    /// </summary>
    protected override void OnCreate(Bundle bundle)
    {
      // Make sure setup has run before resolving services.
      MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
      // Same check as the loading screen: taken before base.OnCreate, and a null MainViewModel
      // means the app did not go through setup.
      var setupRequired = Mvx.Resolve<IPhxNavigationService>().MainViewModel == null;
      base.OnCreate(bundle);

      if (setupRequired)
      {
        // Finish without inflating the layout; the early return keeps SetContentView from running
        // on a closing activity.
        this.Finish();
        return;
      }

      SetContentView(Resource.Layout.fragment_force_update);
    }
  }
}
