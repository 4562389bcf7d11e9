using Android.App;
using Android.Content;
using Android.Content.PM;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Zenvimex.Go.Core.Droid;

namespace Zenvimex.Go.Droid
{
    /// <summary>
    /// The Go app's launcher screen: the splash (see <see cref="ZenvimexSplashView"/>, whose
    /// activity settings it takes), which starts App Center's analytics and crash reports first.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true, HardwareAccelerated = true, Theme = "@style/StartupTheme"
            , NoHistory = true, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen
                | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation
                | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize
                | ConfigChanges.FontScale, ResizeableActivity = false)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "zenvimex")]
    public class GoSplashView : ZenvimexSplashView
    {
        protected override void SetupMobileCenter()
        {
            AppCenter.Start("APP_CENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));
        }
    }
}
